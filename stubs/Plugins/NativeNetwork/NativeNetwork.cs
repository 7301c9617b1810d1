// Stand-in for the native network monitor of the app's OS plugin, which tells the game's
// "BudgeInternetReachability" object by message whether the internet is reachable, at first and on
// each change. Not served by any registry. The state is the engine stand-in's
// Application.internetReachability.
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>Sends InternetIsReachableCallback("true" or "false") to the reachability object when it appears or the state changes.</summary>
public static class NativeNetwork
{
    private const string RECEIVER = "BudgeInternetReachability";

    private static GameObject s_Told;
    private static bool s_ToldReachable;

    /// <summary>Starts watching, once a frame before the scripts run.</summary>
    public static void Start()
    {
        Engine.BeforeFrame -= Tell;
        Engine.BeforeFrame += Tell;
    }

    private static void Tell()
    {
        GameObject receiver = GameObject.Find(RECEIVER);
        bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
        if (receiver == null || (receiver == s_Told && reachable == s_ToldReachable))
        {
            return;
        }
        s_Told = receiver;
        s_ToldReachable = reachable;
        receiver.SendMessage("InternetIsReachableCallback", reachable ? "true" : "false");
    }
}
