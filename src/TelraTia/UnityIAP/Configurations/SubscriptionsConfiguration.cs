/*
 * Turns product identifiers into subscription and free-trial durations, using a configurable
 * regular expression whose named groups carry counts of years, months, days, hours, minutes and
 * seconds. Both public parsers share one private routine. The trial parser reads only groups whose
 * names start with the trial prefix, so a single pattern can hold both the subscription length and
 * the trial length. Months and years become fixed 30- and 365-day spans rather than calendar
 * lengths.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Text;

namespace TelraTia.UnityIAP.Configurations
{
    [Serializable]
    public class SubscriptionsConfiguration
    {
        #region Constants

        /// <summary>
        /// Prepended to each unit name, so the trial parser reads groups such as trialdays.
        /// </summary>
        private const string TRIAL_GROUP_NAME_PREFIX = "trial";

        private static class DurationGroupNames
        {
            public const string DAYS = "days";
            public const string HOURS = "hours";
            public const string MINUTES = "minutes";
            public const string MONTHS = "months";
            public const string SECONDS = "seconds";
            public const string YEARS = "years";
        }

        #endregion // Constants

        #region Serialized Variables

        /// <summary>
        /// Only named groups built from the unit names, with or without the trial prefix, count;
        /// with this default "1month.trial7" yields months 1 and trialdays 7, and the unescaped dot
        /// matches any character.
        /// </summary>
        [Tooltip("The regex pattern used to parse subscription (and/or trial) durations."), SerializeField]
        private string m_StoreSpecificIDPattern = @"(?<months>\d+)month(s)?(.trial(?<trialdays>\d+))?";

        #endregion // Serialized Variables

        #region Methods

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            var t = GetType();
            builder.AppendFormat("{0} ", t.Name);
            builder.Append("(");
            builder.AppendFormat("StoreSpecificIDPattern=\"{0}\"", m_StoreSpecificIDPattern);
            builder.Append(")");
            
            return builder.ToString();
        }

        public TimeSpan ParseDuration(string productID)
        {
            // An empty prefix reads the plain unit groups, so with the default pattern
            // "1month.trial7" gives 30 days.
            return ParseDurations(productID, m_StoreSpecificIDPattern, string.Empty);
        }

        public TimeSpan ParseTrialDuration(string productID)
        {
            // With the default pattern "1month.trial7" gives 7 days, while an id without the trial
            // suffix gives zero.
            return ParseDurations(productID, m_StoreSpecificIDPattern, TRIAL_GROUP_NAME_PREFIX);
        }

        private static TimeSpan ParseDurations(string productID, string pattern, string groupNamePrefix = "")
        {
            var duration = default(TimeSpan);

            // A null or empty id, or one the pattern does not match, returns a zero TimeSpan.
            if (!string.IsNullOrEmpty(productID))
            {
                // The pattern is compiled on every call, and an invalid pattern throws here;
                // matching is unanchored, so the first match anywhere in the id is used.
                var regex = new Regex(pattern);
                var match = regex.Match(productID);
                if (match.Success)
                {
                    var groups = match.Groups;

                    // Asking for a group name the pattern does not define returns a failed group
                    // rather than throwing, so absent units count as zero.
                    var yearsGroup = groups[groupNamePrefix + DurationGroupNames.YEARS];
                    // int.Parse throws when a captured number is too large for an int.
                    var years = yearsGroup.Success ? int.Parse(yearsGroup.Value) : 0;

                    var monthsGroup = groups[groupNamePrefix + DurationGroupNames.MONTHS];
                    var months = monthsGroup.Success ? int.Parse(monthsGroup.Value) : 0;

                    var daysGroup = groups[groupNamePrefix + DurationGroupNames.DAYS];
                    var days = daysGroup.Success ? int.Parse(daysGroup.Value) : 0;

                    var hoursGroup = groups[groupNamePrefix + DurationGroupNames.HOURS];
                    var hours = hoursGroup.Success ? int.Parse(hoursGroup.Value) : 0;

                    var minutesGroup = groups[groupNamePrefix + DurationGroupNames.MINUTES];
                    var minutes = minutesGroup.Success ? int.Parse(minutesGroup.Value) : 0;

                    var secondsGroup = groups[groupNamePrefix + DurationGroupNames.SECONDS];
                    var seconds = secondsGroup.Success ? int.Parse(secondsGroup.Value) : 0;

                    // Years and months fold into days: 1 year, 2 months and 3 days give 365 + 60 +
                    // 3 = 428 days; oversized hours, minutes or seconds roll over into larger
                    // units.
                    duration = new TimeSpan(365 * years + 30 * months + days, hours, minutes, seconds);
                }
            }

            return duration;
        }

        #endregion // Methods
    }
}
