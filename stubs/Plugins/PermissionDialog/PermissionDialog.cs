// Stand-in for the phone OS's runtime permission dialog, which the Android permissions plugin shows
// and whose answer it sends back to a named object's method (UnitySendMessage). Not served by any
// registry. The dialog prints "[permission] CAMERA asked"; a second later the player allows it: it
// prints "[permission] CAMERA GRANTED" and sends "GRANTED" to the method. No setting.
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>The OS permission dialog, on a hidden object kept across scenes and made on first use.</summary>
public class PermissionDialog : MonoBehaviour
{
    /// <summary>How long the player takes to answer, in unscaled seconds.</summary>
    private const float ANSWER_SECONDS = 1f;

    private const string GRANTED = "GRANTED";

    private static PermissionDialog s_Instance;

    /// <summary>
    /// Asks the player for the permission; the answer goes to the method callbackFunctionName of
    /// the active object named gameObjectName.
    /// </summary>
    public static void Request(string permission, string gameObjectName, string callbackFunctionName)
    {
        if (s_Instance == null)
        {
            var go = new GameObject("PermissionDialog");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<PermissionDialog>();
        }
        Engine.Print("[permission] " + permission + " asked");
        s_Instance.StartCoroutine(Answering(permission, gameObjectName, callbackFunctionName));
    }

    private static IEnumerator Answering(string permission, string gameObjectName, string callbackFunctionName)
    {
        yield return new WaitForSecondsRealtime(ANSWER_SECONDS);
        Engine.Print("[permission] " + permission + " " + GRANTED);
        GameObject target = GameObject.Find(gameObjectName);
        if (target != null)
        {
            target.SendMessage(callbackFunctionName, GRANTED);
        }
    }
}
