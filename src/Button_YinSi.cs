/*
 * Wires this button to open the privacy contents through CytarenSdk under the OPPO or VIVO SDK,
 * and hides it under any other SDK.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_YinSi : MonoBehaviour
{

    void Start()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO||CytarenSdk.Instance.CurrentSdkType == AdSdkType.VIVO)
        {
            this.GetComponent<Button>().onClick.AddListener(ShowYinsi);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void ShowYinsi()
    {
        CytarenSdk.Instance.ShowYinSiContents();
        Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk隐私协议"));

    }

    void OnDestroy()
    {
        // Removing a listener that was never added does nothing, so this runs the same for every
        // SDK.
        this.GetComponent<Button>().onClick.RemoveListener(ShowYinsi);
    }
}
