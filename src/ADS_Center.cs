/*
 * Keeps one ads hub alive across scene loads for other scripts to call. Start preloads a large
 * native ad. ShowInterstitial uses the timed interstitial when the SDK is PANGOLIN and the plain
 * one otherwise. ShowBanner turns a BannerType into a top or bottom banner. TipPanl opens a
 * confirm panel whose Yes button runs the given action, either directly or after a video. Awake
 * keeps the first instance and destroys later copies.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ADS_Center : MonoBehaviour
{

    public static ADS_Center Instance;
    public GameObject _TipPanl;
    bool isShow;
    void Awake()
    {
        // A copy in a scene loaded again leaves the kept instance alone.
        if (Instance != null && Instance != this) { DestroyImmediate(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        this.gameObject.name = "ADS_Center";
        CytarenSdk.Instance.LoadBigNativeNormal();
    }


    public void ShowInterstitial()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.PANGOLIN)
        {
            CytarenSdk.Instance.ShowInterstitialTime();
        }
        else
        {
            CytarenSdk.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Only children named Yes and Title are used, and a missing child is skipped. With showVideo
    /// set, the action goes to CytarenSdk.PlayVideo instead of running at once.
    /// </summary>
    public void TipPanl(Action Action,string tipTitle,bool showVideo)
    {
        _TipPanl.SetActive(true);
        if (_TipPanl.transform.Find("Yes") != null)
        {
            // A panel closed another way still holds its last action, which this one replaces.
            _TipPanl.transform.Find("Yes").GetComponent<Button>().onClick.RemoveAllListeners();
            _TipPanl.transform.Find("Yes").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (showVideo)
                {
                    CytarenSdk.PlayVideo(Action);
                }
                else
                {
                    Action();
                }
                // The listener removes itself after one click, so later clicks do nothing until
                // TipPanl is called again.
                _TipPanl.transform.Find("Yes").GetComponent<Button>().onClick.RemoveAllListeners();
            });
        }
        if (_TipPanl.transform.Find("Title")!=null)
        {
            _TipPanl.transform.Find("Title").GetComponent<Text>().text=tipTitle;
        }

    }

    #region BannerPanl
    public void ShowBanner(BannerType type)
    {
        switch (type)
        {
            // NONE and unknown values leave the current banner as it is.
            case BannerType.NONE:
                break;
            case BannerType.ShowBannerBottom:
                CytarenSdk.Instance.ShowBannerBottom();
                break;
            case BannerType.ShowBannerTop:
                CytarenSdk.Instance.ShowBannerTop();
                break;
            default:
                break;
        }
    }
    #endregion
}
