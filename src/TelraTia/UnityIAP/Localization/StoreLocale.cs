namespace TelraTia.UnityIAP.Localization
{
    /// <summary>
    /// Where the player's store account is: its country and the currency its prices are in.
    /// </summary>
    public class StoreLocale
    {
        private readonly string m_CountryCode;
        private readonly string m_CurrencyCode;

        public StoreLocale(string countryCode, string currencyCode)
        {
            m_CountryCode = countryCode;
            m_CurrencyCode = currencyCode;
        }

        /// <summary>
        /// ISO 3166 country code, such as "FR".
        /// </summary>
        public string CountryCode
        {
            get { return m_CountryCode; }
        }

        /// <summary>
        /// ISO 4217 currency code, such as "EUR".
        /// </summary>
        public string CurrencyCode
        {
            get { return m_CurrencyCode; }
        }
    }
}
