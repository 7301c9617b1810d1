using TelraTia.BelnoTra.Configurations;
using TelraTia.Configurations;
using UnityEngine;

namespace TelraTia.BelnoTra.Initialization
{
    /// <summary>
    /// Holds the BelnoTra configuration for the whole app. It is loaded once before the first scene
    /// and re-announced whenever the server updates it.
    /// </summary>
    internal static class BUIInitializer
    {
        /// <summary>
        /// The path that is expected for overrideX configs to reside
        /// </summary>
        private const string OVERRIDE_CONFIG_PATH = "DynamicConfigs/BelnoTra";

        #region Getters

        private static BelnoTraConfiguration m_Configuration;
        public static BelnoTraConfiguration Configuration { get { return m_Configuration; } }

        private static event System.Action<BelnoTraConfiguration> m_ConfigurationUpdated;
        /// <summary>
        /// Subscribe to new BelnoTraConfig from the server updates
        /// </summary>
        public static event System.Action<BelnoTraConfiguration> ConfigurationUpdated
        {
            add
            {
                // Removing before adding means a handler subscribed twice is still invoked only
                // once per update.
                m_ConfigurationUpdated -= value;
                m_ConfigurationUpdated += value;
            }
            remove
            {
                m_ConfigurationUpdated -= value;
            }
        }

        #endregion

        /// <summary>
        /// Load in a specific configuration for BelnoTra. Return a new instance if it doesn't exist in the specified overrideResourcePath
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="overrideResourcePath"></param>
        /// <returns></returns>
        private static T Load<T>(string overrideResourcePath = "") where T : DynamicConfiguration
        {
            // Get the specific override path first
            T config = Resources.Load<T>(overrideResourcePath);

            // Check if the config override existed
            if (config == null)
            {
                // Instantiate a default instance if we haven't overridden yet
                config = ScriptableObject.CreateInstance<T>();
                // A default instance is named after its type, for example "BelnoTraConfiguration".
                // A loaded override takes the file name of its path instead, so
                // "DynamicConfigs/BelnoTra" becomes "BelnoTra".
                config.name = typeof(T).Name;
            }
            else
            {
                // We found it, so trim the path
                config.name = System.IO.Path.GetFileNameWithoutExtension(overrideResourcePath);
            }

            if (config != null)
            {
                // Go through the steps of loading the config
                config.Load();
            }

            // Always return an instance that is valid
            return config;
        }

        /// <summary>
        /// Defer our startup to when the Scene is being loaded. 
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnApplicationLaunch()
        {
            // BeforeSceneLoad runs this before any scene object's Awake, so Configuration is
            // already set when scene scripts read it.
            LaunchActions();
        }

        #region Private Methods

        /// <summary>
        /// Called when the current BelnoTraConfig from the server updates
        /// </summary>
        /// <param name="config"></param>
        private static void OnConfigurationUpdated(DynamicConfiguration config)
        {
            if (m_ConfigurationUpdated != null)
            {
                // The `as` cast yields null for any other configuration type, so listeners can
                // receive null.
                BelnoTraConfiguration newConfig = config as BelnoTraConfiguration;
                m_ConfigurationUpdated(newConfig);
            }
        }

        /// <summary>
        /// Contains all startup logic for BUI
        /// </summary>
        private static void LaunchActions()
        {
            // Load UILibConfig 
            m_Configuration = Load<BelnoTraConfiguration>(OVERRIDE_CONFIG_PATH);
            if (m_Configuration != null)
            {
                // Subscribe to server update events
                m_Configuration.UpdatedFromServer += OnConfigurationUpdated;
            }
        }

        #endregion
    }
}
