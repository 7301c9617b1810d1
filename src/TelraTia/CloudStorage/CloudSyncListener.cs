using UnityEngine;
using CloudKeyValueStore;

namespace TelraTia.CloudStorage
{
    /// <summary>
    /// Sits on the SaveManager object and, when another device changes cloud values, loads each
    /// changed key again so that SaveManager writes the cloud value to its local copy.
    /// </summary>
    public class CloudSyncListener : MonoBehaviour
    {
        private void OnEnable()
        {
            CloudStore.ExternalChange += OnExternalChange;
        }

        private void OnDisable()
        {
            CloudStore.ExternalChange -= OnExternalChange;
        }

        private void OnExternalChange(string[] keys)
        {
            var saveManager = GetComponent<SaveManager>();
            foreach (string key in keys)
            {
                object value = CloudStore.Get(key);
                if (value is long)
                {
                    saveManager.Load(key, 0);
                }
                else if (value is double)
                {
                    saveManager.Load(key, 0f);
                }
                else
                {
                    saveManager.Load(key, string.Empty);
                }
            }
        }
    }
}
