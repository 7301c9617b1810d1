 using UnityEngine;
using TelraTia.Telemetry;

namespace TelraTia.Swrve
{
    //<summary>
    // Helper class for retrieving locale information from the DataServer and Telemetry wrapper.
    //</summary>
    public static partial class UserLocale
    {
        //<summary>
        // Gets the CountryCode for the user.
        //</summary>
        public static string CountryCode
        {
            get
            {
                return GetCountryCode();
            }
        }

        //<summary>
        // Gets the user's country.
        //</summary>
        //<returns>The country code</returns>
        private static string GetCountryCode()
        {
            // Starts empty so that, when no DataServer instance exists, the server value counts as
            // invalid and the store and device fallbacks are tried.
            string countryCode = string.Empty;
           
            if (!DataServerClient.IsInstanceNull)
            {
                countryCode = DataServerClient.Instance.ClientCountryCode;
            }

            // Order of trust: server, then store, then device. The device value is returned even
            // if it is not valid, so callers may get an invalid code.
            if (!IsValidCountryCode(countryCode))
            {
                countryCode = TelemetryLocationInfo.StoreLocation;

                if(!IsValidCountryCode(countryCode))
                {
                    countryCode = TelemetryLocationInfo.DeviceLocation;
                }
            }
            return countryCode;
        }
    }
}
