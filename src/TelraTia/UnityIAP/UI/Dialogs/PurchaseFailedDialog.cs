namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// Tells the player that a purchase failed, in words that fit the reason. A purchase the
    /// player cancelled has no text, so nothing is shown for it.
    /// </summary>
    public class PurchaseFailedDialog : StoreEventDialog
    {
        public PurchaseFailedDialog(ePurchaseFailureReason reason)
        {
            if (reason != ePurchaseFailureReason.UserCancelled)
            {
                m_TitleText = "STORE_PURCHASE_FAILED_TITLE";
                m_ConfirmButtonText = DefaultLocalizedStringKeys.CONFIRM_BUTTON_TEXT;
            }

            switch (reason)
            {
                case ePurchaseFailureReason.UserCancelled:
                    break;

                case ePurchaseFailureReason.InternetUnreachable:
                    m_MessageText = "STORE_INTERNET_UNREACHABLE_MSG";
                    break;

                case ePurchaseFailureReason.PurchasingRestricted:
                case ePurchaseFailureReason.PurchasingUnavailable:
                    m_MessageText = "STORE_PURCHASING_UNAVAILABLE_MSG";
                    break;

                default:
                    m_MessageText = "STORE_PURCHASE_FAILED_MSG";
                    break;
            }
        }
    }
}
