using UnityEngine;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// Privacy policy button effect.
    /// 
    /// Exposes a button effect asset for opening the privacy-policy document given the
    /// correct Macros.
    /// 
    /// Will fall back to an alternate method of "showing" the information if
    /// the application detects that the device does not have Webview available.
    /// 
    /// Inherits from: UrlAltPopupButtonEffect
    /// </summary>
    public class PrivacyPolicyButtonEffect : UrlAltPopupButtonEffect
    {

        /// <summary>
        /// Empty when no configuration is assigned, so the popup shows a blank title instead of
        /// throwing.
        /// </summary>
        protected override string Title
        {
            get
            {
                return m_Configuration != null ?
                    m_Configuration.PrivacyPolicyTitle :
                    string.Empty;
            }
        }

        /// <summary>
        /// Also empty without a configuration. This text fills the fallback popup body.
        /// </summary>
        protected override string Text
        {
            get
            {
                return m_Configuration != null ?
                    m_Configuration.PrivacyPolicy :
                    string.Empty;
            }
        }
    }
}
