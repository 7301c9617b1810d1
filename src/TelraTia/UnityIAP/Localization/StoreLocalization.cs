using System;

namespace TelraTia.UnityIAP.Localization
{
    /// <summary>
    /// The store's current locale, known once the billing has listed the products; empty before.
    /// </summary>
    public static class StoreLocalization
    {
        private static StoreLocale m_Locale = new StoreLocale(string.Empty, string.Empty);

        /// <summary>
        /// Raised when the store's locale is set.
        /// </summary>
        public static event Action<StoreLocale> LocaleChanged;

        public static StoreLocale Locale
        {
            get { return m_Locale; }

            internal set
            {
                m_Locale = value;
                if (LocaleChanged != null)
                {
                    LocaleChanged(value);
                }
            }
        }
    }
}
