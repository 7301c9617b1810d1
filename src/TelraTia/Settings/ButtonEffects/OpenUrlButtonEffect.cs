using System.Collections.Generic;
using TelraTia.BelnoTra;
using TelraTia.NativeUtilities.NativeWebView;
using TelraTia.Settings.Configurations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// Opens a document's page when its button is released: in the app's web view, with the page
    /// script, or in the browser.
    /// </summary>
    public class OpenUrlButtonEffect : BUIButtonEffect, ISettingsConfigurable
    {
        [Header("Open URL")]
        [SerializeField]
        protected string m_Url;

        [SerializeField]
        protected bool m_UseNativeView = true;

        protected SettingsConfiguration m_Configuration;

        public SettingsConfiguration Configuration
        {
            set { m_Configuration = value; }
        }

        protected override void OnButtonReleased(IBUIButton button)
        {
            base.OnButtonReleased(button);
            if (ArePreconditionsSatisfied())
            {
                OpenUrl(m_Url, m_UseNativeView);
            }
        }

        protected virtual bool ArePreconditionsSatisfied()
        {
            return !string.IsNullOrEmpty(m_Url);
        }

        protected virtual void OpenUrl(string url, bool useNativeView = false)
        {
            if (useNativeView)
            {
                NativeWebViewManager.Instance.OpenURL(url, ProcessJavascript(string.Empty));
            }
            else
            {
                Application.OpenURL(url);
            }
        }

        /// <summary>
        /// The script the page runs when it loads; the page's own by default.
        /// </summary>
        protected virtual string ProcessJavascript(string originalSource)
        {
            return originalSource;
        }

        protected static void TriggerFlowAction(string action, Dictionary<string, object> parameters)
        {
            FlowManager.Instance.TriggerAction(action, parameters, null, LoadSceneMode.Additive);
        }
    }
}
