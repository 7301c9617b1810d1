using UnityEngine;
using TelraTia.BelnoTra.Views.Dialogs;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// User agreement button effect.
    /// 
    /// Exposes a button effect asset for opening the user-agreement document given the
    /// correct Macros.
    /// 
    /// Will fall back to an alternate method of "showing" the information if
    /// the application detects that the device does not have Webview available.
    /// 
    /// Inherits from: UrlAltPopupButtonEffect
    /// </summary>
    public class UserAgreementButtonEffect : UrlAltPopupButtonEffect
    {
        /// <summary>
        /// Returns empty when no configuration is assigned, so the fallback popup gets a blank
        /// title rather than an exception.
        /// </summary>
        protected override string Title
        {
            get
            {
                return m_Configuration != null ? m_Configuration.UserAgreementTitle : string.Empty;
            }
        }

        /// <summary>
        /// Applies the same null guard to the popup body text.
        /// </summary>
        protected override string Text
        {
            get
            {
                return m_Configuration != null ? m_Configuration.UserAgreement : string.Empty;
            }
        }
    }
}
