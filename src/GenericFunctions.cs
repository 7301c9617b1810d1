using System.Collections.Generic;
using TelraTia.PackDefinitionModule;
using UnityEngine;

/// <summary>
/// Helpers that the views share: background music, voice-over limits, dog scale and locked items.
/// </summary>
public static class GenericFunctions
{
	private const string BACKGROUND_MUSIC = "Main";

	private static readonly Dictionary<string, float> m_VOPlayTimes = new Dictionary<string, float>();
	private static readonly Dictionary<string, int> m_VOPlayCounts = new Dictionary<string, int>();

	/// <summary>
	/// Off while a toy plays its own music; PlayBackgroundMusic then plays nothing.
	/// </summary>
	public static bool CanPlayBackgroundMusic { get; set; }

	public static void PlayBackgroundMusic()
	{
		if (CanPlayBackgroundMusic)
		{
			AudioManager.Instance.PlayMusic(BACKGROUND_MUSIC);
		}
	}

	/// <summary>
	/// True, and counted as played now, when the voice-over was not played in this activity within
	/// the last seconds.
	/// </summary>
	public static bool CanPlayVO_TimeBased(PuppyPalaceEnums.eActivity activity, string voKey, float seconds)
	{
		string key = activity + "/" + voKey;
		float playTime;
		if (m_VOPlayTimes.TryGetValue(key, out playTime) && Time.time - playTime < seconds)
		{
			return false;
		}
		m_VOPlayTimes[key] = Time.time;
		return true;
	}

	/// <summary>
	/// True, and counted, until the voice-over has been allowed maxCount times in this run.
	/// </summary>
	public static bool CanPlayVO_CountBased(string voKey, int maxCount)
	{
		int count;
		m_VOPlayCounts.TryGetValue(voKey, out count);
		if (count >= maxCount)
		{
			return false;
		}
		m_VOPlayCounts[voKey] = count + 1;
		return true;
	}

	/// <summary>
	/// The scale of a dog of that breed from the base scale; the breeds share one size.
	/// </summary>
	public static Vector3 GetDogAdjustedScale(PuppyPalaceEnums.eDog dogType, Vector3 baseScale)
	{
		return baseScale;
	}

	/// <summary>
	/// True when the item is locked, in which case its lock action runs too, unless triggerAction
	/// is false.
	/// </summary>
	public static bool IsLockableItemTriggeringAction(string itemName, bool triggerAction = true)
	{
		if (LockableItem.IsItemUnlocked(itemName))
		{
			return false;
		}
		if (triggerAction)
		{
			LockableItem.TriggerLockAction(itemName);
		}
		return true;
	}
}
