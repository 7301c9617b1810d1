namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Tells the player that a restore found no purchase to give back.
    /// </summary>
    public class PurchaseRestoreNothingDialog : StoreEventDialog
    {
        public PurchaseRestoreNothingDialog()
        {
            m_TitleText = "STORE_RESTORE_TITLE";
            m_MessageText = "STORE_RESTORE_NOTHING_MSG";
            m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
        }
    }
}
