/*
 * Mirrors the shape of Unity's Microphone members but records nothing: each method logs an error
 * naming the REQUIRES_MICROPHONE define and, where it has a result, returns null, false, -1 or a 0
 * to 1 frequency range.
 */
using UnityEngine;
using UnityEngine.Assertions;

public static class BudgeMicrophone
{
	public static string[] devices
    {
		get
        {
			// Holds one null entry, so callers see a single unnamed device.
			return new string[1];
        }
	}

     public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
    {
		LogError ();
		return null;
    }

    public static void End(string deviceName)
    {
		LogError();
    }

    public static bool IsRecording(string deviceName)
    {
		LogError ();
		return false;
    }

    public static int GetPosition(string deviceName)
    {
		LogError ();
		return -1;
    }

    public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
    {
		minFreq = 0;
		maxFreq = 1;
		LogError ();
    }

	private static void LogError()
	{
		Debudge.LogError ("Missing REQUIRES_MICROPHONE define for BudgeMicrophone");
	}
}
