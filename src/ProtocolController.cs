/*
 * Drives a privacy-agreement dialog with refuse and accept buttons and an optional background. A
 * text button opens a content view, and a return button closes it. Each ShowDialog variant binds
 * one-shot listeners to both buttons and then shows the dialog. A click hides the dialog, runs
 * that button's action and clears both buttons. Accepting stores 1 under the PlayerPrefs key
 * YinSi. The default refusal shows a toast and quits one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Collections;

public class ProtocolController : MonoBehaviour
{
    public static ProtocolController Instance;

    [Header("Others")]
    public GameObject bg;

    [Header("Dialog")]
    public GameObject Dialog;
    public Button TextButton;
    public Button RefuseButton;
    public Button AcceptButton;

    [Header("Content")]
    public GameObject Content;
    public Button ReturnButton;

    void Awake()
    {
        TextButton.onClick.AddListener(ShowContent);
        ReturnButton.onClick.AddListener(OnReturn);

        // A later copy leaves Instance pointing at the first one, but it still wires its own text
        // and return buttons.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Show()
    {
        Dialog.SetActive(true);
        if (bg != null)
        {
            bg.SetActive(true);
        }
    }

    public void ShowDialog()
    {
        SetBottomButtonsLisener();
        Show();
    }

    /// <summary>
    /// Refusing here uses the same toast-then-quit handler as the default.
    /// </summary>
    public void ShowDialg(UnityAction OnAccept)
    {
        SetBottomButtonsLisener(OnCustomRefuse, OnAccept);
        Show();
    }

    public void ShowDialog(UnityAction OnRefuse, UnityAction OnAccept)
    {
        SetBottomButtonsLisener(OnRefuse, OnAccept);
        Show();
    }

    void OnCustomRefuse()
    {
        Debug.Log("游戏将在1秒后关闭...");
        CytarenSdk.showToast("游戏将在1秒后关闭...");
        // The coroutine runs on this component, so the quit happens only if this object stays
        // active for that second.
        StartCoroutine(DoLater(() =>
        {
            Debug.Log("Quit !!!!!!");
            Application.Quit();
        }, 1f));
    }
    IEnumerator DoLater(UnityAction action, float secends)
    {
        yield return new WaitForSeconds(secends);
        action();
    }

    /// <summary>
    /// Listeners are added, not replaced. Two ShowDialog calls before a click stack both sets, and
    /// one click then runs both.
    /// </summary>
    void SetBottomButtonsLisener(UnityAction OnRefuse = null, UnityAction OnAccept = null)
    {
        if (OnRefuse == null)
        {
            RefuseButton.onClick.AddListener(delegate {
                HideDialog();
                OnCustomRefuse();
                // Clearing both buttons makes the binding one-shot, so neither button does
                // anything until the next ShowDialog.
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
        else
        {
            RefuseButton.onClick.AddListener(delegate {
                HideDialog();
                OnRefuse();
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }

        if (OnAccept == null)
        {
            AcceptButton.onClick.AddListener(delegate {
                PlayerPrefs.SetInt("YinSi",1);
                HideDialog();
            RefuseButton.onClick.RemoveAllListeners();
            AcceptButton.onClick.RemoveAllListeners();
            });
        }
        else
        {
            AcceptButton.onClick.AddListener(delegate {
                HideDialog();
                OnAccept();
                // The flag is stored after OnAccept runs. If OnAccept throws, the flag is not
                // stored and the buttons are not cleared.
                PlayerPrefs.SetInt("YinSi", 1);
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
    }

    void HideDialog()
    {
        Dialog.SetActive(false);
        if (bg != null)
        {
            bg.SetActive(false);
        }
    }

    void ShowContent()
    {
        Content.SetActive(true);
    }

    void OnReturn()
    {
        Content.SetActive(false);
    }

    /// <summary>
    /// Opens the content view on its own and hides the dialog and background, without binding
    /// either bottom button.
    /// </summary>
    public void ShowContentInGame()
    {
        if (bg != null)
        {
            bg.SetActive(false);
        }

        Dialog.SetActive(false);
        Content.SetActive(true);
    }
}
