using System;
using System.Collections.Generic;
using System.Linq;
using TelraTia.UnityIAP.Configurations;
using TelraTia.UnityIAP.Debugging;
using TelraTia.UnityIAP.Localization;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.Services;
using TelraTia.UnityIAP.UI;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP
{
    /// <summary>
    /// The game's in-app store over the platform billing, made at launch. It lists the products of
    /// the IAP configuration, buys and restores them one transaction at a time, remembers bought
    /// non-consumables in the secure save file and raises an event at each step: transaction
    /// started, transaction ended, then the result. Its events reach the store event notifications
    /// (dialogs and busy indicator), which it lets show from launch.
    /// </summary>
    public class Store : SingletonComponent<Store>
    {
        private readonly List<StoreProduct> m_Products = new List<StoreProduct>();
        private bool m_IsInTransaction;
        private int m_ProductsPurchasedBeforeTransaction;

        public event Action<StoreProduct> PurchaseSucceeded;
        public event Action<StoreProduct, ePurchaseFailureReason> PurchaseFailed;

        /// <summary>
        /// Never raised here: the billing does not defer a payment.
        /// </summary>
        public event Action<StoreProduct> PurchasePending;

        /// <summary>
        /// Never raised here: the billing always answers.
        /// </summary>
        public event Action<StoreProduct> PurchaseTimeoutElapsed;

        /// <summary>
        /// Raised before a purchase (with its product) or a restore (with null) is asked of the billing.
        /// </summary>
        public event Action<StoreProduct> PurchaseTransactionStarted;

        /// <summary>
        /// Raised when the billing has answered, before the result's event.
        /// </summary>
        public event Action<StoreProduct> PurchaseTransactionEnded;

        /// <summary>
        /// Raised when a restore cannot start because a transaction is under way.
        /// </summary>
        public event Action PurchaseRestoreFailed;

        /// <summary>
        /// Raised when a restore has ended, whether or not it restored anything.
        /// </summary>
        public event Action PurchaseRestoreSucceeded;

        public IList<StoreProduct> Products
        {
            get { return m_Products; }
        }

        /// <summary>
        /// StoreUtility.ProductsPurchased() when the last transaction started.
        /// </summary>
        public int ProductsPurchasedBeforeTransaction
        {
            get { return m_ProductsPurchasedBeforeTransaction; }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnApplicationLaunch()
        {
            PrewarmInstance();
            StoreEventNotifications.CanShowNotifications = true;
        }

        protected override void Initialize()
        {
            StoreServiceConfiguration service = IAPConfiguration.Instance.GetStoreServiceConfiguration<StoreServiceConfiguration>();
            service.Load();
            m_Products.AddRange(service.Products);
            foreach (StoreProduct product in m_Products)
            {
                // Only the billing or the signed file owns a pack: a plain preference of its key,
                // which the game never writes, is dropped before the key would move it there.
                PlayerPrefs.DeleteKey(product.SaveKey);
                SaveManager.Instance.AddEncryptedKey(product.SaveKey);
            }

            Product[] listed = BillingService.ListProducts(m_Products.Select(p =>
                (p.ID, p.Type == StoreProduct.eType.NonConsumable ? ProductType.NonConsumable : ProductType.Consumable, p.Configuration.Price)));
            var locale = new StoreLocale(BillingService.StoreCountry, listed.Length > 0 ? listed[0].isoCurrencyCode : string.Empty);
            foreach (Product product in listed)
            {
                GetProduct(product.id).SetListing(product.localizedPriceString, locale);
            }
            StoreLocalization.Locale = locale;
            StoreEventNotifications.RegisterDelegates(this);
        }

        /// <summary>
        /// The product with this id, or null.
        /// </summary>
        public StoreProduct GetProduct(string productId)
        {
            return m_Products.FirstOrDefault(p => p.ID == productId);
        }

        /// <summary>
        /// Asks the billing to buy the product. Fails at once for a product the configuration does
        /// not list or while another transaction is under way.
        /// </summary>
        public void Purchase(string productId)
        {
            StoreProduct product = GetProduct(productId);
            if (product == null)
            {
                OnPurchaseFailed(null, ePurchaseFailureReason.MissingStoreProduct);
            }
            else if (m_IsInTransaction)
            {
                OnPurchaseFailed(product, ePurchaseFailureReason.ExistingPurchasePending);
            }
            else
            {
                StartTransaction(product);
                BillingService.Purchase(productId, OnBillingPaid, OnBillingFailed);
            }
        }

        /// <summary>
        /// Asks the billing for the non-consumables the player has paid for, and remembers them.
        /// </summary>
        public void RestorePurchases()
        {
            if (m_IsInTransaction)
            {
                Log.Warning("Store: restore refused, a transaction is under way");
                if (PurchaseRestoreFailed != null)
                {
                    PurchaseRestoreFailed();
                }
            }
            else
            {
                StartTransaction(null);
                BillingService.RestoreTransactions(OnBillingRestored);
            }
        }

        private void StartTransaction(StoreProduct product)
        {
            m_IsInTransaction = true;
            m_ProductsPurchasedBeforeTransaction = StoreUtility.ProductsPurchased();
            if (PurchaseTransactionStarted != null)
            {
                PurchaseTransactionStarted(product);
            }
        }

        private void EndTransaction(StoreProduct product)
        {
            m_IsInTransaction = false;
            if (PurchaseTransactionEnded != null)
            {
                PurchaseTransactionEnded(product);
            }
        }

        private void OnBillingPaid(Product listed)
        {
            StoreProduct product = GetProduct(listed.id);
            product.MarkPurchased();
            EndTransaction(product);
            Log.Info("Store: " + product.ID + " purchased for " + product.Price + " " + product.Locale.CurrencyCode);
            if (PurchaseSucceeded != null)
            {
                PurchaseSucceeded(product);
            }
        }

        private void OnBillingFailed(Product listed, PurchaseFailureReason reason)
        {
            StoreProduct product = GetProduct(listed.id);
            EndTransaction(product);
            OnPurchaseFailed(product, (ePurchaseFailureReason)Enum.Parse(typeof(ePurchaseFailureReason), reason.ToString()));
        }

        private void OnPurchaseFailed(StoreProduct product, ePurchaseFailureReason reason)
        {
            Log.Warning("Store: purchase of " + (product == null ? "a missing product" : product.ID) + " failed: " + reason);
            if (PurchaseFailed != null)
            {
                PurchaseFailed(product, reason);
            }
        }

        private void OnBillingRestored(string[] productIds)
        {
            foreach (string productId in productIds)
            {
                StoreProduct product = GetProduct(productId);
                if (product != null)
                {
                    product.MarkPurchased();
                }
            }
            EndTransaction(null);
            Log.Info("Store: restore ended, " + StoreUtility.ProductsPurchased() + " products owned");
            if (PurchaseRestoreSucceeded != null)
            {
                PurchaseRestoreSucceeded();
            }
        }
    }
}
