// Stand-in for the native in-app web view plugin (an Android WebView over the game, which runs a
// script when the page loads). Not served by any registry. There is no browser: opening prints
// "[webview] open URL" and, when a script is given, "[webview] script SCRIPT". The device setting
// NativeWebView.json in the data folder, {"restricted": true}, restricts web pages on the device:
// opening then prints "[webview] restricted URL" and sends SafariRestrictedMessage("true") to the
// object registered by name; without the file pages are not restricted.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>The OS web view that shows a page over the game.</summary>
public static class NativeWebView
{
    private static string s_RestrictedHandlerObject;

    /// <summary>Names the object that is told, by its SafariRestrictedMessage, that pages are restricted.</summary>
    public static void RegisterRestrictedHandler(string objectName)
    {
        s_RestrictedHandlerObject = objectName;
    }

    /// <summary>Shows the page, running the script when it has loaded; on a restricted device tells the handler instead.</summary>
    public static void Open(string url, string pageLoadJavascript)
    {
        if (Setting.Load().m_Restricted)
        {
            Engine.Print("[webview] restricted " + url);
            GameObject handler = string.IsNullOrEmpty(s_RestrictedHandlerObject) ? null : GameObject.Find(s_RestrictedHandlerObject);
            if (handler != null)
            {
                handler.SendMessage("SafariRestrictedMessage", "true");
            }
            return;
        }
        Engine.Print("[webview] open " + url);
        if (!string.IsNullOrEmpty(pageLoadJavascript))
        {
            Engine.Print("[webview] script " + pageLoadJavascript.Replace("\n", "\\n"));
        }
    }

    /// <summary>NativeWebView.json in the data folder, read at each opening so a change shows at once.</summary>
    private class Setting
    {
        [JsonProperty("restricted")]
        public bool m_Restricted = false;

        public static Setting Load()
        {
            string file = Path.Combine(Application.persistentDataPath, "NativeWebView.json");
            Setting setting = File.Exists(file) ? JsonConvert.DeserializeObject<Setting>(File.ReadAllText(file)) : null;
            return setting ?? new Setting();
        }
    }
}
