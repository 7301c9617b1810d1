/*
 * Writes messages to the Unity console prefixed with a level tag and the calling type and method,
 * as "--- I/ Game.Player.Jump() || text". On iPhone and Android players outside debug builds, Log,
 * LogWarning, LogError and Enable return at once. Enable switches output globally, and once any
 * type is whitelisted only calls from listed types print until ClearWhitelist. All state is static
 * and shared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class BudgeLogger
{
	/// <summary>
	/// Starts true, so messages print until Enable(false) turns them off.
	/// </summary>
	static bool m_IsDebugEnabled = true;
	static List<string> m_CallerTypes = new List<string>();
	static List<string> m_CallerTypesWhilelist = new List<string>();
	static bool m_IsWhitelistEnabled = false;

	public static void Enable(bool isEnabled)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// On device, release builds ignore the call and keep the current setting.
			if (!UnityEngine.Debug.isDebugBuild) {
				return;
			}
		}
		if (isEnabled) {
			Log ("BudgeLogger is enabled");
			m_IsDebugEnabled = true;
		} else {
			m_IsDebugEnabled = false;
			m_CallerTypes.Clear ();
		}
	}

	public static void AddToWhitelist(string callerType)
	{
		if (!m_CallerTypesWhilelist.Contains (callerType)) {
			m_CallerTypesWhilelist.Add (callerType);
		}
		// An add always leaves the list non-empty, so this branch always turns the whitelist on.
		if (m_CallerTypesWhilelist.Count > 0) {
			m_IsWhitelistEnabled = true;
		} else {
			m_IsWhitelistEnabled = false;
		}
	}

	public static void AddToWhitelist(string[] callerTypes)
	{
		// Each name goes through the single-name overload, so duplicates are skipped; a null array
		// throws.
		for (int i = 0; i < callerTypes.Length; i++) {
			AddToWhitelist (callerTypes [i]);
		}
	}

	public static void ClearWhitelist()
	{
		m_CallerTypesWhilelist.Clear ();
		m_IsWhitelistEnabled = false;
	}

	public static void Log(string text)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!UnityEngine.Debug.isDebugBuild) {
				return;
			}
		}
		if (m_IsDebugEnabled) {
			AddCaller ();
			string callerType = GetCallerType ();
			string methodName = GetMethodName ();
			// Prints when no whitelist is active, or when the caller's full type name, namespace
			// included, is listed exactly.
			if ((m_IsWhitelistEnabled == true && IsInWhitelist (callerType) == true) || m_IsWhitelistEnabled == false) {
				UnityEngine.Debug.Log ("--- I/ " + callerType + "." + methodName + " || " + text);
			}
		}
	}

	public static void LogWarning(string text)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!UnityEngine.Debug.isDebugBuild) {
				return;
			}
		}
		if (m_IsDebugEnabled) {
			AddCaller ();
			string callerType = GetCallerType ();
			string methodName = GetMethodName ();
			if ((m_IsWhitelistEnabled == true && IsInWhitelist (callerType) == true) || m_IsWhitelistEnabled == false) {
				UnityEngine.Debug.LogWarning ("--- W/ " + callerType + "." + methodName + " || " + text);
			}
		}
	}

	public static void LogError(string text)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!UnityEngine.Debug.isDebugBuild) {
				return;
			}
		}
		if (m_IsDebugEnabled) {
			AddCaller ();
			string callerType = GetCallerType ();
			string methodName = GetMethodName ();
			if ((m_IsWhitelistEnabled == true && IsInWhitelist (callerType) == true) || m_IsWhitelistEnabled == false) {
				UnityEngine.Debug.LogWarning ("--- E/ " + callerType + "." + methodName + " || " + text);
			}
		}
	}

	public static string GetCallerType()
	{
		// Skipping one frame drops this method, so frame 1 is the caller's caller. Example:
		// Game.Player.Jump calls Log, which calls this; frame 0 is then Log and frame 1 gives
		// "Game.Player".
		StackTrace stackTrace = new StackTrace(1);
		StackFrame stackFrame = stackTrace.GetFrame (1);
		return stackFrame.GetMethod ().DeclaringType.FullName;
	}

	static void AddCaller()
	{
		if (m_IsDebugEnabled) {
			string callerName = GetCallerType ();
			// Each type is stored once; Enable(false) empties the list.
			if (m_CallerTypes.Exists (caller => caller == callerName) == false) {
				m_CallerTypes.Add (callerName);
			}
		}
	}

	static string GetMethodName()
	{
		// Uses the same offsets as GetCallerType, so when called from Log it names the method that
		// called Log.
		StackTrace stackTrace = new StackTrace(1);
		StackFrame stackFrame = stackTrace.GetFrame (1);
		return stackFrame.GetMethod ().Name + "()";
	}

	static bool IsInWhitelist(string callerType)
	{
		bool result = false;
		if (m_IsWhitelistEnabled && m_CallerTypesWhilelist.Contains (callerType)) {
			result = true;				
		}
		return result;
	}
}
