/*
 * Loads the age gate configuration before the first scene loads and relays its server updates. An
 * asset at the override path is used when present; otherwise a fresh instance is created. In both
 * cases its Load runs, and each later UpdatedFromServer notification is re-raised through
 * ConfigurationUpdated.
 */
using System;
using System.IO;
using TelraTia.AgeGates.Configurations;
using TelraTia.Configurations;
using UnityEngine;

namespace TelraTia.AgeGates.Initialization
{
    internal static class AgeGateInitializer
    {
        private const string OVERRIDE_CONFIG_PATH = "DynamicConfigs/AgeGate";

        private static AgeGateConfiguration m_Configuration;

        public static AgeGateConfiguration Configuration
        {
            get { return m_Configuration; }
        }

        /// <summary>
        /// The public add and remove forward to a private event, so outside code can subscribe but
        /// only this class can raise it.
        /// </summary>
        public static event Action<AgeGateConfiguration> ConfigurationUpdated { add { m_ConfigurationUpdated += value; } remove { m_ConfigurationUpdated -= value; } }

        private static event Action<AgeGateConfiguration> m_ConfigurationUpdated;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnApplicationLaunch()
        {
            m_Configuration = Load<AgeGateConfiguration>(OVERRIDE_CONFIG_PATH);

            if (m_Configuration != null)
            {
                m_Configuration.UpdatedFromServer += OnConfigurationUpdated;
            }
        }

        private static T Load<T>(string overrideResourcePath = "") where T : DynamicConfiguration
        {
            T result = Resources.Load<T>(overrideResourcePath);

            if (result == null)
            {
                result = ScriptableObject.CreateInstance<T>();
                result.name = typeof(T).Name;
            }
            else
            {
                // A loaded asset is named after the last path segment, here AgeGate. A created
                // instance takes the type name.
                result.name = Path.GetFileNameWithoutExtension(overrideResourcePath);
            }

            if (result != null)
            {
                result.Load();
            }

            return result;
        }

        private static void OnConfigurationUpdated(DynamicConfiguration config)
        {
            if (m_ConfigurationUpdated != null)
            {
                // The as cast hands subscribers null if the updated configuration is not an
                // AgeGateConfiguration.
                AgeGateConfiguration ageGateConfig = config as AgeGateConfiguration;
                m_ConfigurationUpdated(ageGateConfig);
            }
        }
    }
}
