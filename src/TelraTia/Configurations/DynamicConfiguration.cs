using System;
using UnityEngine;

namespace TelraTia.Configurations
{
    /// <summary>
    /// A configuration asset whose values can be changed from a server after it loads.
    /// </summary>
    public abstract class DynamicConfiguration : ScriptableObject
    {
        /// <summary>
        /// Raised with this configuration when the server changed its values.
        /// </summary>
        public event Action<DynamicConfiguration> UpdatedFromServer;

        /// <summary>
        /// The same event as UpdatedFromServer, under the name of the Swrve-backed configurations.
        /// </summary>
        public event Action<DynamicConfiguration> UpdatedFromSwrve
        {
            add { UpdatedFromServer += value; }
            remove { UpdatedFromServer -= value; }
        }

        public static T Create<T>() where T : DynamicConfiguration
        {
            T configuration = CreateInstance<T>();
            configuration.name = typeof(T).Name;
            return configuration;
        }

        /// <summary>
        /// Reads the local values, then the server's.
        /// </summary>
        public abstract void Load();

        protected void OnUpdatedFromServer()
        {
            if (UpdatedFromServer != null)
            {
                UpdatedFromServer(this);
            }
        }
    }
}
