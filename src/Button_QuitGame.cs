/*
 * Wires this button to CytarenSdk's quit call under the OPPO or VIVO SDK, and hides the button
 * under any other SDK.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_QuitGame : MonoBehaviour
{

    void Start()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO || CytarenSdk.Instance.CurrentSdkType == AdSdkType.VIVO)
        {
            this.GetComponent<Button>().onClick.AddListener(QuitGame);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void QuitGame()
    {
        CytarenSdk.Instance.OnQuitGame();
        Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk退出游戏"));
    }

    void OnDestroy()
    {
        // UnityEvent.RemoveListener does nothing for a listener that was never added, so this is
        // harmless when Start hid the button.
        this.GetComponent<Button>().onClick.RemoveListener(QuitGame);
    }
}
