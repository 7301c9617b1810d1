using TelraTia.UnityIAP.Localization;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// A product of the store: its configuration, its price and locale once the billing has
    /// listed it, and whether the player owns it. A bought non-consumable is remembered in the
    /// secure save file under its SaveKey; a consumable is used up and never owned.
    /// </summary>
    public abstract class StoreProduct
    {
        private const string SAVE_KEY_PREFIX = "UnityIAP_Purchased_";

        public enum eType
        {
            Consumable,
            NonConsumable
        }

        private readonly StoreProductConfiguration m_Configuration;
        private string m_PriceString = string.Empty;
        private decimal m_Price;
        private StoreLocale m_Locale;

        protected StoreProduct(StoreProductConfiguration config)
        {
            m_Configuration = config;
        }

        public abstract eType Type { get; }

        public string ID
        {
            get { return m_Configuration.ID; }
        }

        public StoreProductConfiguration Configuration
        {
            get { return m_Configuration; }
        }

        /// <summary>
        /// The price as the store writes it, such as "2,99 €".
        /// </summary>
        public string PriceString
        {
            get { return m_PriceString; }
        }

        /// <summary>
        /// The price read from PriceString.
        /// </summary>
        public decimal Price
        {
            get { return m_Price; }
        }

        /// <summary>
        /// The locale of the store that listed the product; null before.
        /// </summary>
        public StoreLocale Locale
        {
            get { return m_Locale; }
        }

        /// <summary>
        /// The secure save key that remembers the purchase.
        /// </summary>
        public string SaveKey
        {
            get { return SAVE_KEY_PREFIX + ID; }
        }

        public bool IsPurchased
        {
            get { return Type == eType.NonConsumable && SaveManager.Instance.Load(SaveKey, false); }
        }

        /// <summary>
        /// Takes the price and locale that the store listed.
        /// </summary>
        internal void SetListing(string priceString, StoreLocale locale)
        {
            m_PriceString = priceString;
            m_Locale = locale;
            m_Price = CurrencyUtility.ParseCurrencyWithSymbol(priceString, locale.CountryCode);
        }

        /// <summary>
        /// Remembers a bought non-consumable at once.
        /// </summary>
        internal void MarkPurchased()
        {
            if (Type == eType.NonConsumable)
            {
                SaveManager.Instance.Save(SaveKey, true);
                SaveManager.Instance.Save();
            }
        }
    }
}
