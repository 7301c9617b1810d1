using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TelraTia.UnityIAP.Currency
{
    /// <summary>
    /// How prices are written in a store country, from the .NET culture of the country's main
    /// language: one whose own default country this is, the most widely spoken of those (else the
    /// country's first culture; the invariant culture for an unknown country).
    /// </summary>
    public static class CurrencyInfo
    {
        private static readonly Dictionary<string, NumberFormatInfo> m_Formats = new Dictionary<string, NumberFormatInfo>();

        public static string CurrencyGroupSeparator(string storeCountry)
        {
            return GetFormat(storeCountry).CurrencyGroupSeparator;
        }

        public static string CurrencyDecimalSeparator(string storeCountry)
        {
            return GetFormat(storeCountry).CurrencyDecimalSeparator;
        }

        private static NumberFormatInfo GetFormat(string storeCountry)
        {
            string country = (storeCountry ?? string.Empty).ToUpperInvariant();
            NumberFormatInfo format;
            if (!m_Formats.TryGetValue(country, out format))
            {
                CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
                List<CultureInfo> inCountry = cultures.Where(c => CountryOf(c) == country).ToList();
                CultureInfo main = inCountry
                    .Where(c => CountryOf(CultureInfo.CreateSpecificCulture(c.TwoLetterISOLanguageName)) == country)
                    .OrderByDescending(c => cultures.Count(other => other.TwoLetterISOLanguageName == c.TwoLetterISOLanguageName))
                    .FirstOrDefault();
                format = (main ?? inCountry.FirstOrDefault() ?? CultureInfo.InvariantCulture).NumberFormat;
                m_Formats[country] = format;
            }
            return format;
        }

        private static string CountryOf(CultureInfo culture)
        {
            return culture.Name.Contains("-") ? new RegionInfo(culture.Name).TwoLetterISORegionName : string.Empty;
        }
    }
}
