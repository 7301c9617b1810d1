// Stand-in for the native in-app web view plugin (an Android WebView over the game, which runs a
// script when the page loads). Not served by any registry. There is no browser: opening prints
// "[webview] open URL" and, when a script is given, "[webview] script SCRIPT". No setting.
using UnityEngine.StandIn;

/// <summary>The OS web view that shows a page over the game.</summary>
public static class NativeWebView
{
    /// <summary>Shows the page, running the script when it has loaded.</summary>
    public static void Open(string url, string pageLoadJavascript)
    {
        Engine.Print("[webview] open " + url);
        if (!string.IsNullOrEmpty(pageLoadJavascript))
        {
            Engine.Print("[webview] script " + pageLoadJavascript.Replace("\n", "\\n"));
        }
    }
}
