/*
 * Runs once after the first scene loads to set up settings. It loads the SettingsConfiguration
 * asset from Resources, or creates a blank instance if none is found, and copies its four
 * preference key names into UserPreferences. It then subscribes to the configuration's server
 * updates and restores saved preferences. Later updates replace Configuration and are forwarded
 * through ConfigurationUpdated.
 */
using System;
using System.IO;
using TelraTia.Settings.Configurations;
using TelraTia.Configurations;
using UnityEngine;

namespace TelraTia.Settings.Initialization
{
    internal static class SettingsInitializer
    {
        private const string OVERRIDE_CONFIG_PATH = "DynamicConfigs/Settings";

        private static event Action<SettingsConfiguration> m_ConfigurationUpdated;

        private static SettingsConfiguration m_Configuration;

        public static SettingsConfiguration Configuration
        {
            get
            {
                return m_Configuration;
            }
        }

        public static event Action<SettingsConfiguration> ConfigurationUpdated { add { m_ConfigurationUpdated += value; } remove { m_ConfigurationUpdated -= value; } }

        // Private Methods

        private static T Load<T>(string overrideResourcePath = "") where T : TelraTia.Configurations.DynamicConfiguration
        {
            // Resources.Load returns null when nothing is at the path, so a missing asset falls
            // back to a new blank instance named after the type. A found asset is named after the
            // last path segment, "Settings" for this path.
            T result = Resources.Load<T>(overrideResourcePath);

            if (result == null)
            {
                result = ScriptableObject.CreateInstance<T>();
                result.name = typeof(T).Name;
            }
            else
            {
                result.name = Path.GetFileNameWithoutExtension(overrideResourcePath);
            }

            if (result != null)
            {
                // The loaded asset and the blank instance both have Load called before being
                // returned.
                result.Load();
            }

            return result;
        }

        [UnityEngine.RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnApplicationLaunch()
        {
            LaunchActions();
        }

        /// <summary>
        /// The new configuration is stored and ConfigurationUpdated raised only while at least one
        /// handler is subscribed, and only for SettingsConfiguration instances; otherwise
        /// Configuration keeps the previous object. The UserPreferences key names are not copied
        /// again here.
        /// </summary>
        private static void OnConfigurationUpdated(DynamicConfiguration config)
        {
            if (m_ConfigurationUpdated != null)
            {
                SettingsConfiguration settingsConfig = config as SettingsConfiguration;

                if (settingsConfig != null)
                {
                    m_Configuration = settingsConfig;
                    m_ConfigurationUpdated(settingsConfig);
                }
            }
        }

        private static void LaunchActions()
        {
            // The configuration is loaded and hooked up, and names the preference keys, before
            // preferences are restored.
            m_Configuration = Load<SettingsConfiguration>(OVERRIDE_CONFIG_PATH);
            UserPreferences.MusicEnabledKey = m_Configuration.MusicEnabledKey;
            UserPreferences.SoundEffectsEnabledKey = m_Configuration.SoundEffectsEnabledKey;
            UserPreferences.VoiceoversEnabledKey = m_Configuration.VoiceoversEnabledKey;
            UserPreferences.MobileDataEnabledKey = m_Configuration.MobileDataEnabledKey;

            if (m_Configuration != null)
            {
                // Nothing in this class removes this handler, so it stays attached to this
                // instance.
                m_Configuration.UpdatedFromServer += OnConfigurationUpdated;
            }

            // Restore user preferences with values from previous app sessions
            UserPreferences.Load();
        }
    }
}
