// Stand-in for the native app plugin: the OS side that hands the app the URL it was opened with
// (a deep link). Not served by any registry. The host's `url URI` command opens the app with one.
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>The OS side of the app: each URL the app is opened with goes to the listener's OnOpenUrl.</summary>
public static class NativeApp
{
    private static MonoBehaviour s_Listener;

    /// <summary>Sets the object that receives the URLs.</summary>
    public static void SetListener(MonoBehaviour listener)
    {
        s_Listener = listener;
    }

    /// <summary>The OS opens the app with this URL.</summary>
    public static void OpenUrl(string url)
    {
        if (s_Listener == null)
        {
            Engine.Print("[host] no listener for the URL " + url);
            return;
        }
        s_Listener.SendMessage("OnOpenUrl", url);
    }
}
