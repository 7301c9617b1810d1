/*
 * Gives the thank-you dialog its title, message and confirm-button text keys, all set in the
 * constructor.
 */
namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Thanks the player for a purchase.
    /// </summary>
    public class PurchaseSucceededDialog : StoreEventDialog
    {
        public PurchaseSucceededDialog()
        {
            m_TitleText = "STORE_PURCHASE_SUCCEEDED_TITLE";
            m_MessageText = "STORE_PURCHASE_SUCCEEDED_MSG";
            // The confirm key is the shared default that the other store dialogs also use.
            m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
        }
    }
}
