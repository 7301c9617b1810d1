/*
 * Turns the "Credits" object of an updated JSON file into one newline-separated text block exposed
 * as Content. Each property of that object whose value is an array becomes a section. Each item of
 * that array is a group object, wrapped as a TitledList whose Name and Entries are used. Each of
 * those entries is in turn a subgroup object whose name is followed by its string entries.
 * GetSections, GetListOfTitledLists and GetSectionContent walk these levels in turn, GetContent
 * joins the sections, and Content stays empty until the first file arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TelraTia.Configurations;
using TelraTia.Configurations.JSON;
using TelraTia.JsonUtilities;
using UnityEngine;
using Debug = Debudge;

namespace TelraTia.Settings.Credits
{
    [CreateAssetMenu(fileName = "CreditsConfiguration", menuName = "ScriptableObjects/Settings/CreditsConfiguration", order = 0)]
    public class CreditsConfiguration : SwrveDynamicConfiguration
    {
        private const string DATA_SERVER_CLIENT_KEY = "Credits";
        private const string ROOT_KEY = "Credits";

        /// <summary>
        /// Rendered credits text, replaced whole on each update.
        /// </summary>
        private string m_Content = string.Empty;

        // Accessors

        public string Content
        {
            get
            {
                return m_Content;
            }
        }

        /// <summary>
        /// Key under which the base configuration class looks up this data.
        /// </summary>
        protected override string Key
        {
            get
            {
                return CreditsConfiguration.DATA_SERVER_CLIENT_KEY;
            }
        }

        // Protected Methods

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            // A null file keeps the previous content, and a file without the root key yields an
            // empty string. If a cast in the helpers throws, m_Content is left unchanged because
            // the assignment happens last.
            if (jsonFile != null)
            {
                m_Content = CreditsConfiguration.GetContent(jsonFile, ROOT_KEY);
            }
        }

        // Private Methods

        private static string GetContent(JSONFile jsonFile, string configKey)
        {
            StringBuilder builder = new StringBuilder();

            if (jsonFile != null
                && jsonFile.ContainsKey(configKey))
            {
                Hashtable configEntries = jsonFile.GetObjectValue(configKey) as Hashtable;

                if (configEntries != null)
                {
                    // Sections come out in the Hashtable's enumeration order, which .NET does not
                    // tie to the property order in the JSON.
                    IDictionary<string, TitledList> sections = GetSections(configEntries);

                    if (sections != null)
                    {
                        foreach (KeyValuePair<string, TitledList> entry in sections)
                        {
                            TitledList section = entry.Value;

                            if (section != null)
                            {
                                string sectionContent = CreditsConfiguration.GetSectionContent(section);

                                if (!string.IsNullOrEmpty(sectionContent))
                                {
                                    builder.AppendFormat("{0}\n", sectionContent);
                                    builder.Append(" \n");  // Keep space
                                }
                            }
                        }
                    }
                }
            }

            string result = builder.ToString();

            // Trim('\n') strips outer newlines but stops at the single-space separator line.
            // Separators between sections therefore survive, and after the last section the result
            // ends in "\n\n ".
            return result.Trim('\n');
        }

        /// <summary>
        /// Worked case: one group "Art" with one subgroup "Leads" listing P and Q builds
        /// "Art\n\nLeads\nP\nQ\n\n\n\n". That is trimmed to "Art\n\nLeads\nP\nQ", and one "\n" is
        /// appended. A section with no groups returns just "\n".
        /// </summary>
        private static string GetSectionContent(TitledList teamsSection)
        {
            StringBuilder builder = new StringBuilder();

            if (teamsSection != null)
            {
                // Only group and subgroup names are written; the section's own name, its JSON
                // property, does not appear.
                IList<TitledList> teamSections = GetListOfTitledLists(teamsSection);

                foreach (TitledList teamSection in teamSections)
                {
                    if (!string.IsNullOrEmpty(teamSection.Name))
                    {
                        builder.AppendFormat("{0}\n\n", teamSection.Name);
                    }

                    foreach (object entry in teamSection.Entries)
                    {
                        // Each group entry must be a JSON object and each subgroup entry a string;
                        // anything else makes these casts throw.
                        Hashtable teamMemberJson = (Hashtable)entry;
                        TitledList teamMemberSection = new TitledList(teamMemberJson);

                        if (!string.IsNullOrEmpty(teamMemberSection.Name))
                        {
                            builder.AppendFormat("{0}\n", teamMemberSection.Name);
                        }

                        foreach (object member in teamMemberSection.Entries)
                        {
                            string memberName = (string)member;

                            builder.AppendFormat("{0}\n", memberName);
                        }

                        builder.Append("\n");
                    }

                    builder.Append("\n");
                }

                builder.Append("\n");
            }

            string result = builder.ToString();

            result = result.Trim('\n');

            return string.Format("{0}\n", result);
        }

        /// <summary>
        /// Keeps only properties with a non-empty string name and an array value. The names come
        /// from a Hashtable, so Add cannot meet a duplicate.
        /// </summary>
        private static IDictionary<string, TitledList> GetSections(Hashtable creditsEntries)
        {
            IDictionary<string, TitledList> result = new Dictionary<string, TitledList>();

            foreach (object entryObject in creditsEntries)
            {
                DictionaryEntry configEntry = (DictionaryEntry)entryObject;

                string section = configEntry.Key as string;
                ArrayList list = configEntry.Value as ArrayList;

                if (!string.IsNullOrEmpty(section)
                    && list != null)
                {
                    TitledList sectionData = new TitledList(section, list);

                    result.Add(section, sectionData);
                }
            }

            return result;
        }

        /// <summary>
        /// Items of the section array must be JSON objects or the cast throws. The returned IList
        /// is an array and so is fixed-size.
        /// </summary>
        private static IList<TitledList> GetListOfTitledLists(TitledList section)
        {
            List<TitledList> result = new List<TitledList>();

            if (section != null)
            {
                foreach (object entryObject in section.Entries)
                {
                    Hashtable teamMemberJson = (Hashtable)entryObject;
                    TitledList teamMemberSection = new TitledList(teamMemberJson);

                    result.Add(teamMemberSection);
                }
            }

            return result.ToArray();
        }
    }
}
