/*
 * Fills the dialog from the parameters it was opened with and sends button releases back through
 * Action parameters. OnViewLoaded sets the texts, shows or hides the cancel and close buttons,
 * then subscribes the handlers. Confirm and cancel only invoke their callbacks, while close
 * triggers the flow's CLOSE action. OnViewClosed invokes the closed callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Views.Dialogs
{
    /// <summary>
    /// The dialog that DialogBuilder opens: its title and message (localized when asked), its
    /// confirm and cancel buttons calling the builder back, and its close button closing it. The
    /// cancel button shows only with a text, the close button only when asked for.
    /// </summary>
    public class BUIDialogView : BUIView
    {
        /// <summary>
        /// DialogBuilder builds its parameter dictionary under these same names, so both sides must
        /// use these constants.
        /// </summary>
        public static class ParameterKeys
        {
            public const string TITLE = "TITLE";
            public const string MESSAGE = "MESSAGE";
            public const string YES_BUTTON = "YES_BUTTON";
            public const string NO_BUTTON = "NO_BUTTON";
            public const string IS_LOCALIZED = "IS_LOCALIZED";
            public const string CLOSE_BUTTON = "CLOSE_BUTTON";
            public const string CONFIRMED_ACTION = "CONFIRMED_ACTION";
            public const string CANCELLED_ACTION = "CANCELLED_ACTION";
            public const string CLOSED_ACTION = "CLOSED_ACTION";
        }

        private const string CLOSE_ACTION = "CLOSE";

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private Text m_Message;

        [SerializeField]
        private BUIButton m_ConfirmButton;

        [SerializeField]
        private BUIButton m_CancelButton;

        [SerializeField]
        private BUIButton m_CloseButton;

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);
            m_Title.text = GetText(ParameterKeys.TITLE);
            m_Message.text = GetText(ParameterKeys.MESSAGE);
            m_ConfirmButton.Text.text = GetText(ParameterKeys.YES_BUTTON);
            m_CancelButton.Text.text = GetText(ParameterKeys.NO_BUTTON);
            // This reads the label after GetText has run, so a null or empty NO_BUTTON gives an
            // empty string and hides the cancel button. For example, leaving CancelButtonText
            // unset in the builder yields a confirm-only dialog.
            m_CancelButton.gameObject.SetActive(m_CancelButton.Text.text.Length > 0);
            m_CloseButton.gameObject.SetActive(GetParameterValue<bool>(ParameterKeys.CLOSE_BUTTON));

            m_ConfirmButton.ButtonReleased += OnConfirmButtonReleased;
            m_CancelButton.ButtonReleased += OnCancelButtonReleased;
            m_CloseButton.ButtonReleased += OnCloseButtonReleased;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            CallBack(ParameterKeys.CLOSED_ACTION);
        }

        /// <summary>
        /// The parameter's text, or the string of that key when the dialog is localized; empty when
        /// not given.
        /// </summary>
        private string GetText(string key)
        {
            string text = GetParameterValue<string>(key) ?? string.Empty;
            // Localization runs only for non-empty text, so an absent parameter is never looked
            // up. The parameter's text itself is used as the localization key.
            if (text.Length > 0 && GetParameterValue<bool>(ParameterKeys.IS_LOCALIZED))
            {
                text = LocalizationManager.Instance.GetLocalizedString(text);
            }
            return text;
        }

        private void OnConfirmButtonReleased(IBUIButton button)
        {
            CallBack(ParameterKeys.CONFIRMED_ACTION);
        }

        private void OnCancelButtonReleased(IBUIButton button)
        {
            CallBack(ParameterKeys.CANCELLED_ACTION);
        }

        private void OnCloseButtonReleased(IBUIButton button)
        {
            // Closing goes through the flow instead of a callback, and the closed callback is left
            // to OnViewClosed.
            FlowManager.Instance.TriggerAction(CLOSE_ACTION, null, null, LoadSceneMode.Additive);
        }

        private void CallBack(string actionKey)
        {
            // When no action was given for the key, action is null and nothing is called, so
            // dialogs opened without callbacks still work.
            Action action = GetParameterValue<Action>(actionKey);
            if (action != null)
            {
                action();
            }
        }
    }
}
