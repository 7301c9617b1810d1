using System;
using TelraTia.NativeUtilities.NativeWebView.Utilities;

namespace TelraTia.NativeUtilities.NativeWebView
{
    /// <summary>
    /// Opens pages in the OS web view over the game, and hands the web view's messages (by name,
    /// through HandleWebViewCallback) to the callbacks registered with CallbackHandler.Native.
    /// </summary>
    public class NativeWebViewManager : SingletonComponent<NativeWebViewManager>
    {
        /// <summary>
        /// Shows the page; the script runs when it has loaded.
        /// </summary>
        public void OpenURL(string url, string pageLoadJavascript)
        {
            global::NativeWebView.Open(url, pageLoadJavascript);
        }

        /// <summary>
        /// A message from the web view, such as "CLOSE".
        /// </summary>
        private void HandleWebViewCallback(string message)
        {
            CallbackHandler.eKey key;
            if (Enum.TryParse(message, out key))
            {
                CallbackHandler.Native.Invoke(key);
            }
        }
    }
}
