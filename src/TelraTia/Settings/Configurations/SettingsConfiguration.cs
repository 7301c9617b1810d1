using System.Collections.Generic;
using TelraTia.Configurations;
using UnityEngine;

namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// The settings screen's configuration, from its asset at DynamicConfigs/Settings when there is
    /// one: extra buttons to insert, the documents' titles and texts shown when no web view can
    /// open them, and the keys the player's preferences are saved under.
    /// </summary>
    public class SettingsConfiguration : DynamicConfiguration
    {
        [SerializeField]
        private List<GameObject> m_CustomButtons = new List<GameObject>();

        [SerializeField]
        private string m_HelpAndFaqTitle = string.Empty;
        [SerializeField]
        private string m_HelpAndFaq = string.Empty;
        [SerializeField]
        private string m_PrivacyPolicyTitle = string.Empty;
        [SerializeField]
        private string m_PrivacyPolicy = string.Empty;
        [SerializeField]
        private string m_UserAgreementTitle = string.Empty;
        [SerializeField]
        private string m_UserAgreement = string.Empty;

        [SerializeField]
        private string m_MusicEnabledKey = "MusicEnabled";
        [SerializeField]
        private string m_SoundEffectsEnabledKey = "SoundEffectsEnabled";
        [SerializeField]
        private string m_VoiceoversEnabledKey = "VoiceoversEnabled";
        [SerializeField]
        private string m_MobileDataEnabledKey = "MobileDataEnabled";

        public IList<GameObject> CustomButtons { get { return m_CustomButtons; } }

        public string HelpAndFaqTitle { get { return m_HelpAndFaqTitle; } }

        public string HelpAndFaq { get { return m_HelpAndFaq; } }

        public string PrivacyPolicyTitle { get { return m_PrivacyPolicyTitle; } }

        public string PrivacyPolicy { get { return m_PrivacyPolicy; } }

        public string UserAgreementTitle { get { return m_UserAgreementTitle; } }

        public string UserAgreement { get { return m_UserAgreement; } }

        public string MusicEnabledKey { get { return m_MusicEnabledKey; } }

        public string SoundEffectsEnabledKey { get { return m_SoundEffectsEnabledKey; } }

        public string VoiceoversEnabledKey { get { return m_VoiceoversEnabledKey; } }

        public string MobileDataEnabledKey { get { return m_MobileDataEnabledKey; } }

        /// <summary>
        /// The values are the asset's; no server updates them.
        /// </summary>
        public override void Load()
        {
        }
    }
}
