namespace TelraTia.NativeUtilities.NativeWebView.Utilities.Workers.Default
{
    using UnityEngine;
    using TelraTia;

    /// <summary>
    /// 
    /// WorkerDefault NativeWebViewWorker is a Worker class which is a native bridge between Unity and Native code.
    /// 
    /// </summary>
    public class NativeWebViewWorker
    {
        #region Private Constants
        /// <summary>
        /// The Debug Tag
        /// </summary>
        private const string DEBUG_TAG = "NativeWebViewWorker";

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the URL for the WebView
        /// <para>
        /// Implementation Description: Default does nothing.
        /// </para>
        /// </summary>
        public static void OpenURL( string url ) { }

        /// <summary>
        /// Closes the view of the web view component.
        /// <para>
        /// Implementation Description: What this method does is finds the game object and sends a message.
        /// </para>
        /// </summary>
        public static void CloseView()
        {
            // The message is dispatched by method name through Unity SendMessage, so renaming
            // HandleWebViewCallback breaks it without any compile error; "CLOSE" is passed as the
            // string argument.
            SingletonComponent<NativeWebViewManager>.Instance.SendMessage( "HandleWebViewCallback", "CLOSE" );
        }

        /// <summary>
        /// Sets up the javascript that will get injected on Page load 
        /// <para>
        /// 
        /// Implementation Description: 
        /// 
        /// Default just logs.
        /// 
        /// </para>
        /// </summary>
        /// <param name="javascriptSource">The source of the javascript</param>
        public static void SetupPageLoadJavascript( string javascriptSource )
        {
            // Only a fixed line is logged; the script source itself is neither stored nor
            // injected.
            Log( "Setting Page Load Javascript Source" );
        }

        /// <summary>
        /// Setups the domain blacklist for web view.
        /// <para>
        /// 
        /// Implementation Description:  Default just logs.
        /// </para>
        /// </summary>
        /// <param name="domainBlacklist">Comma delimited list of blacklisted domains</param>
        public static void SetupDomainBlacklist( string domainBlacklist )
        {
            // The list is not parsed or applied; no domain is blocked by this worker.
            Log( "Setting Domain Blacklist" );
        }

        /// <summary>
        /// Setups the domain whitelist for web view.
        /// <para>
        /// 
        /// Implementation Description:  Default just logs.
        /// </para>
        /// </summary>
        /// <param name="domainWhitelist">Comma delimited list of whitelisted domains</param>
        public static void SetupDomainWhitelist( string domainWhitelist )
        {
            // The list is not parsed or applied; no domain is restricted to it.
            Log( "Setting Domain Whitelist" );
        }

        /// <summary>
        /// Gets the current URL for the WebView
        /// <para>
        /// Implementation Description:  Default just gets an empty string.
        /// </para>
        /// </summary>
        /// <returns>The current URL for the webview</returns>
        public static string GetCurrentURL()
        {
            // Callers always get an empty string here, never null, even after OpenURL has been
            // called.
            return string.Empty;
        }

        #endregion

        #region Private static Methods

        /// <summary>
        /// Logs the specified message to the BudgeDebugger
        /// </summary>
        /// <param name="message"></param>
        private static void Log( string message )
        {
            // Every entry is tagged with DEBUG_TAG so the worker's output can be filtered.
            Debudge.Log( DEBUG_TAG, message );
        }

        #endregion


    }
}
