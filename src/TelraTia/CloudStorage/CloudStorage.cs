using System;
using CloudKeyValueStore;

namespace TelraTia.CloudStorage
{
    /// <summary>
    /// Keeps values in the player's cloud account so they follow the player to other devices.
    /// Values change locally at once and reach the account on Sync.
    /// </summary>
    public class CloudStorage
    {
        private bool m_IsInitialized;

        public void Init()
        {
            m_IsInitialized = true;
        }

        public void Sync()
        {
            if (m_IsInitialized)
            {
                CloudStore.Synchronize();
            }
        }

        public void Save(string key, int value)
        {
            CloudStore.Set(key, (long)value);
        }

        public void Save(string key, float value)
        {
            CloudStore.Set(key, (double)value);
        }

        public void Save(string key, string value)
        {
            CloudStore.Set(key, value);
        }

        /// <summary>
        /// The default when the account has no value of that kind for the key.
        /// </summary>
        public int Load(string key, int defaultValue)
        {
            object value = CloudStore.Get(key);
            return value is long ? (int)(long)value : defaultValue;
        }

        public float Load(string key, float defaultValue)
        {
            object value = CloudStore.Get(key);
            return value is double ? (float)(double)value : defaultValue;
        }

        public string Load(string key, string defaultValue)
        {
            return CloudStore.Get(key) as string ?? defaultValue;
        }

        public void ClearCloudAccount()
        {
            CloudStore.Clear();
            CloudStore.Synchronize();
        }
    }
}
