using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.Telemetry;

/// <summary>
/// The game's analytics front end. Events go to each service that the "Telemetry" configuration
/// turns on: Flurry gets every event; Swrve, whose events are counted, gets only the whitelisted
/// ones while the whitelist is in use.
/// </summary>
public static class AlraRa
{
    private static AlraRaConfiguration m_Configuration;

    private static AlraRaConfiguration Configuration
    {
        get
        {
            if (m_Configuration == null)
            {
                m_Configuration = DynamicConfiguration.Create<AlraRaConfiguration>();
                m_Configuration.Load();
            }
            return m_Configuration;
        }
    }

    public static void LogEvent(string eventName)
    {
        LogEvent(eventName, null);
    }

    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        if (Configuration.IsFlurryEnabled)
        {
            FlurryTracking.Instance.LogEvent(eventName, parameters);
        }
        if (Configuration.IsSwrveEnabled && (!Configuration.IsWhitelistEnabled || Configuration.EventsWhitelist.Contains(eventName)))
        {
            SwrveComponent.Instance.SDK.NamedEvent(eventName, parameters);
        }
    }

    /// <summary>
    /// A diagnostic event: its type is the event name.
    /// </summary>
    public static void LogDebug(string logType, Dictionary<string, string> parameters)
    {
        LogEvent(logType, parameters);
    }
}
