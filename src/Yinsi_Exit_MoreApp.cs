/*
 * Shows or hides three linked buttons once on Awake from the SDK's no-ads flag and current SDK
 * type, and quits the game on Escape.
 */
using UnityEngine;

public class Yinsi_Exit_MoreApp : MonoBehaviour
{
    [SerializeField]
    GameObject yinsiObj, moreAppObj, exitObj;

    bool visibility;

    void Awake()
    {
        SetButtonState();
    }

    private void SetButtonState()
    {
        if (CytarenSdk.IsNoAds)
            visibility = false;
        else
            visibility = CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO
                || CytarenSdk.Instance.CurrentSdkType == AdSdkType.VIVO;
        yinsiObj.SetActive(visibility);
        exitObj.SetActive(visibility);
        // Unlike the other two, this shows only for the first of the two SDK types accepted above.
        moreAppObj.SetActive(CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO && !CytarenSdk.IsNoAds);
    }

    private void Update()
    {
        // Checked every frame, so one press calls OnQuitGame once.
        if (Input.GetKeyDown(KeyCode.Escape))
            CytarenSdk.Instance.OnQuitGame();
    }

}
