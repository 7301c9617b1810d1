// Stand-in for the Flurry analytics SDK, which no registry serves. Each event it receives prints
// one line (line breaks in values, such as an exception's stack, written as \n); a timed event
// prints its duration when it ends.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace FlurrySDK
{
    /// <summary>The SDK's entry points: start a session, log events, time events.</summary>
    public static class Flurry
    {
        private static readonly Dictionary<string, float> s_TimedEvents = new Dictionary<string, float>();

        public static void Init(string apiKey)
        {
            Engine.Print("[flurry] init " + apiKey);
        }

        public static void LogEvent(string eventName, IDictionary<string, string> parameters = null, bool timed = false)
        {
            if (timed)
            {
                s_TimedEvents[eventName] = Time.realtimeSinceStartup;
            }
            Engine.Print("[flurry] " + (timed ? "start " : "event ") + eventName + Describe(parameters));
        }

        public static void EndTimedEvent(string eventName, IDictionary<string, string> parameters = null)
        {
            string duration = string.Empty;
            if (s_TimedEvents.TryGetValue(eventName, out float start))
            {
                s_TimedEvents.Remove(eventName);
                duration = string.Format(CultureInfo.InvariantCulture, " after {0:0.##} s", Time.realtimeSinceStartup - start);
            }
            Engine.Print("[flurry] end " + eventName + duration + Describe(parameters));
        }

        private static string Describe(IDictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return string.Empty;
            }
            return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value?.Replace("\r", string.Empty).Replace("\n", "\\n"))) + "}";
        }
    }
}
