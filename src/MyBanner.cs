/*
 * Drives CytarenSdk ad calls from inspector flags: Start requests a big native load, and each
 * enable runs one display action picked by a fixed order of checks.
 */
using UnityEngine;

public class MyBanner : MonoBehaviour
{
	void Start ()
    {
	    if(isLoadBigBanner)
        {
            CytarenSdk.Instance.LoadBigNativeNormal();
        }
	}

    public bool needShowInterstitai;

    [SerializeField]
    bool isLoadBigBanner;
    [SerializeField]
    bool autoCloseBanner;
    [SerializeField]
    E_BannerType type;
    [SerializeField]
    E_BannerPos pos;

    void OnEnable()
    {
        // Big-banner objects only load in Start and skip every display call here.
        if(isLoadBigBanner)
        {
            return;
        }

        if(needShowInterstitai)
        {
            CytarenSdk.Instance.ShowInterstitial();
            return;
        }

        if(autoCloseBanner)
        {
            CytarenSdk.Instance.CloseBanner();

            return;
        }

        // Reached only when no earlier flag returned; pos is read only for types other than
        // BigBanner.
        if (type == E_BannerType.BigBanner)
        {
            CytarenSdk.Instance.ShowBigNativeBottom();
        }
        else
        {
            if (pos == E_BannerPos.bottom)
            {
                CytarenSdk.Instance.ShowBannerBottom();
            }
            else
            {
                CytarenSdk.Instance.ShowBannerTop();
            }
        }
    }
}
