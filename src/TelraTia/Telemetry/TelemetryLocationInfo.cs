/*
 * Reports two location values for telemetry: the device country code from the native locale
 * library, and a store location taken from store currency codes. Initialize subscribes to store
 * purchase and locale-change events and records the current locale at once, so it has an effect
 * only after the Store instance exists. A locale change overwrites a persisted pre-purchase value
 * each time. The first successful purchase records a post-purchase value that later purchases
 * leave alone. StoreLocation prefers the post-purchase value, then the pre-purchase value, then
 * the live locale, and every stored update raises InfoChanged.
 */
using System;
using UnityEngine;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.Localization;
using NativeLocaleSDK;

namespace TelraTia.Telemetry
{
    public static class TelemetryLocationInfo
    {
        #region Properties

        /// <summary>
        /// Queried from the native locale library on every read; nothing is cached.
        /// </summary>
        public static string DeviceLocation
        {
            get
            {
                return GetNativeCountryCode();
            }
        }

        /// <summary>
        /// Resolved on every read, so it follows the persisted values as soon as they are written.
        /// </summary>
        public static string StoreLocation
        {
            get
            {
                return GetStoreLocation();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Forwards to the private backing event, which fires after every pre-purchase update and
        /// after the one post-purchase save.
        /// </summary>
        public static event Action InfoChanged
        {
            add
            {
                m_InfoChanged += value;
            }

            remove
            {
                m_InfoChanged -= value;
            }
        }

        private static event Action m_InfoChanged;

        #endregion

        #region Methods

        /// <summary>
        /// With no Store instance nothing is subscribed, and StoreLocation still falls back to
        /// persisted values or the live locale.
        /// </summary>
        public static void Initialize()
        {
            // Don't attempt to initialize if Instance is null.
            if (!Store.IsInstanceNull)
            {
                Store.Instance.PurchaseSucceeded += OnStorePurchaseSucceeded;
                StoreLocalization.LocaleChanged += OnStoreLocaleChanged;
                // Invoking the handler directly seeds the pre-purchase value from the current
                // locale without waiting for a change event.
                OnStoreLocaleChanged(StoreLocalization.Locale);
            }
        }

        private static string GetNativeCountryCode()
        {
            return NativeLocale.GetCountryCode();
        }

        private static string GetPostPurchaseStoreLocation(string defaultLocation = null)
        {
            return Load(Keys.STORE_LOCATION_POST_PURCHASE, defaultLocation);
        }

        private static string GetPrePurchaseStoreLocation(string defaultLocation = null)
        {
            return Load(Keys.STORE_LOCATION_PRE_PURCHASE, defaultLocation);
        }

        /// <summary>
        /// For example, with post-purchase "GBP" stored and the live locale now reporting "USD",
        /// this still returns "GBP"; with neither key stored it returns the live currency code.
        /// </summary>
        private static string GetStoreLocation()
        {
            // Return the PostPurchase store location if one is stored.
            string postPurchaseStoreLocation = GetPostPurchaseStoreLocation();
            if (!string.IsNullOrEmpty(postPurchaseStoreLocation))
            {
                return postPurchaseStoreLocation;
            }

            // Return the PrePurchase store location if one is stored.
            string prePurchaseStoreLocation = GetPrePurchaseStoreLocation();
            if (!string.IsNullOrEmpty(prePurchaseStoreLocation))
            {
                return prePurchaseStoreLocation;
            }

            // Return the current store locale currency code.
            return StoreLocalization.Locale.CurrencyCode;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A null locale or an empty currency code leaves the stored value untouched; any other
        /// code replaces it every time.
        /// </summary>
        private static void OnStoreLocaleChanged(StoreLocale locale)
        {
            // Use the StoreLocale currency code as a proxy.
            if (locale != null)
            {
                string storeLocation = locale.CurrencyCode;
                if (!string.IsNullOrEmpty(storeLocation))
                {
                    SetPrePurchaseStoreLocation(storeLocation);
                }
            }
        }

        /// <summary>
        /// A null product, a null locale or an empty code each skip silently;
        /// SetPostPurchaseStoreLocation decides whether the value is kept.
        /// </summary>
        private static void OnStorePurchaseSucceeded(StoreProduct product)
        {
            if (product != null)
            {
                if (product.Locale != null)
                {
                    string storeLocation = product.Locale.CurrencyCode;
                    if (!string.IsNullOrEmpty(storeLocation))
                    {
                        SetPostPurchaseStoreLocation(storeLocation);
                    }
                }
            }
        }

        #endregion

        #region Save Methods

        /// <summary>
        /// The null check stops the invocation from throwing when nobody has subscribed.
        /// </summary>
        private static void OnInfoChanged()
        {
            if (m_InfoChanged != null)
            {
                m_InfoChanged();
            }
        }

        /// <summary>
        /// Passes defaultValue through to SaveManager for keys that hold nothing.
        /// </summary>
        private static string Load(string key, string defaultValue = null)
        {
            return SaveManager.Instance.Load(key, defaultValue);
        }

        /// <summary>
        /// An empty key or value writes nothing; otherwise the value is set and the parameterless
        /// Save() follows on every write.
        /// </summary>
        private static void Save(string key, string value)
        {
            if (!string.IsNullOrEmpty(key)
                && !string.IsNullOrEmpty(value))
            {
                SaveManager.Instance.Save(key, value);
                SaveManager.Instance.Save();
            }
        }

        /// <summary>
        /// For example, a first purchase in "GBP" stores "GBP", and a later "USD" purchase changes
        /// nothing and raises no event.
        /// </summary>
        private static void SetPostPurchaseStoreLocation(string location)
        {
            string existingValue = GetPostPurchaseStoreLocation();
            // Only save the first purchase location.
            if (string.IsNullOrEmpty(existingValue))
            {
                Save(Keys.STORE_LOCATION_POST_PURCHASE, location);
                OnInfoChanged();
            }
        }

        /// <summary>
        /// Overwrites without comparing, so InfoChanged fires even when the code is unchanged.
        /// </summary>
        private static void SetPrePurchaseStoreLocation(string location)
        {
            Save(Keys.STORE_LOCATION_PRE_PURCHASE, location);
            OnInfoChanged();
        }

        #endregion

        #region Keys

        /// <summary>
        /// These strings are the persisted keys, so renaming one leaves earlier stored values
        /// unread.
        /// </summary>
        private static class Keys
        {
            public const string STORE_LOCATION_POST_PURCHASE = "TelemetryLocationInfo_StoreLocation_PostPurchase";
            public const string STORE_LOCATION_PRE_PURCHASE = "TelemetryLocationInfo_StoreLocation_PrePurchase";
        }

        #endregion

        #region Locations

        private static class Locations
        {
            public const string EDITOR = "Editor";
            public const string UNKNOWN = "Unknown";
        }

        #endregion
    }
}
