/*
 * Holds the In-App Purchasing settings as a singleton asset: the store service configuration
 * assets found under a platform resources folder, and the console log severity mask. The editor
 * context-menu reload action fills the configuration array from that folder and calls Load on each
 * entry. Lookups by type then search that same array. Edits made in the inspector push the
 * severity mask into the static Log class through OnValidate.
 */
using TelraTia.UnityIAP.Services;
using TelraTia.Utilities.Attributes;

using System.Collections.Generic;
using UnityEngine;
using TelraTia.UnityIAP.Debugging;

namespace TelraTia.UnityIAP.Configurations
{
    /// <summary>
    /// A <see cref="ScriptableSingleton"/> configuration defining settings for the In-App Purchasing framework.
    /// </summary>
    [CreateAssetMenu(fileName = IAPConfiguration.FILE_NAME, menuName = "ScriptableObjects/UnityIAP/IAP Configuration")]
    [ResourcePath(RESOURCE_PATH)]
    public class IAPConfiguration : ScriptableSingleton<IAPConfiguration>
    {
        #region Constants

        private const string DISPLAY_NAME = "IAP Configuration";
        private const string FILE_NAME = "IAPConfiguration";

        /// <summary>
        /// Folder, relative to a Resources directory, that the reload action scans for store
        /// service configurations.
        /// </summary>
        private const string PLATFORM_RESOURCES_PATH = "DynamicConfigs/UnityIAP/Platforms/";
        /// <summary>
        /// Used both by the ResourcePath attribute on the class and by the ResourcePath property.
        /// </summary>
        private const string RESOURCE_PATH = "DynamicConfigs/UnityIAP/IAPConfiguration";

        #endregion // Constants

        #region Serialized Variables

        /// <summary>
        /// Written in this class only by the reload action and hidden from the inspector, so it can
        /// be null until that action has run on this asset.
        /// </summary>
        [SerializeField, HideInInspector]
        private StoreServiceConfiguration[] m_ServiceConfigurations;

        [Bitmask(typeof(Log.eSeverity)), Header("Editor"), Tooltip("The severity levels which should be logged to the Unity console."), SerializeField]
        private Log.eSeverity m_LogSeverityMask = Log.eSeverity.ANY;

        #endregion // Serialized Variables

        #region Properties

        /// <summary>
        /// Hands out the serialized array itself rather than a copy, and returns null when nothing
        /// has been loaded.
        /// </summary>
        public IList<StoreServiceConfiguration> ServiceConfigurations { get { return m_ServiceConfigurations; } }

        public string ResourcePath { get { return RESOURCE_PATH; } }

        #endregion // Properties

        #region Unity Messages

        private void OnEnable()
        {
        }

        /// <summary>
        /// Unity calls this in the editor when the asset loads or a value changes, so the static
        /// log filter follows the inspector setting.
        /// </summary>
        private void OnValidate()
        {
            Log.SeverityMask = m_LogSeverityMask;
        }

        #endregion // Unity Messages

        #region Methods

        /// <summary>
        /// Scans the whole array without stopping early, so it returns the last entry assignable to
        /// T rather than the first; with two matching entries the second wins, and a null array or
        /// no match gives null.
        /// </summary>
        public T GetStoreServiceConfiguration<T>() where T : StoreServiceConfiguration
        {
            T configuration = null;

            if(m_ServiceConfigurations != null)
            {
                for(int i = 0; i < m_ServiceConfigurations.Length; i++)
                {
                    var obj = m_ServiceConfigurations[i];

                    var candidate = obj as T;
                    if (candidate != null)
                    {
                        configuration = candidate;
                    }
                }
            }

            return configuration;
        }

        #endregion // Methods

        #region Editor Utilities

        [ContextMenu("Reload Store Service Configurations")]
        private void ReloadStoreServiceConfigurations()
        {
            // Replaces the previous array outright instead of merging, so entries no longer under
            // the folder drop out.
            m_ServiceConfigurations = Resources.LoadAll<StoreServiceConfiguration>(PLATFORM_RESOURCES_PATH);
            if (m_ServiceConfigurations != null)
            {
                for(int i = 0; i < m_ServiceConfigurations.Length; i++)
                {
                    var config = m_ServiceConfigurations[i];
                    // Skips null slots so one missing entry does not stop the rest from loading.
                    if(config != null)
                    {
                        config.Load();
                    }
                }
            }
        }

        #endregion // Editor Utilities

    }
}
