namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Tells the player that the store is taking too long to answer.
    /// </summary>
    public class PurchaseTimeoutElapsedDialog : StoreEventDialog
    {
        public PurchaseTimeoutElapsedDialog()
        {
            m_MessageText = "STORE_TIMEOUT_MSG";
            m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
        }
    }
}
