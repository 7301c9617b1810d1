/*
 * Wires this button to CytarenSdk.JumpLeisureSubject only under the OPPO SDK, and hides the button
 * under any other SDK. OnDestroy removes the listener under the same check that added it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_MoreGame : MonoBehaviour
{

    void Start()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO)
        {
            this.GetComponent<Button>().onClick.AddListener(MoreGame);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void MoreGame()
    {
        CytarenSdk.JumpLeisureSubject();
        Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk更多精彩"));
    }

    void OnDestroy()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO)
        {
            this.GetComponent<Button>().onClick.RemoveListener(MoreGame);
        }
    }
}
