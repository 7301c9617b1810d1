using System.Collections.Generic;

namespace TelraTia.AgeGates.Telemetry
{
    /// <summary>
    /// The age gate's analytics events.
    /// </summary>
    public static class TelemetryEvents
    {
        private const string RESULT_EVENT = "Age_Gate_Result";

        /// <summary>
        /// How a gate ended: the view it showed in, the view it was opened from, its challenge, its
        /// result and the wrong answers given.
        /// </summary>
        public static void LogResult(string context, string location, AgeGate.eChallengeType challengeType, AgeGate.eResult result, int attemptsCount)
        {
            AlraRa.LogEvent(RESULT_EVENT, new Dictionary<string, string>
            {
                { "Context", context },
                { "Location", location },
                { "ChallengeType", challengeType.ToString() },
                { "Result", result.ToString() },
                { "Attempts", attemptsCount.ToString() },
            });
        }
    }
}
