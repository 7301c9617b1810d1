namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Tells the player that the purchases could not be restored.
    /// </summary>
    public class PurchaseRestoreFailedDialog : StoreEventDialog
    {
        public PurchaseRestoreFailedDialog()
        {
            m_TitleText = "STORE_RESTORE_TITLE";
            m_MessageText = "STORE_RESTORE_FAILED_MSG";
            m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
        }
    }
}
