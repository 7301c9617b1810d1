/*
 * On disable, restores sound, closes the large native ad and loads the next one. If EndShowBanner
 * is set, it then shows the bottom banner directly through the SDK.
 */
using UnityEngine;

public class Native_End : MonoBehaviour
{
    public bool EndShowBanner = true;
    void OnDisable()
    {
        AudioListener.volume = 1;
        CytarenSdk.Instance.CloseBigNative();
        CytarenSdk.Instance.LoadBigNativeNormal();
        if (EndShowBanner)
        {
            CytarenSdk.Instance.ShowBannerBottom();
        }

    }
}
