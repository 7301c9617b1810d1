using UnityEngine;
using System.Collections.Generic;
using TelraTia.Telemetry.Services;

namespace TelraTia.Swrve
{
    //<summary>
    // Public helper class for getting user properties out of the telemetry wrapper.
    //</summary>
    public static class UserProperties
    {
        //<summary>
        // Gets the user properties from the service by querying current information.
        //</summary>
        public static Dictionary<string, string> UserInfo
        {
            // Recomputed on every read; nothing is cached here.
            get
            {
                return GetUserProperties();
            }
        }

        //<summary>
        // Gets the user properties.
        //</summary>
        //<returns>The user properties.</returns>
        private static Dictionary<string, string> GetUserProperties()
        {
            // Returns the service's dictionary itself, not a copy, so callers see later changes
            // and changes they make reach the service.
            return SwrveTelemetryService.UserProperties;
        }
    }
}
