namespace TelraTia.UnityIAP
{
    /// <summary>
    /// Why a purchase failed: the billing's own reasons, and the store's (no internet, a product
    /// the configuration does not list, purchases restricted on the device).
    /// </summary>
    public enum ePurchaseFailureReason
    {
        DuplicateTransaction,
        ExistingPurchasePending,
        InternetUnreachable,
        MissingStoreProduct,
        PaymentDeclined,
        ProductUnavailable,
        PurchasingRestricted,
        PurchasingUnavailable,
        SignatureInvalid,
        Unknown,
        UserCancelled
    }
}
