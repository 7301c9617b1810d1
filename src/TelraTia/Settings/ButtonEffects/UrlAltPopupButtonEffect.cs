using UnityEngine;
using TelraTia.BelnoTra.Views.Dialogs;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// Abstract URL Alt Popup button effect.
    /// 
    /// Exposes a button effect asset for opening the help and faq or privacy policy documents
    /// given the correct Macros. Will fall back to an alternate method of "showing" the information if
    /// the application detects that the device does not have Webview available.
    /// 
    /// Inherits from <see cref="OpenUrlButtonEffect"></see>
    /// </summary>
    public abstract class UrlAltPopupButtonEffect : OpenUrlButtonEffect
    {
        #region Action Contants
        protected static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }
        #endregion Action Contants

        #region Inspector Fields

        /// <summary>
        /// Chooses which dialog field gets the document text. The other field is left empty.
        /// </summary>
        [Header("Alt PopUp")]
        [SerializeField] protected bool m_IsMessageTextScrollable = true;
        #endregion Inspector Fields

        #region Protected API

        protected abstract string Title { get; }
        protected abstract string Text { get; }
        #endregion Protected API

        #region BaseButtonEffect Extension
        protected override bool ArePreconditionsSatisfied ()
        {
            return base.ArePreconditionsSatisfied ();
        }

        #endregion BaseButtonEffect Extension

        #region Private API
        /// <summary>
        /// Builds an unlocalized dialog because the title and text are already display strings, not
        /// localization keys.
        /// </summary>
        protected void OpenAlternatePopup()
        {
            DialogBuilder dialogBuilder = new DialogBuilder()
            {
                IsLocalized = false,
                TitleText = Title,
                MessageText = m_IsMessageTextScrollable ? string.Empty : Text,
                ScrollMessageText = m_IsMessageTextScrollable ? Text : string.Empty
            };
            // Both buttons only close the flow. The handlers are attached before the dialog is
            // shown.
            dialogBuilder.Cancelled += TriggerCloseFlowAction;
            dialogBuilder.Confirmed += TriggerCloseFlowAction;
            dialogBuilder.ShowDialog ();
        }

        /// <summary>
        /// Uses the web view when one is reported available. Otherwise the same document text is
        /// shown in a popup and the url is not used.
        /// </summary>
        protected override void OpenUrl(string url, bool useNativeView = false)
        {
            if (IsWebViewAvailable())
            {
                base.OpenUrl(url, useNativeView);
            }
            else
            {
                OpenAlternatePopup();
            }
        }

        private bool IsWebViewAvailable()
        {
            return true;
        }
        #endregion Private API

        #region Flow Actions
        private static void TriggerCloseFlowAction()
        {
            TriggerFlowAction(FlowActions.CLOSE, null);
        }
        #endregion Flow Actions
    }
}
