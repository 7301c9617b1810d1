/*
 * Static switchboard that turns a Store's purchase events into notifications. RegisterDelegates
 * subscribes the private handlers to one store. Each handler picks a notification field and passes
 * it to ShowNotification or HideNotification. Every show is gated by the global
 * CanShowNotifications flag, which starts false. Most fields start with a dialog built in its
 * static initializer and can be swapped or nulled through the public properties; a null field
 * silences that event. The busy indicator is shown when a transaction starts and hidden when it
 * times out or ends.
 */
using TelraTia.Settings.Views;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.UI.Dialogs;

namespace TelraTia.UnityIAP.UI
{
    public static class StoreEventNotifications
    {
        /// <summary>
        /// Declared without an initializer, so it is null until assigned, and pending purchases
        /// show nothing until then.
        /// </summary>
        private static IStoreEventNotification m_PurchasePending;

        /// <summary>
        /// Master switch for ShowNotification only; it starts false, so nothing appears until it is
        /// set true. HideNotification ignores it, so active notifications can still be closed after
        /// it is turned off.
        /// </summary>
        public static bool CanShowNotifications
        {
            set { m_CanShowNotifications = value; }
            get { return m_CanShowNotifications; }
        }

        public static IStoreEventNotification DuplicateTransaction
        {
            get { return m_DuplicateTransaction; }
            set { m_DuplicateTransaction = value; }
        }

        public static IStoreEventNotification ExistingPurchasePending
        {
            get { return m_ExistingPurchasePending; }
            set { m_ExistingPurchasePending = value; }
        }

        public static IStoreEventNotification InternetUnreachable
        {
            get { return m_InternetUnreachable; }
            set { m_InternetUnreachable = value; }
        }

        public static IStoreEventNotification MissingStoreProduct
        {
            get { return m_MissingStoreProduct; }
            set { m_MissingStoreProduct = value; }
        }

        public static IStoreEventNotification PaymentDeclined
        {
            get { return m_PaymentDeclined; }
            set { m_PaymentDeclined = value; }
        }

        public static IStoreEventNotification ProductUnavailable
        {
            get { return m_ProductUnavailable; }
            set { m_ProductUnavailable = value; }
        }

        public static IStoreEventNotification PurchaseFailed
        {
            get { return m_PurchaseFailed; }
            set { m_PurchaseFailed = value; }
        }

        public static IStoreEventNotification PurchasePending
        {
            get { return m_PurchasePending; }
            set { m_PurchasePending = value; }
        }

        public static IStoreEventNotification PurchaseRestoreFailed
        {
            get { return m_PurchaseRestoreFailed; }
            set { m_PurchaseRestoreFailed = value; }
        }

        public static IStoreEventNotification PurchaseRestoreNothing
        {
            get { return m_PurchaseRestoreNothing; }
            set { m_PurchaseRestoreNothing = value; }
        }

        public static IStoreEventNotification PurchaseRestoreSucceeded
        {
            get { return m_PurchaseRestoreSucceeded; }
            set { m_PurchaseRestoreSucceeded = value; }
        }

        public static IStoreEventNotification PurchaseSucceeded
        {
            get { return m_PurchaseSucceeded; }
            set { m_PurchaseSucceeded = value; }
        }

        public static IStoreEventNotification PurchaseSucceededWithCrossPromo
        {
            get { return m_PurchaseSucceededWithCrossPromo; }
            set { m_PurchaseSucceededWithCrossPromo = value; }
        }

        public static IStoreEventNotification PurchasingRestricted
        {
            get { return m_PurchasingRestricted; }
            set { m_PurchasingRestricted = value; }
        }

        public static IStoreEventNotification PurchasingUnavailable
        {
            get { return m_PurchasingUnavailable; }
            set { m_PurchasingUnavailable = value; }
        }

        public static IStoreEventNotification SignatureInvalid
        {
            get { return m_SignatureInvalid; }
            set { m_SignatureInvalid = value; }
        }

        public static IStoreEventNotification StoreBusyStatusIndicator
        {
            get { return m_StoreBusyStatusIndicator; }
            set { m_StoreBusyStatusIndicator = value; }
        }

        public static IStoreEventNotification UserCancelled
        {
            get { return m_UserCancelled; }
            set { m_UserCancelled = value; }
        }

        #region Initializers

        /// <summary>
        /// A null store is ignored. Calling this twice for the same store subscribes every handler
        /// twice, so pair each call with UnregisterDelegates.
        /// </summary>
        public static void RegisterDelegates(Store store)
        {
            if (store != null)
            {
                store.PurchaseFailed += OnPurchaseFailed;
                store.PurchasePending += OnPurchasePending;
                store.PurchaseRestoreFailed += OnPurchaseRestoreFailed;
                store.PurchaseRestoreSucceeded += OnPurchaseRestoreSucceeded;
                store.PurchaseSucceeded += OnPurchaseSucceeded;
                store.PurchaseTimeoutElapsed += OnPurchaseTimeoutElapsed;
                store.PurchaseTransactionEnded += OnPurchaseTransactionEnded;
                store.PurchaseTransactionStarted += OnPurchaseTransactionStarted;
            }
        }

        /// <summary>
        /// Removes the same static method groups that RegisterDelegates added, leaving any other
        /// subscribers of the store in place.
        /// </summary>
        public static void UnregisterDelegates(Store store)
        {
            if (store != null)
            {
                store.PurchaseFailed -= OnPurchaseFailed;
                store.PurchasePending -= OnPurchasePending;
                store.PurchaseRestoreFailed -= OnPurchaseRestoreFailed;
                store.PurchaseRestoreSucceeded -= OnPurchaseRestoreSucceeded;
                store.PurchaseSucceeded -= OnPurchaseSucceeded;
                store.PurchaseTimeoutElapsed -= OnPurchaseTimeoutElapsed;
                store.PurchaseTransactionEnded -= OnPurchaseTransactionEnded;
                store.PurchaseTransactionStarted -= OnPurchaseTransactionStarted;
            }
        }

        /// <summary>
        /// Null or inactive notifications are skipped, so a handler can hide a notification that
        /// was never shown without error.
        /// </summary>
        private static void HideNotification(IStoreEventNotification notification)
        {
            if (notification != null && notification.IsActive)
            {
                notification.Hide();
            }
        }

        /// <summary>
        /// The null check comes before IsActive and ShouldBeDisplayed are read. The IsActive check
        /// stops an open notification from being shown again. A StoreEventDialog with neither title
        /// nor message fails ShouldBeDisplayed and stays hidden.
        /// </summary>
        private static void ShowNotification(IStoreEventNotification notification)
        {
            if (CanShowNotifications &&
                notification != null &&
                !notification.IsActive &&
                notification.ShouldBeDisplayed)
            {
                notification.Show();
            }
        }

        #endregion

        #region IAP event handling

        /// <summary>
        /// Each listed failure reason selects its own dialog. Unknown and any reason not listed
        /// both fall back to m_PurchaseFailed. The product argument is not used.
        /// </summary>
        private static void OnPurchaseFailed
            (StoreProduct product, ePurchaseFailureReason reason)
        {
            switch (reason)
            {
                case ePurchaseFailureReason.DuplicateTransaction:
                    ShowNotification(m_DuplicateTransaction);
                    break;

                case ePurchaseFailureReason.ExistingPurchasePending:
                    ShowNotification(m_ExistingPurchasePending);
                    break;

                case ePurchaseFailureReason.InternetUnreachable:
                    ShowNotification(m_InternetUnreachable);
                    break;

                case ePurchaseFailureReason.MissingStoreProduct:
                    ShowNotification(m_MissingStoreProduct);
                    break;

                case ePurchaseFailureReason.PaymentDeclined:
                    ShowNotification(m_PaymentDeclined);
                    break;

                case ePurchaseFailureReason.ProductUnavailable:
                    ShowNotification(m_ProductUnavailable);
                    break;

                case ePurchaseFailureReason.PurchasingRestricted:
                    ShowNotification(m_PurchasingRestricted);
                    break;

                case ePurchaseFailureReason.PurchasingUnavailable:
                    ShowNotification(m_PurchasingUnavailable);
                    break;

                case ePurchaseFailureReason.SignatureInvalid:
                    ShowNotification(m_SignatureInvalid);
                    break;

                case ePurchaseFailureReason.Unknown:
                    ShowNotification(m_PurchaseFailed);
                    break;

                case ePurchaseFailureReason.UserCancelled:
                    ShowNotification(m_UserCancelled);
                    break;

                default:
                    ShowNotification(m_PurchaseFailed);
                    break;
            }
        }

        /// <summary>
        /// The product is ignored; the same notification is used for every pending purchase.
        /// </summary>
        private static void OnPurchasePending
            (StoreProduct product)
        {
            ShowNotification(m_PurchasePending);
        }

        private static void OnPurchaseRestoreFailed()
        {
            ShowNotification(m_PurchaseRestoreFailed);
        }

        /// <summary>
        /// Compares the value the store recorded before the transaction with the current
        /// StoreUtility.ProductsPurchased(). If they differ, something was restored; if they are
        /// equal, the restore-nothing dialog is shown instead.
        /// </summary>
        private static void OnPurchaseRestoreSucceeded()
        {
            if (Store.Instance.ProductsPurchasedBeforeTransaction != StoreUtility.ProductsPurchased())
            {
                ShowNotification(m_PurchaseRestoreSucceeded);
            }
            else
            {
                ShowNotification(m_PurchaseRestoreNothing);
            }
        }

        private static void OnPurchaseSucceeded
            (StoreProduct product)
        {
            // The as-cast yields null both for non-settings views and for a null CurrentView, so
            // the success notice is shown in those cases and suppressed only on a SettingsView.
            if (FlowManager.Instance.CurrentView as SettingsView == null)
            {
                IStoreEventNotification notification = m_PurchaseSucceeded;

                // The cross-promo dialog is preferred when it exists and wants to display.
                // Otherwise the plain success dialog is used, and if that field is null, nothing
                // is shown.
                if (m_PurchaseSucceededWithCrossPromo != null &&
                    m_PurchaseSucceededWithCrossPromo.ShouldBeDisplayed)
                {
                    notification = m_PurchaseSucceededWithCrossPromo;
                }

                ShowNotification(notification);
            }
        }

        private static void OnPurchaseTimeoutElapsed
            (StoreProduct product)
        {
            // The busy indicator is hidden first, so the timeout dialog does not appear on top of
            // it.
            HideNotification(m_StoreBusyStatusIndicator);
            ShowNotification(m_PurchaseTimeoutElapsed);
        }

        private static void OnPurchaseTransactionEnded
            (StoreProduct product)
        {
            // Closes the timeout dialog as well as the indicator, so a timed-out transaction that
            // later finishes leaves neither on screen.
            HideNotification(m_PurchaseTimeoutElapsed);
            HideNotification(m_StoreBusyStatusIndicator);
        }

        private static void OnPurchaseTransactionStarted
            (StoreProduct product)
        {
            // The indicator is subject to CanShowNotifications like any other notification.
            ShowNotification(m_StoreBusyStatusIndicator);
        }

        #endregion

        #region Backing fields

        /// <summary>
        /// Static initializers create each default dialog once, before the class is first used;
        /// each failure reason gets its own PurchaseFailedDialog instance.
        /// </summary>
        private static IStoreEventNotification m_DuplicateTransaction =
            new PurchaseFailedDialog(ePurchaseFailureReason.DuplicateTransaction);

        private static IStoreEventNotification m_ExistingPurchasePending =
            new PurchaseFailedDialog(ePurchaseFailureReason.ExistingPurchasePending);

        private static IStoreEventNotification m_InternetUnreachable =
            new PurchaseFailedDialog(ePurchaseFailureReason.InternetUnreachable);

        private static IStoreEventNotification m_MissingStoreProduct =
            new PurchaseFailedDialog(ePurchaseFailureReason.MissingStoreProduct);

        private static IStoreEventNotification m_PaymentDeclined =
            new PurchaseFailedDialog(ePurchaseFailureReason.PaymentDeclined);

        private static IStoreEventNotification m_ProductUnavailable =
            new PurchaseFailedDialog(ePurchaseFailureReason.ProductUnavailable);

        private static IStoreEventNotification m_PurchaseFailed =
            new PurchaseFailedDialog(ePurchaseFailureReason.Unknown);

        private static IStoreEventNotification m_PurchaseRestoreFailed =
            new PurchaseRestoreFailedDialog();

        private static IStoreEventNotification m_PurchaseRestoreNothing =
            new PurchaseRestoreNothingDialog();

        private static IStoreEventNotification m_PurchaseRestoreSucceeded =
            new PurchaseRestoreSucceededDialog();

        private static IStoreEventNotification m_PurchaseSucceeded =
            new PurchaseSucceededDialog();

        private static IStoreEventNotification m_PurchaseSucceededWithCrossPromo =
            new PurchaseSucceededWithCrossPromoDialog();

        private static IStoreEventNotification m_PurchaseTimeoutElapsed =
            new PurchaseTimeoutElapsedDialog();

        private static IStoreEventNotification m_PurchasingRestricted =
            new PurchaseFailedDialog(ePurchaseFailureReason.PurchasingRestricted);

        private static IStoreEventNotification m_PurchasingUnavailable =
            new PurchaseFailedDialog(ePurchaseFailureReason.PurchasingUnavailable);

        private static IStoreEventNotification m_SignatureInvalid =
            new PurchaseFailedDialog(ePurchaseFailureReason.SignatureInvalid);

        private static IStoreEventNotification m_StoreBusyStatusIndicator =
            new StoreBusyStatusIndicator();

        private static IStoreEventNotification m_UserCancelled =
            new PurchaseFailedDialog(ePurchaseFailureReason.UserCancelled);

        /// <summary>
        /// Starts false; see CanShowNotifications.
        /// </summary>
        private static bool m_CanShowNotifications = false;

        #endregion
    }
}
