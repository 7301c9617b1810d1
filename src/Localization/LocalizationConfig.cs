using System.Collections;
using System.Collections.Generic;

namespace Localization
{
    /// <summary>
    /// Remote localization settings.
    /// </summary>
    public static class LocalizationConfig
    {
        /// <summary>
        /// Strings that replace localized ones, by "&lt;LANG&gt;_&lt;KEY&gt;" for one language or
        /// "&lt;KEY&gt;" for all.
        /// </summary>
        public class Entry
        {
            public static Entry Empty
            {
                get { return new Entry(); }
            }

            public IDictionary<string, string> LocalizationOverwrites { get; private set; }

            private Entry()
            {
                LocalizationOverwrites = new Dictionary<string, string>();
            }

            /// <summary>
            /// Each string value of the table is an override under its key.
            /// </summary>
            public static Entry FromHashtable(Hashtable table)
            {
                var entry = new Entry();
                foreach (DictionaryEntry pair in table)
                {
                    if (pair.Value is string)
                    {
                        entry.LocalizationOverwrites[(string)pair.Key] = (string)pair.Value;
                    }
                }
                return entry;
            }
        }
    }
}
