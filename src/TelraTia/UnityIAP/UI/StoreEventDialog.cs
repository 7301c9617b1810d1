/*
 * Holds the texts and callbacks for one store notification and shows it either as a native popup
 * or as an in-app dialog built with DialogBuilder. Show chooses the native popup when FlowManager
 * has no current view or the current view is a VideoView or NativeMoviePlayerView. Otherwise it
 * builds one in-app dialog, but only while m_IsActive is false. That dialog clears m_IsActive when
 * it closes and calls Hide when confirmed. Hide triggers the CLOSE flow action before clearing the
 * flag. The native path never sets m_IsActive, so IsActive stays false for native popups.
 */
using TelraTia.BelnoTra.Views.Dialogs;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.UnityIAP.UI
{
    [Serializable]
    public class StoreEventDialog : IStoreEventNotification
    {
        /// <summary>
        /// Flow action that Hide sends to FlowManager, and only while the dialog is marked active.
        /// </summary>
        private const string CLOSE_FLOW_ACTION_KEY = "CLOSE";

        [Tooltip("Indicates whether or not the dialog is currently active.")]
        [SerializeField]
        protected bool m_IsActive;

        [Tooltip("The caption assigned to the dialog's cancel button.")]
        [SerializeField]
        protected string m_CancelButtonText;

        [Tooltip("The caption assigned to the dialog's confirm button.")]
        [SerializeField]
        protected string m_ConfirmButtonText;

        [Tooltip("The dialog's message text.")]
        [SerializeField]
        protected string m_MessageText;

        [Tooltip("The dialog's title text.")]
        [SerializeField]
        protected string m_TitleText;

        /// <summary>
        /// Only ShowBelnoTraDialog attaches these callbacks; the native popup is given none of
        /// them.
        /// </summary>
        protected Action m_Cancelled;
        protected Action m_Closed;
        protected Action m_Confirmed;
        protected bool m_DisplayOnAmazon;

        [Tooltip("Indicates whether or not the dialog's \"close\" button should be present.")]
        [SerializeField]
        protected bool m_IsCloseButtonActive = true;

        /// <summary>
        /// Only DialogBuilder receives this flag; ShowNativeDialog runs every non-empty text
        /// through LocalizationManager whatever its value.
        /// </summary>
        [Tooltip("Indicates whether or not text values are actually LocalizationManager keys.")]
        [SerializeField]
        protected bool m_IsLocalized = true;

        public Action Cancelled
        {
            set { m_Cancelled = value; }
            get { return m_Cancelled; }
        }

        public Action Closed
        {
            set { m_Closed = value; }
            get { return m_Closed; }
        }

        public Action Confirmed
        {
            set { m_Confirmed = value; }
            get { return m_Confirmed; }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        /// <summary>
        /// Routes through the virtual ShouldDisplayDialog, so a subclass can replace the default
        /// rule that the dialog needs a title or a message.
        /// </summary>
        public bool ShouldBeDisplayed
        {
            get { return ShouldDisplayDialog(); }
        }

        public bool IsCloseButtonActive
        {
            set { m_IsCloseButtonActive = value; }
            get { return m_IsCloseButtonActive; }
        }

        public bool IsLocalized
        {
            set { m_IsLocalized = value; }
            get { return m_IsLocalized; }
        }

        public string CancelButtonText
        {
            set { m_CancelButtonText = value; }
            get { return m_CancelButtonText; }
        }

        public string ConfirmButtonText
        {
            set { m_ConfirmButtonText = value; }
            get { return m_ConfirmButtonText; }
        }

        public string MessageText
        {
            set { m_MessageText = value; }
            get { return m_MessageText; }
        }

        public string TitleText
        {
            set { m_TitleText = value; }
            get { return m_TitleText; }
        }

        #region Public interface

        /// <summary>
        /// Does nothing unless active. The in-app dialog reaches this on confirm; a plain close
        /// only clears the flag through its Closed handler and sends no flow action.
        /// </summary>
        public void Hide()
        {
            if (m_IsActive)
            {
                TriggerFlowAction(CLOSE_FLOW_ACTION_KEY);
                m_IsActive = false;
            }
        }

        /// <summary>
        /// Does not check ShouldBeDisplayed itself; StoreEventNotifications.ShowNotification
        /// performs that check before calling it.
        /// </summary>
        public void Show()
        {
            if (ShouldShowNativeDialog())
            {
                ShowNativeDialog();
            }
            else
            {
                ShowBelnoTraDialog();
            }
        }

        /// <summary>
        /// True when the message or the title is non-empty; button captions are not counted. For
        /// example, an empty title and the message "X" give true, while both empty give false.
        /// </summary>
        public bool HasText()
        {
            bool ret = false;

            ret |= !String.IsNullOrEmpty(m_MessageText);
            ret |= !String.IsNullOrEmpty(m_TitleText);

            return ret;
        }

        #endregion

        #region Protected interface

        protected virtual bool ShouldDisplayDialog()
        {
            return HasText();
        }

        protected void ShowBelnoTraDialog()
        {
            // Stops a second Show from stacking another in-app dialog while one is still open.
            if (!m_IsActive)
            {
                m_IsActive = true;

                var dialog = new DialogBuilder
                {
                    IsCloseButtonActive = m_IsCloseButtonActive,
                    IsLocalized = m_IsLocalized,
                    CancelButtonText = m_CancelButtonText,
                    ConfirmButtonText = m_ConfirmButtonText,
                    MessageText = m_MessageText,
                    TitleText = m_TitleText
                };

                // Handlers run in the order they are added. On close, m_IsActive is cleared before
                // m_Closed runs. On confirm, Hide runs first, which sends CLOSE and clears the
                // flag, and only then m_Confirmed runs.
                dialog.Cancelled += m_Cancelled;
                dialog.Closed += () => { m_IsActive = false; };
                dialog.Closed += m_Closed;
                dialog.Confirmed += Hide;
                dialog.Confirmed += m_Confirmed;

                dialog.ShowDialog();
            }
        }

        protected static void TriggerFlowAction(string action)
        {
            // Only the action key is meaningful here; the two other arguments are null and the
            // scene mode is additive.
            FlowManager.Instance.TriggerAction(action, null, null, LoadSceneMode.Additive);
        }

        #endregion

        #region Nonpublic interface -- Private native dialog support

        /// <summary>
        /// True when there is no current view or when a video view is playing, so that the in-app
        /// dialog is not shown over video.
        /// </summary>
        protected bool ShouldShowNativeDialog()
        {
            bool ret = false;

            ret |= FlowManager.Instance.CurrentView == null;
            ret |= IsInVideoView();

            return ret;
        }

        private static bool IsInVideoView()
        {
            bool ret = false;

            View view = FlowManager.Instance.CurrentView;

            ret |= view is VideoView;
            ret |= view is NativeMoviePlayerView;

            return ret;
        }

        /// <summary>
        /// Each text is localized only when non-empty and is otherwise passed as String.Empty. The
        /// cancel caption is never passed to the popup.
        /// </summary>
        protected void ShowNativeDialog()
        {
            string title = String.Empty;

            if (!String.IsNullOrEmpty(m_TitleText))
            {
                title = LocalizationManager.Instance.GetLocalizedString(m_TitleText);
            }

            string message = String.Empty;

            if (!String.IsNullOrEmpty(m_MessageText))
            {
                message = LocalizationManager.Instance.GetLocalizedString(m_MessageText);
            }

            string confirmText = String.Empty;

            if (!String.IsNullOrEmpty(m_ConfirmButtonText))
            {
                confirmText = LocalizationManager.Instance.GetLocalizedString(m_ConfirmButtonText);
            }

            Utils.ShowNativePopup(title, message, confirmText, null, null, true);
        }

        /// <summary>
        /// Nothing in this class reads this key.
        /// </summary>
        protected static class DefaultLocalizedStringKeys
        {
            public const string CONFIRM_BUTTON_TEXT = "CONFIRM_BUTTON_MSG";
        }

        #endregion
    }
}
