/*
 * Shows StartBanner through ADS_Center. With Main_isScene set this happens once at Start,
 * otherwise on every enable. Under the OPPO SDK this script shows no banner.
 */
using UnityEngine;

public class Banner_Start : MonoBehaviour
{
    [Header("主界面是否为一个独立场景   true:使用start    false:使用OnEnable")]
    public bool Main_isScene;
    [Header("")]
    public BannerType StartBanner = BannerType.ShowBannerBottom;

    void Start()
    {
        if (!Main_isScene) { return; }
        if (CytarenSdk.Instance.CurrentSdkType != AdSdkType.OPPO)
        {
            ADS_Center.Instance.ShowBanner(StartBanner);
        }

    }


    void OnEnable()
    {
        // This guard and the one in Start keep both methods from showing the banner when the
        // object first appears.
        if (Main_isScene) { return; }
        if (CytarenSdk.Instance.CurrentSdkType != AdSdkType.OPPO)
        {
            ADS_Center.Instance.ShowBanner(StartBanner);
        }
    }

}
