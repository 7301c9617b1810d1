/*
 * A static logging front end that passes messages, warnings, errors and exceptions on to
 * UnityEngine.Debug, each with a tag string. Overloads without tags use DEFAULT_TAG, and the
 * Format variants run string.Format first. Every public method ends in one of the private Log or
 * LogException methods. Each of those wraps the Unity call in a lambda and hands it to
 * CheckForTags, which runs it. The Serialize, Deserialize and Contains helpers turn tag lists into
 * delimited strings and back, and test whether two lists share a tag.
 */
using System;
using System.Collections.Generic;

public class Debudge
{
    private const string ALL_TAGS_KEY = "DEBUDGE_ALL_TAGS";
    private const string DISABLED_TAGS_KEY = "DEBUDGE_DISABLED_TAGS";
    private const string DISPLAY_TAGS_KEY = "DEBUDGE_DISPLAY_TAGS";
    private const string DISPLAY_TIME_KEY = "DEBUDGE_DISPLAY_TIME";
    private const string DEFAULT_TAG = "DEFAULT";

    /// <summary>
    /// These delegate shapes match Debug.Log, Debug.LogError and Debug.LogWarning, which take an
    /// object, and Debug.LogException, which takes an Exception, so each Unity method can be passed
    /// as a method group.
    /// </summary>
    private delegate void DebugLog(object message);

    private delegate void DebugLogException(Exception exception);

    public static void Log(string message)
    {
        Log(DEFAULT_TAG, message);
    }

    public static void Log(string tags, string message)
    {
        Log(tags, message, UnityEngine.Debug.Log);
    }

    public static void LogFormat(string format, params object[] parameters)
    {
        // string.Format throws on a null or malformed format, or on a placeholder index past the
        // end of parameters, so nothing is logged in those cases.
        var message = string.Format(format, parameters);

        Log(DEFAULT_TAG, message);
    }

    public static void LogFormat(string tags, string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        Log(tags, message, UnityEngine.Debug.Log);
    }

    public static void LogError(string message)
    {
        LogError(DEFAULT_TAG, message);
    }

    public static void LogError(string tags, string message)
    {
        Log(tags, message, UnityEngine.Debug.LogError);
    }

    public static void LogErrorFormat(string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        Log(DEFAULT_TAG, message, UnityEngine.Debug.LogError);
    }

    public static void LogErrorFormat(string tags, string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        Log(tags, message, UnityEngine.Debug.LogError);
    }

    public static void LogWarning(string message)
    {
        LogWarning(DEFAULT_TAG, message);
    }

    public static void LogWarning(string tags, string message)
    {
        Log(tags, message, UnityEngine.Debug.LogWarning);
    }

    public static void LogWarningFormat(string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        Log(DEFAULT_TAG, message, UnityEngine.Debug.LogWarning);
    }

    public static void LogWarningFormat(string tags, string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        Log(tags, message, UnityEngine.Debug.LogWarning);
    }

    /// <summary>
    /// A plain message is wrapped in a new Exception by the private overload, so it reaches
    /// Debug.LogException as that exception's Message.
    /// </summary>
    public static void LogException(string message)
    {
        LogException(DEFAULT_TAG, message, UnityEngine.Debug.LogException);
    }

    public static void LogException(string tags, string message)
    {
        LogException(tags, message, UnityEngine.Debug.LogException);
    }

    public static void LogException(Exception exception)
    {
        LogException(DEFAULT_TAG, exception);
    }

    public static void LogException(string tags, Exception exception)
    {
        LogException(tags, exception, UnityEngine.Debug.LogException);
    }

    public static void LogExceptionFormat(string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        LogException(message);
    }

    public static void LogExceptionFormat(string tags, string format, params object[] parameters)
    {
        var message = string.Format(format, parameters);

        LogException(tags, message);
    }

    /// <summary>
    /// The action runs whenever it is not null, and the tags and message are never read here.
    /// </summary>
    private static void CheckForTags(ref string tags, ref string message, Action methodToInvoke)
    {
        if (methodToInvoke != null)
        {
            methodToInvoke();
        }
    }

    /// <summary>
    /// The lambda captures message, and the same variable is passed by ref, so any change
    /// CheckForTags made to it would be the text debugLog receives.
    /// </summary>
    private static void Log(string tags, string message, DebugLog debugLog)
    {
        CheckForTags(ref tags, ref message, () => debugLog(message));
    }

    private static void LogException(string tags, string message, DebugLogException debugLog)
    {
        CheckForTags(ref tags, ref message, () =>
        {
            var exception = new Exception(message);

            debugLog(exception);
        });
    }

    private static void LogException(string tags, Exception exception, DebugLogException debugLog)
    {
        // A null exception throws NullReferenceException here, before CheckForTags is reached.
        var message = exception.Message;
        
        CheckForTags(ref tags, ref message, () => debugLog(exception));
    }

    /// <summary>
    /// Trims each tag, drops the empty ones and ends every kept tag with a comma, so [" a ", "",
    /// "b"] gives "a,b,".
    /// </summary>
    private static string Serialize(List<string> tags)
    {
        var result = string.Empty;

        for (int i = 0; i < tags.Count; i++)
        {
            var trimmedTag = tags[i].Trim();

            if (!string.IsNullOrEmpty(trimmedTag))
            {
                result += trimmedTag + ",";
            }
        }

        return result;
    }

    /// <summary>
    /// Splits on spaces, commas and semicolons and drops the empty pieces, so "a, b;;c" gives [a,
    /// b, c], and Serialize's trailing comma adds no empty entry.
    /// </summary>
    private static List<string> Deserialize(string tags)
    {
        var result = new List<string>();
        var split = tags.Split(new[] { ' ', ',', ';' });
        
        for (int i = 0; i < split.Length; i++)
        {
            var trimmedTag = split[i].Trim();

            if (!string.IsNullOrEmpty(trimmedTag))
            {
                result.Add(trimmedTag);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true on the first tag found in within, using exact, case-sensitive string equality.
    /// An empty tags list returns false.
    /// </summary>
    private static bool Contains(List<string> tags, List<string> within)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            if (within.Contains(tags[i]))
            {
                return true;
            }
        }

        return false;
    }
}
