/*
 * Asks the user to confirm a reset-all through a localized dialog, and runs the actions given to
 * the constructor only when the user confirms. Cancelling and confirming both raise the CLOSE flow
 * action, so the dialog's flow closes either way.
 */
using TelraTia.BelnoTra.Views.Dialogs;

namespace TelraTia.Settings.Configurations
{
    public class ResetHandler : SettingsFunctionHandler
    {
        private static class LocalizationKeys
        {
            public const string CANCEL_BUTTON_TEXT = "CANCEL_BUTTON_MSG";
            public const string CONFIRM_BUTTON_TEXT = "CONFIRM_BUTTON_MSG";
            public const string MESSAGE_TEXT = "RESET_ALL_CONFIRM_MSG";
        }

        private static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }

        public ResetHandler (params System.Action[] actions) : base (actions)
        {

        }

        public void ShowConfirmationPrompt()
        {
            // The text fields hold localization keys rather than display text, because IsLocalized
            // is true.
            DialogBuilder dialogBuilder = new DialogBuilder()
            {
                IsLocalized = true,
                CancelButtonText = LocalizationKeys.CANCEL_BUTTON_TEXT,
                ConfirmButtonText = LocalizationKeys.CONFIRM_BUTTON_TEXT,
                MessageText = LocalizationKeys.MESSAGE_TEXT
            };
            dialogBuilder.Cancelled += TriggerCloseFlowAction;
            dialogBuilder.Confirmed += TriggerCloseFlowAction;
            // Subscribed after the close handler, so with ordinary multicast events the stored
            // actions run after CLOSE is raised.
            dialogBuilder.Confirmed += InvokeActions;
            dialogBuilder.ShowDialog ();
        }

        private static void TriggerCloseFlowAction()
        {
            TriggerFlowAction(FlowActions.CLOSE, null);
        }
    }
}
