/*
 * Hides the banner while this object is enabled, and shows EndBanner through ADS_Center once it is
 * disabled.
 */
using UnityEngine;

public class Banner_Point : MonoBehaviour
{
    public BannerType EndBanner = BannerType.ShowBannerBottom;
    void OnEnable()
    {
        CytarenSdk.Instance.CloseBanner();
    }

    void OnDisable()
    {
        ADS_Center.Instance.ShowBanner(EndBanner);
    }
}
