/*
 * Holds the gate screen's object references behind write-only setters, so a controller can drive
 * texts and visibility through IAgeGateLabels and IAgeGateViewUI without touching the objects. The
 * corner close button and the full-screen backdrop both feed the single CloseButtonAction event.
 * That event is hooked in OnEnable and unhooked in OnDisable.
 */
using System;
using TelraTia.BelnoTra;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// The gate's screen: its texts, its number and shape keypads, the grown-ups message, the
    /// leaving-the-app note, and the close button and the full-screen backdrop that closes too.
    /// </summary>
    public class AgeGateViewUI : MonoBehaviour, IAgeGateViewUI, IAgeGateLabels
    {
        public GameObject ChallengePromptText;
        public GameObject UserInputField;
        public GameObject KeypadNumbers;
        public GameObject KeypadShapes;
        public RectTransform Background;
        public AgeGateKeypad Keypad;

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private GameObject m_ChallengeMessage;

        [SerializeField]
        private GameObject m_LeavingAppDisclaimer;

        [SerializeField]
        private BUIButton m_CloseButton;

        [SerializeField]
        private BUIButton m_FullScreenCloseButton;

        public event Action CloseButtonAction;

        public string UserInput
        {
            // GetComponent runs on every set, so UserInputField and ChallengePromptText must each
            // carry a Text component, or the assignment throws a NullReferenceException.
            set { UserInputField.GetComponent<Text>().text = value; }
        }

        public string ChallengePrompt
        {
            set { ChallengePromptText.GetComponent<Text>().text = value; }
        }

        public string Title
        {
            set { m_Title.text = value; }
        }

        public bool ShowChallengeMessage
        {
            set { m_ChallengeMessage.SetActive(value); }
        }

        public bool ShowCloseButton
        {
            // This hides the whole button object. FullScreenCloseButtonEnabled below only stops
            // the backdrop from taking taps, and the backdrop stays drawn.
            set { m_CloseButton.gameObject.SetActive(value); }
        }

        public bool FullScreenCloseButtonEnabled
        {
            set { m_FullScreenCloseButton.interactable = value; }
        }

        public bool ShowLeavingAppDisclaimer
        {
            set { m_LeavingAppDisclaimer.SetActive(value); }
        }

        private void OnEnable()
        {
            m_CloseButton.ButtonReleased += OnCloseButtonReleased;
            // Both buttons share one handler, so listeners of CloseButtonAction cannot tell which
            // of them was tapped.
            m_FullScreenCloseButton.ButtonReleased += OnCloseButtonReleased;
        }

        private void OnDisable()
        {
            m_CloseButton.ButtonReleased -= OnCloseButtonReleased;
            m_FullScreenCloseButton.ButtonReleased -= OnCloseButtonReleased;
        }

        private void OnCloseButtonReleased(IBUIButton button)
        {
            if (CloseButtonAction != null)
            {
                CloseButtonAction();
            }
        }
    }
}
