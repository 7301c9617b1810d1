/*
 * While enabled, keeps time running, mutes sound and shows the large native ad, and it can close
 * itself after LoadTime seconds. On disable it restores sound, closes the ad, preloads the next
 * one and shows EndBanner.
 */
using UnityEngine;

public class Native_Complete : MonoBehaviour
{
    public BannerType EndBanner = BannerType.ShowBannerBottom;
    [Header("加载时间，负数取消自动关闭时间")]
    public float LoadTime = -1f;
    void OnEnable()
    {
        Time.timeScale = 1;
        AudioListener.volume = 0;
        CytarenSdk.Instance.ShowBigNativeBottom();
        Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk_ShowBigNativeBottom"));
        // The default LoadTime of -1 leaves the object open until other code disables it.
        if (LoadTime >= 0)
        {
            Invoke("CloseLoading",LoadTime);
        }
    }

    void CloseLoading()
    {
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // A close still pending would shut the ad of the next enable early; OnEnable sets it again.
        CancelInvoke();
        AudioListener.volume = 1;
        CytarenSdk.Instance.CloseBigNative();
        CytarenSdk.Instance.LoadBigNativeNormal();
        ADS_Center.Instance.ShowBanner(EndBanner);
    }
}
