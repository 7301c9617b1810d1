namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// A purchase's thanks that also promotes another app. This game promotes none: the dialog has
    /// no text, is never shown, and the plain PurchaseSucceededDialog thanks the player instead.
    /// </summary>
    public class PurchaseSucceededWithCrossPromoDialog : StoreEventDialog
    {
    }
}
