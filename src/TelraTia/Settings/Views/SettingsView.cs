/*
 * Drives a settings screen that keeps its children in step with the shared settings configuration.
 * When the view loads, it subscribes to SettingsInitializer.ConfigurationUpdated and applies the
 * current configuration at once. Each configuration goes through SetConfiguration, which inserts
 * the configuration's custom buttons under the content object once and then pushes the
 * configuration to every ISettingsConfigurable below the view. Sections are gathered only after
 * this first pass. Each section's enabled status is refreshed on load and again whenever the view
 * regains focus. Closing the view drops the subscription.
 */
using System.Collections.Generic;
using TelraTia.BelnoTra.Views;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Initialization;
using TelraTia.Settings.Views.Sections;
using UnityEngine;

namespace TelraTia.Settings.Views
{
    /// <summary>
    /// A generic settings view.
    /// </summary>
    public class SettingsView : BUIView
    {
        #region Inspector Properties

        [SerializeField]
        [Header("Settings View")]
        private SettingsConfiguration m_Configuration = null;

        [SerializeField]
        [Header("Content")]
        private GameObject m_Content = null;

        #endregion Inspector Properties

        #region Data Members

        /// <summary>
        /// Filled once in OnViewLoaded, inactive sections included, and reused on every focus gain.
        /// </summary>
        private SettingsSection[] m_Sections = null;

        /// <summary>
        /// Set before the first insertion loop runs, so a later configuration with different custom
        /// buttons adds nothing.
        /// </summary>
        private bool m_AreCustomButtonsInserted = false;

        #endregion Data Members

        #region Methods

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);
            // Subscribing comes before the direct call, so the view also picks up configurations
            // published after it loads.
            SettingsInitializer.ConfigurationUpdated += OnConfigurationUpdated;
            OnConfigurationUpdated(SettingsInitializer.Configuration);
            // This runs after the first configuration pass, so sections that sit in custom buttons
            // already inserted under this view are found as well.
            m_Sections = GetComponentsInChildren<SettingsSection>(true);
            UpdateEnabledSections();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // The event is static, so without this a closed view would keep receiving
            // configuration updates.
            SettingsInitializer.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        protected override void OnFocusGain()
        {
            base.OnFocusGain();
            UpdateEnabledSections();
        }

        private void OnConfigurationUpdated(SettingsConfiguration config)
        {
            if (null != config)
            {
                SetConfiguration(config);
                // The current style is applied again after the children have received the new
                // configuration.
                SetStyle(m_Style);
            }
        }

        private static void ApplyConfigToChildren(GameObject root, SettingsConfiguration config)
        {
            // Passing true includes inactive objects, and Unity's GetComponentsInChildren also
            // returns components on the root object itself.
            ISettingsConfigurable[] configurableObjects =
                root.GetComponentsInChildren<ISettingsConfigurable>(true);
            int len = configurableObjects.Length;
            for (int i = 0; i < len; ++i)
            {
                if (null != configurableObjects[i])
                {
                    configurableObjects[i].Configuration = config;
                }
            }
        }

        private void ApplyCustomButtons(SettingsConfiguration config)
        {
            // Runs on every configuration update; the custom buttons are inserted only once.
            if (config.CustomButtons.Count > 0 && !m_AreCustomButtonsInserted)
            {
                m_AreCustomButtonsInserted = true;
                for (int i = 0; i < config.CustomButtons.Count; i++)
                {
                    GameObject button = Object.Instantiate(config.CustomButtons[i]);
                    if (null != button)
                    {
                        int idx = -1;
                        // Instantiate names the copy after its prefab plus "(Clone)", so a prefab
                        // named "Row03" yields "Row03(Clone)", and characters 3–4 give "03", which
                        // becomes sibling index 3.
                        string nameIndex = button.name.Substring(3, 2);
                        button.transform.SetParent(m_Content.transform, false);
                        button.transform.localScale = Vector3.one;
                        if (int.TryParse(nameIndex, out idx))
                        {
                            // The rows below are renamed by position. With the button at index 3,
                            // the children at indices 4, 5 and onward become "Row04", "Row05" and
                            // so on, while the button itself keeps its clone name.
                            button.transform.SetSiblingIndex(idx);

                            // rename everything after idx
                            for (int j = idx + 1; j < m_Content.transform.childCount; j++)
                            {
                                GameObject row = m_Content.transform.GetChild(j).gameObject;
                                if (null != row)
                                {
                                    row.name = string.Format("Row{0:00}", j);
                                }
                            }
                        }
                        else
                        {
                            // no name index? put it above the last row
                            button.transform.SetSiblingIndex(m_Content.transform.childCount - 2);
                        }
                    }
                }
            }
        }

        private void SetConfiguration(SettingsConfiguration config)
        {
            if (null != config)
            {
                m_Configuration = config;
                // Custom buttons are placed before the configuration is pushed to the children, so
                // any configurable components inside the new buttons receive it too.
                ApplyCustomButtons(m_Configuration);
                ApplyConfigToChildren(gameObject, m_Configuration);
            }
        }

        private void UpdateEnabledSections()
        {
            if (null != m_Sections)
            {
                int len = m_Sections.Length;
                for (int i = 0; i < len; ++i)
                {
                    SettingsSection section = m_Sections[i];
                    if (null != section)
                    {
                        section.UpdateEnabledStatus();
                    }
                }
            }
        }

        #endregion Methods
    }
}
