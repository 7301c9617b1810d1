using Newtonsoft.Json.Linq;
using UnityEngine;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// Help And FAQ open URL button effect.
    /// 
    /// Exposes a button effect asset for opening the help-and-faq document given the
    /// correct Macros.
    /// 
    /// Will fall back to an alternate method of "showing" the information if
    /// the application detects that the device does not have Webview available.
    /// 
    /// Inherits from: UrlAltPopupButtonEffect
    /// </summary>
    public class HelpAndFaqOpenUrlButtonEffect : UrlAltPopupButtonEffect
    {

        /// <summary>
        /// Two characters, a backslash and an n, so the JavaScript string literal gets a newline
        /// escape instead of a raw line break that would end the literal.
        /// </summary>
        const string ESCAPED_NEWLINE = "\\n";
        const string JAVASCRIPT_FORMAT = "var budgeFormData='{0}';\n{1}";

        protected override string Title
        {
            get
            {
                return m_Configuration != null ? m_Configuration.HelpAndFaqTitle : string.Empty;
            }
        }

        protected override string Text
        {
            get
            {
                return m_Configuration != null ? m_Configuration.HelpAndFaq : string.Empty;
            }
        }

        /// <summary>
        /// Puts a budgeFormData declaration before the page script so it can read device details.
        /// For example, "OS" and "Model" give "var budgeFormData='OS\nModel';" followed by the
        /// source.
        /// </summary>
        protected override string ProcessJavascript (string originalSource)
        {

            string deviceInfo = GetDeviceInfo ();
            return string.Format (JAVASCRIPT_FORMAT, deviceInfo, originalSource);
        }

        private static string GetDeviceInfo() {
            return SystemInfo.operatingSystem + ESCAPED_NEWLINE + SystemInfo.deviceModel;
        }
    }
}
