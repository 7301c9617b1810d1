/*
 * Routes one button press to one of three CytarenSdk actions, chosen by the inspector btnID, after
 * the base UIButton handling runs.
 */
using UnityEngine;

public class OvBtn : UIButton
{
    /// <summary>
    /// Range keeps the inspector value at 0 to 2, the three cases handled below.
    /// </summary>
    [SerializeField]
    [Range(0, 2)]
    int btnID = 0;

    public void OnYinsiBtnClick()
    {
        print("<color=green>OnYinsiBtnClick</color>");
        CytarenSdk.Instance.ShowYinSiContents();
    }

    public void OnExitBtnClick()
    {
        print("<color=green>OnExitBtnClick</color>");
        CytarenSdk.Instance.OnQuitGame();
    }

    public void OnMoreAppBtnClick()
    {
        print("<color=green>OnMoreAppBtnClick</color>");
        CytarenSdk.JumpLeisureSubject();
    }

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        switch (btnID)
        {
            case 0:
                OnYinsiBtnClick();
                break;
            case 1:
                OnExitBtnClick();
                break;
            case 2:
                OnMoreAppBtnClick();
                break;
            // Any other value does nothing beyond the base handling.
            default:
                break;
        }
    }
}
