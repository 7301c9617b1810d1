namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Tells the player that the purchases were restored.
    /// </summary>
    public class PurchaseRestoreSucceededDialog : StoreEventDialog
    {
        public PurchaseRestoreSucceededDialog()
        {
            m_TitleText = "STORE_RESTORE_TITLE";
            m_MessageText = "STORE_RESTORE_SUCCEEDED_MSG";
            m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
        }
    }
}
