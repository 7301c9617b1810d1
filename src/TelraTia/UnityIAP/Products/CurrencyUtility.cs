using System;
using System.Globalization;
using TelraTia.UnityIAP.Currency;
using TelraTia.UnityIAP.DateAndTime;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// Utility class for handling currency related operations.
    /// </summary>
    public static class CurrencyUtility
    {
        /// <summary>
        /// Converts a price string (which includes currency symbols and thousands/decimal separators)
        /// into a decimal number for internal calculations or standardized formatting.
        /// </summary>
        /// <param name="input">The price string to be converted.</param>
        /// <returns>Decimal representation of the price.</returns>
        public static decimal ParseCurrencyWithSymbol(string input, string storeCountry)
        {
            // Fallback price returned when the input is null; a failed parse below overwrites this
            // with zero instead.
            decimal result = 0.01m;
        
            if (input == null)
            {
                Debug.LogError("Invalid number format: " + input);
                return result;
            }

            // Remove group separators & use common decimal separator
            string cleaned = input.Replace(TelraTia.UnityIAP.Currency.CurrencyInfo.CurrencyGroupSeparator(storeCountry), string.Empty);
            // Group separators are stripped first, so a country whose decimal and group separators
            // match would lose its decimal point here.
            cleaned = cleaned.Replace(TelraTia.UnityIAP.Currency.CurrencyInfo.CurrencyDecimalSeparator(storeCountry), ".");

            // Filter only numbers and decimal separator
            string numeric = string.Empty;
            for (int i = 0; i < cleaned.Length; i++)
            {
                // Currency symbols, letters and spaces are dropped, so "1.234,50 €" with comma
                // decimals becomes "1234.50". Minus signs are dropped too.
                if (Char.IsDigit(cleaned[i]) || cleaned[i] == '.')
                {
                    numeric += cleaned[i];
                }
            }

            // Trim leading/trailing whitespaces
            numeric = numeric.Trim();

            // Try parsing the extracted price
            if (!decimal.TryParse(numeric, NumberStyles.Number, CultureInfo.InvariantCulture, out result)) {
                // TryParse sets result to zero on failure, so the caller gets 0, not 0.01.
                Debug.LogError("Invalid number format: " + input + " Attempted to parse: " + numeric);
            }

            return result;
        }
    }
}
