using UnityEngine;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>
    /// A section of the settings screen. It hears its controls while enabled; a game that lacks
    /// what it sets turns it off.
    /// </summary>
    public abstract class SettingsSection : MonoBehaviour
    {
        [SerializeField]
        private bool m_IsEnabled = true;

        /// <summary>
        /// Shows the section when it is enabled, hides it otherwise.
        /// </summary>
        public void UpdateEnabledStatus()
        {
            gameObject.SetActive(m_IsEnabled);
        }

        protected virtual void OnEnable()
        {
            RegisterDelegates();
        }

        protected virtual void OnDisable()
        {
            UnregisterDelegates();
        }

        protected virtual void RegisterDelegates()
        {
        }

        protected virtual void UnregisterDelegates()
        {
        }
    }
}
