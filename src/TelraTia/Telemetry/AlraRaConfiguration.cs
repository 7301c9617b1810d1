using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Configurations;

namespace TelraTia.Telemetry
{
    //<summary>
    // Configuration wrapper around the BudgeTelemetryConfiguration.
    // This Configuration is responsible for the behavior of the Telemetry Wrapper and its functionality.
    //</summary>
    public class AlraRaConfiguration : SwrveDynamicConfiguration
    {
        //<summary>
        // Defaults for configuration.
        //</summary>
        public static class Defaults
        {
            public const bool ENABLE_CONSOLE = false;
            public const bool ENABLE_EVENT_COLLECTION = false;
            public const bool ENABLE_FLURRY = true;
            public const bool ENABLE_MIXPANEL = false;
            public const bool ENABLE_SERVICE_DEBUGGING = false;
            public const bool ENABLE_SERVICE_LOGGING = false;
            public const bool ENABLE_SWRVE = false;
            public const bool ENABLE_WHITELIST = true;

            public const string APP_NAME_LOCALIZATION_KEY = "APP_TITLE";
            public const string EMAIL_RECIPIENT = "";
            /// <summary>
            /// Shared static instance, so anything that changes this list changes the default for
            /// every configuration.
            /// </summary>
            public static readonly ArrayList EVENTS_WHITELIST = new ArrayList();
        }

        //<summary>
        // Keys for json settings.
        //</summary>
        public static class Keys
        {
            public const string APP_NAME_LOCALIZATION_KEY = "AppTitleLocalizationKey";
            public const string EMAIL_RECIPIENT = "EmailRecipient";
            public const string ENABLE_CONSOLE = "ShowConsoleWindow";
            public const string ENABLE_EVENT_COLLECTION = "EnableEventNameCollection";
            public const string ENABLE_FLURRY = "EnableFlurryService";
            public const string ENABLE_MIXPANEL = "EnableMixpanelService";
            public const string ENABLE_SERVICE_DEBUGGING = "EnableServiceDebug";
            public const string ENABLE_SERVICE_LOGGING = "EnableServiceLogging";
            public const string ENABLE_SWRVE = "EnableSwrveService";
            public const string ENABLE_WHITELIST = "UseTelemetryWhitelist";
            public const string EVENTS_WHITELIST = "WhitelistedEvents";
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> console is enabled.
        //</summary>
        public bool IsConsoleEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this
        // <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is event names collection enabled.
        //</summary>
        public bool IsEventNameCollectionEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this
        // <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is flurry enabled.
        //</summary>
        public bool IsFlurryEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is mixpanel enabled.
        //</summary>
        public bool IsMixpanelEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is service debugging enabled.
        //</summary>
        public bool IsServiceDebuggingEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is service logging enabled.
        //</summary>
        public bool IsServiceLoggingEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is swrve enabled.
        //</summary>
        public bool IsSwrveEnabled
        {
            get;
            private set;
        }

        //<summary>
        // Gets a value indicating whether this <see cref="TelraTia.Telemetry.AlraRaConfiguration"/> is event collection white list enabled.
        //</summary>
        public bool IsWhitelistEnabled
        {
            get;
            private set;
        }

        public string AppNameLocalizationKey
        {
            get;
            private set;
        }

        public string EmailRecipient
        {
            get;
            private set;
        }

        public HashSet<string> EventsWhitelist
        {
            get
            {
                return m_EventsWhitelist;
            }
        }

        protected override string Key
        {
            get
            {
                // Name of the settings section this configuration reads its values from.
                return "Telemetry";
            }
        }

        /// <summary>
        /// The same set is returned by EventsWhitelist and is refilled in place on each update, so
        /// readers see the new names.
        /// </summary>
        private readonly HashSet<string> m_EventsWhitelist = new HashSet<string>();

        protected override void OnSwrveUpdatedJsonFile(JsonUtilities.JSONFile jsonFile)
        {
            // A null file keeps the previous values, or the property defaults (false and null) if
            // nothing has loaded yet.
            if (jsonFile != null)
            {
                IsConsoleEnabled = jsonFile.GetBoolValue(Keys.ENABLE_CONSOLE, Defaults.ENABLE_CONSOLE);
                IsEventNameCollectionEnabled = jsonFile.GetBoolValue(Keys.ENABLE_EVENT_COLLECTION, Defaults.ENABLE_EVENT_COLLECTION);
                // Flurry and the whitelist default to on when their keys are missing; every other
                // flag defaults to off.
                IsFlurryEnabled = jsonFile.GetBoolValue(Keys.ENABLE_FLURRY, Defaults.ENABLE_FLURRY);
                IsMixpanelEnabled = jsonFile.GetBoolValue(Keys.ENABLE_MIXPANEL, Defaults.ENABLE_MIXPANEL);
                IsServiceDebuggingEnabled = jsonFile.GetBoolValue(Keys.ENABLE_SERVICE_DEBUGGING, Defaults.ENABLE_SERVICE_DEBUGGING);
                IsServiceLoggingEnabled = jsonFile.GetBoolValue(Keys.ENABLE_SERVICE_LOGGING, Defaults.ENABLE_SERVICE_LOGGING);
                IsSwrveEnabled = jsonFile.GetBoolValue(Keys.ENABLE_SWRVE, Defaults.ENABLE_SWRVE);
                IsWhitelistEnabled = jsonFile.GetBoolValue(Keys.ENABLE_WHITELIST, Defaults.ENABLE_WHITELIST);

                AppNameLocalizationKey = jsonFile.GetStringValue(Keys.APP_NAME_LOCALIZATION_KEY, Defaults.APP_NAME_LOCALIZATION_KEY);
                EmailRecipient = jsonFile.GetStringValue(Keys.EMAIL_RECIPIENT, Defaults.EMAIL_RECIPIENT);

                // A value that is not a JSON array becomes null through "as", which leaves the
                // whitelist empty rather than throwing.
                ArrayList whitelistedEvents = jsonFile.GetObjectValue(Keys.EVENTS_WHITELIST, Defaults.EVENTS_WHITELIST) as ArrayList;
                SetEventWhitelist(whitelistedEvents);
                // Always forced off after a load, so whatever the settings say about event name
                // collection never takes effect.
                IsEventNameCollectionEnabled = false;
            }
        }

        private void SetEventWhitelist(ArrayList eventNames)
        {
            // Cleared first so each settings update replaces the whitelist instead of adding to
            // it.
            m_EventsWhitelist.Clear();
            if (eventNames != null)
            {
                foreach (object eventName in eventNames)
                {
                    // A non-string entry throws InvalidCastException here and stops the rest of
                    // the list from loading.
                    string stringEventName = (string)eventName;
                    // Checked before trimming, so an all-space name becomes an empty string and is
                    // still added.
                    if (!string.IsNullOrEmpty(stringEventName))
                    {
                        // Remove whitespace.
                        stringEventName = stringEventName.Trim();
                        // Duplicates after trimming collapse into one entry, since this is a
                        // HashSet.
                        m_EventsWhitelist.Add(stringEventName);
                    }
                }
            }
        }
    }
}
