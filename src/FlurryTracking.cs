/*
 * Wraps the Flurry analytics SDK behind a single instance, created lazily on first use: Initialize
 * starts the session with an API key, and the logging methods pass event names and optional string
 * parameters straight to Flurry.
 */
using System.Collections.Generic;
using FlurrySDK;

/// <summary>
/// The game's side of the Flurry analytics SDK: starts the session and hands events over.
/// </summary>
public class FlurryTracking
{
    private static FlurryTracking m_Instance;

    public static FlurryTracking Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new FlurryTracking();
            }
            return m_Instance;
        }
    }

    public void Initialize(string apiKey)
    {
        Flurry.Init(apiKey);
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        Flurry.LogEvent(eventName, parameters);
    }

    public void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        // Passing true makes Flurry time this event until EndTimedEvent is called with the same
        // name.
        Flurry.LogEvent(eventName, parameters, true);
    }

    public void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        Flurry.EndTimedEvent(eventName, parameters);
    }
}
