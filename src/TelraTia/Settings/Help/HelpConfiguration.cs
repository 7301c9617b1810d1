/*
 * Holds the how-to-play questions and answers and a localized help URL, both read from the "Help"
 * object of an updated JSON file. LoadContent loads the URL object into the existing LocalizedUrl
 * and rebuilds the how-to-play dictionary. Only pairs that list Google Play or Android and have
 * both a question and an answer are kept. Until a file arrives, both accessors return the Defaults
 * values, an empty dictionary and a new LocalizedUrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.Configurations.JSON;
using TelraTia.JsonUtilities;
using UnityEngine;
using Debug = Debudge;

namespace TelraTia.Settings.Help
{
    [CreateAssetMenu(fileName = "HelpConfiguration", menuName = "ScriptableObjects/Settings/HelpConfiguration", order = 0)]
    public class HelpConfiguration : SwrveDynamicConfiguration
    {
        private const string DEBUG_TAG = "AppSettings";
        private const string DATA_SERVER_CLIENT_KEY = "Help";
        private const string ROOT_KEY = "Help";
        /// <summary>
        /// A how-to-play entry must list at least one of these platform names to be kept;
        /// List.Contains compares them exactly, case included.
        /// </summary>
        private static readonly string[] PLATFORM_KEYWORDS = { Platforms.GOOGLEPLAY, Platforms.ANDROID };

        /// <summary>
        /// Starts as the shared Defaults dictionary and is replaced, never modified, by each
        /// update.
        /// </summary>
        private IDictionary<string, string> m_HowToPlay = Defaults.HOW_TO_PLAY;  
        /// <summary>
        /// Starts as the very object held in Defaults.HELP_AND_FAQ_URL, and LoadContent calls Load
        /// on it in place instead of assigning a new one.
        /// </summary>
        private LocalizedUrl m_HelpAndFaqUrl = Defaults.HELP_AND_FAQ_URL;

        // Accessors

        /// <summary>
        /// Gets the set of key value pairs reflecting entries in the Help.json file's HowToPlay section.
        /// </summary>
        public IDictionary<string, string> HowToPlay
        {
            get
            {
                return m_HowToPlay;
            }
        }

        /// <summary>
        /// Gets the URL for the developers website with helpful information and answers to frequently asked questions. The URL is localized.
        /// </summary>
        public string HelpAndFaqUrl
        {
            get
            {
                return m_HelpAndFaqUrl.Url;
            }
        }
        
        protected override string Key
        {
            get
            {
                return DATA_SERVER_CLIENT_KEY;
            }
        }

        public static class Defaults
        {
            public static readonly IDictionary<string, string> HOW_TO_PLAY = new Dictionary<string, string>();
            public static readonly LocalizedUrl HELP_AND_FAQ_URL = new LocalizedUrl();
        }

        // Protected Methods

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            // A null file, or one without the root key, leaves both values as they were.
            if (jsonFile != null)
            {
                LoadContent(jsonFile, HelpConfiguration.ROOT_KEY);
            }
        }

        // Private Methods

        private static bool ShouldShowQuestionAnswerPair(Help.JSON.QuestionAnswerPair faq)
        {
            // Returns true for a null pair. Otherwise it returns true only if Platforms is
            // non-null and contains GOOGLEPLAY or ANDROID, and both Answer and Question are
            // non-empty. For example, ["IOS", "ANDROID"] with text passes, while ["IOS"] or a null
            // list does not.
            bool result = true;

            if (faq != null)
            {
                List<string> platforms = faq.Platforms;

                bool appliesForPlatform = false;

                for (int i = 0; i < PLATFORM_KEYWORDS.Length; i++)
                {
                    string platformKeyword = PLATFORM_KEYWORDS[i];

                    if (platforms != null
                        && !string.IsNullOrEmpty(platformKeyword))
                    {
                        // ORed across the keywords, so one match is enough.
                        appliesForPlatform |= platforms.Contains(platformKeyword);
                    }
                }

                result = result && appliesForPlatform;
                result = result && !string.IsNullOrEmpty(faq.Answer);
                result = result && !string.IsNullOrEmpty(faq.Question);
            }

            return result;
        }

        /// <summary>
        /// Property names looked up inside the Help object.
        /// </summary>
        private static class Keys
        {
            public const string HELP_AND_FAQ_URL = "HelpAndFaqUrl";
            public const string HOW_TO_PLAY = "HowToPlay";
        }

        private static class Platforms
        {
            public const string AMAZON = "AMAZON";
            public const string ANDROID = "ANDROID";
            public const string GOOGLEPLAY = "GOOGLEPLAY";
            public const string IOS = "IOS";
            public const string TVOS = "TVOS";
        }

        /// <summary>
        /// The URL keeps its previous contents when GetValue yields no HelpAndFaqUrl object. The
        /// how-to-play dictionary is rebuilt on every call and becomes empty when that array is
        /// absent.
        /// </summary>
        private void LoadContent(JSONFile jsonFile, string configKey)
        {
            if (jsonFile != null
                && jsonFile.ContainsKey(configKey))
            {
                Hashtable configEntries = jsonFile.GetObjectValue(configKey) as Hashtable;

                if (configEntries != null)
                {
                    Hashtable helpAndFaq = configEntries.GetValue<Hashtable>(Keys.HELP_AND_FAQ_URL);

                    if (helpAndFaq != null)
                    {
                        m_HelpAndFaqUrl.Load(helpAndFaq);
                    }

                    m_HowToPlay = LoadHowToPlay(configEntries);
                }
            }
        }

        /// <summary>
        /// Maps each question to its answer from the HowToPlay array. Null items are skipped, while
        /// non-object items make the cast throw. When a question repeats, the first passing entry
        /// wins and later ones are only logged.
        /// </summary>
        private IDictionary<string, string> LoadHowToPlay(Hashtable configEntries)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            
            if (configEntries != null)
            {
                ArrayList howToPlayArray = configEntries.GetValue<ArrayList>(Keys.HOW_TO_PLAY);

                if (howToPlayArray != null)
                {
                    foreach (object howToPlayEntry in howToPlayArray)
                    {
                        Hashtable keyValuePairJson = (Hashtable)howToPlayEntry;

                        if (keyValuePairJson != null)
                        {
                            Help.JSON.QuestionAnswerPair howToPlaySection = new Help.JSON.QuestionAnswerPair(keyValuePairJson);

                            if (howToPlaySection != null && ShouldShowQuestionAnswerPair(howToPlaySection))
                            {
                                string question = howToPlaySection.Question;

                                if (!result.ContainsKey(question))
                                {
                                    result.Add(question, howToPlaySection.Answer);
                                }
                                else
                                {
                                    Debug.LogWarningFormat(DEBUG_TAG, "Attempted to add the same {0} twice. Check your Help.json file for conflicts.", question);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
