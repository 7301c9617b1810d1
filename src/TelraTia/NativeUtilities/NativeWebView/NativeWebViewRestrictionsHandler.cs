namespace TelraTia.NativeUtilities.NativeWebView
{
    using System.Collections.Generic;
    using TelraTia;
    using TelraTia.BelnoTra.Views.Dialogs;
    using TelraTia.Utilities;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// NativeWebViewController Decorator to handle Native WebView Restrictions
    /// </summary>
    public class NativeWebViewRestrictionsHandler : SingletonComponent<NativeWebViewRestrictionsHandler>
    {
        #region Private Constants
        /// <summary>
        /// The Debug Tag
        /// </summary>
        private const string DEBUG_TAG = "NativeWebViewRestrictionsHandler";
        #endregion

        private static System.Action s_Callback;

        /// <summary>
        /// Register method that gets called after first scene is loaded.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void RegisterAfterFirstSceneLoad()
        {
            // Creates the singleton before its GameObject name is passed on, so the name refers to
            // an existing object.
            PrewarmInstance();

            // The native side is given this object's name so it can send the restriction message
            // back to this component by name.
            Utils.RegisterSafariRestrictedHandlerObject( Instance.gameObject.name );
        }

        /// <summary>
        /// Safaris the restricted message that gets fired.
        /// </summary>
        /// <param name="value">The restriction message could be either "true" OR "false"</param>
        private void SafariRestrictedMessage( string value )
        {
            // Only "true" tells of restricted pages; "false" shows nothing.
            if (value == "true")
            {
                BuildDialogBox(LocalizationKeys.SAFARI_RESTRICTED_POPUP_BUTTON, LocalizationKeys.SAFARI_RESTRICTED_POPUP_MESSAGE);
            }
        }

        /// <summary>
        /// Both arguments are localization keys rather than display text, since the builder is
        /// marked as localized.
        /// </summary>
        private void BuildDialogBox( string confirmationButtonText, string message )
        {
            TelraTia.BelnoTra.Views.Dialogs.DialogBuilder dialogBuilder = new TelraTia.BelnoTra.Views.Dialogs.DialogBuilder();
            dialogBuilder.IsLocalized = true;
            dialogBuilder.ConfirmButtonText = confirmationButtonText;
            dialogBuilder.MessageText = message;
            // Confirming the dialog closes the current flow; dismissing it any other way triggers
            // nothing here.
            dialogBuilder.Confirmed += ()=>{
                TriggerFlowAction( FlowActions.CLOSE );
            };
            dialogBuilder.ShowDialog();
        }

        /// <summary>
        /// Scenes loaded by the action are added alongside the open ones instead of replacing them.
        /// </summary>
        private static void TriggerFlowAction( string action, Dictionary<string, object> parameters = null )
        {
            FlowManager.Instance.TriggerAction( action, parameters, null, LoadSceneMode.Additive );
        }

        #region Private Classes

        private static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }

        private static class LocalizationKeys
        {
            public const string SAFARI_RESTRICTED_POPUP_BUTTON = "CONFIRM_BUTTON_MSG";
            public const string SAFARI_RESTRICTED_POPUP_MESSAGE = "SETTINGS_SAFARI_RESTRICTED";
        }
        #endregion
    }
}
