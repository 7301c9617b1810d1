using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.JsonUtilities;

/// <summary>
/// A dog's happiness meter (0 to 1) and its wish. The meter drains slowly; a done action raises it
/// a little, unless the same action was done within the cooldown; a granted wish raises it a lot;
/// a wish left to time out, leaving the app and a failed wish lower it. A new wish comes a while
/// after the last one ended. Tells its observers the eDogSection that changed. Amounts and times
/// are configuration values (Configs/Configurations) with the defaults below.
/// </summary>
public class HappinessData : BaseSubject, IPuppyPalaceSerializable
{
	private const int RECENT_COUNT = 3;
	private const string SERIALIZATION_HAPPINESS = "Happiness";
	private const string SERIALIZATION_WISH_ACTIVITY = "WishActivity";
	private const string SERIALIZATION_WISH_TYPE = "WishType";
	private const string SERIALIZATION_WISH_VALUE = "WishValue";
	private const string SERIALIZATION_WISH_TIMEOUT = "WishTimeout";

	private float m_HappinessValue;
	private PuppyPalaceEnums.eActivity? m_WishActivity;
	private object m_WishValue;
	private float m_CurrentWishTimeout;
	private float m_TimeBeforeNextWish;
	private bool m_DidLastActionIncreaseHappiness;
	private List<object> m_LastWishValues = new List<object>();
	private List<object> m_LastCompletedActions = new List<object>();
	private List<float> m_LastCompletedActionTimes = new List<float>();

	public HappinessData(PuppyPalaceEnums.eDog dogType, string serialization)
	{
		m_HappinessValue = Config("Happiness_Start", 0.3f);
		m_TimeBeforeNextWish = Config("Action_TimeBetweenWishes", 5f);
		Deserialize(serialization);
	}

	public float HappinessValue
	{
		get { return m_HappinessValue; }
	}

	public bool IsHappinessMeterFull
	{
		get { return m_HappinessValue >= 1f; }
	}

	public PuppyPalaceEnums.eActivity? WishActivity
	{
		get { return m_WishActivity; }
	}

	/// <summary>
	/// The wished item (eToys, eFoods, eClothing, ePhotoBackgroundsProps) or the activity itself.
	/// </summary>
	public object WishValue
	{
		get { return m_WishValue; }
	}

	/// <summary>
	/// Seconds left before the wish times out.
	/// </summary>
	public float CurrentWishTimeout
	{
		get { return m_CurrentWishTimeout; }
	}

	/// <summary>
	/// True when the dog has no wish, runs, and has waited long enough since the last one.
	/// </summary>
	public bool CanSetWish
	{
		get { return !IsHappinessFullyPaused && m_WishActivity == null && m_TimeBeforeNextWish <= 0f; }
	}

	/// <summary>
	/// Nothing changes while fully paused: no drain, no wish time, no new wish.
	/// </summary>
	public bool IsHappinessFullyPaused { get; set; }

	public bool IsDrainPenaltyPaused { get; set; }

	/// <summary>
	/// While set (the dog is in the wished activity), the wish does not time out.
	/// </summary>
	public bool IsWishPenaltyPaused { get; set; }

	public IList<object> LastWishValues
	{
		get { return m_LastWishValues; }
	}

	public IList<object> LastCompletedActions
	{
		get { return m_LastCompletedActions; }
	}

	/// <summary>
	/// Runs a frame: drain, wish timeout (a timed-out wish fails with a penalty), and the wait
	/// before the next wish.
	/// </summary>
	public void Update()
	{
		if (IsHappinessFullyPaused)
		{
			return;
		}
		if (!IsDrainPenaltyPaused)
		{
			m_HappinessValue = Mathf.Clamp01(m_HappinessValue - Config("Happiness_DrainPerMinute", 0.02f) * Time.deltaTime / 60f);
		}
		if (m_WishActivity == null)
		{
			m_TimeBeforeNextWish -= Time.deltaTime;
		}
		else if (!IsWishPenaltyPaused)
		{
			m_CurrentWishTimeout -= Time.deltaTime;
			if (m_CurrentWishTimeout <= 0f)
			{
				ChangeHappiness(-Config("Happiness_WishFailedPenalty", 0.1f));
				EndWish();
				NotifyObservers(PuppyPalaceEnums.eDogSection.WISH_FAILED);
				NotifyObservers(PuppyPalaceEnums.eDogSection.HAPPINESS);
			}
		}
	}

	public void SetWish(PuppyPalaceEnums.eActivity wishActivity, object wishValue)
	{
		m_WishActivity = wishActivity;
		m_WishValue = wishValue;
		m_CurrentWishTimeout = Config("Action_WishDuration", 60f);
		AddRecent(m_LastWishValues, wishValue);
		NotifyObservers(PuppyPalaceEnums.eDogSection.NEW_WISH);
	}

	/// <summary>
	/// The wish came true through the action that gave the result.
	/// </summary>
	public void GrantWish(object result)
	{
		ChangeHappiness(Config("Happiness_WishReward", 0.25f));
		RecordAction(result);
		m_DidLastActionIncreaseHappiness = true;
		EndWish();
		NotifyObservers(PuppyPalaceEnums.eDogSection.WISH_GRANTED);
		NotifyObservers(PuppyPalaceEnums.eDogSection.HAPPINESS);
	}

	/// <summary>
	/// An action other than the wish was done: it raises the meter unless it was done within the
	/// cooldown.
	/// </summary>
	public void AddActionSuccessHappiness(object result)
	{
		m_DidLastActionIncreaseHappiness = IsCooldownOver(result);
		if (m_DidLastActionIncreaseHappiness)
		{
			ChangeHappiness(Config("Happiness_ActionReward", 0.05f));
		}
		RecordAction(result);
		NotifyObservers(PuppyPalaceEnums.eDogSection.HAPPINESS);
	}

	public bool IsCooldownOver(object result)
	{
		for (int i = 0; i < m_LastCompletedActions.Count; i++)
		{
			if (Equals(m_LastCompletedActions[i], result) && Time.time - m_LastCompletedActionTimes[i] < Config("Action_Cooldown", 30f))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Would granting the wish (isWish) or doing the action fill the meter?
	/// </summary>
	public bool WillActionTriggerReachFullHappiness(bool isWish, object result)
	{
		float reward = isWish ? Config("Happiness_WishReward", 0.25f) : IsCooldownOver(result) ? Config("Happiness_ActionReward", 0.05f) : 0f;
		return m_HappinessValue + reward >= 1f;
	}

	public bool DidLastActionIncreaseHappiness()
	{
		return m_DidLastActionIncreaseHappiness;
	}

	/// <summary>
	/// The app goes to the background or quits; a fully paused dog loses nothing.
	/// </summary>
	public void AddAppClosePenalty()
	{
		if (!IsHappinessFullyPaused)
		{
			ChangeHappiness(-Config("Happiness_AppClosePenalty", 0.05f));
		}
	}

	/// <summary>
	/// The meter starts over after the payoff of a full meter.
	/// </summary>
	public void ResetHappiness()
	{
		m_HappinessValue = Config("Happiness_Start", 0.3f);
		NotifyObservers(PuppyPalaceEnums.eDogSection.HAPPINESS);
	}

	public string Serialize()
	{
		Hashtable json = new Hashtable();
		json.Add(SERIALIZATION_HAPPINESS, m_HappinessValue);
		if (m_WishActivity != null)
		{
			json.Add(SERIALIZATION_WISH_ACTIVITY, m_WishActivity.ToString());
			json.Add(SERIALIZATION_WISH_TYPE, m_WishValue.GetType().Name);
			json.Add(SERIALIZATION_WISH_VALUE, m_WishValue.ToString());
			json.Add(SERIALIZATION_WISH_TIMEOUT, m_CurrentWishTimeout);
		}
		return BudgeJson.jsonEncode(json);
	}

	/// <summary>
	/// Null or empty text leaves the data as it is; a saved wish is kept with its time left.
	/// </summary>
	public void Deserialize(string serialization)
	{
		Hashtable json = string.IsNullOrEmpty(serialization) ? null : BudgeJson.jsonDecode(serialization) as Hashtable;
		if (json == null)
		{
			return;
		}
		m_HappinessValue = Convert.ToSingle(json[SERIALIZATION_HAPPINESS]);
		m_WishActivity = null;
		m_WishValue = null;
		if (json.Contains(SERIALIZATION_WISH_ACTIVITY))
		{
			Type wishType = typeof(PuppyPalaceEnums).GetNestedType(json[SERIALIZATION_WISH_TYPE].ToString());
			m_WishActivity = (PuppyPalaceEnums.eActivity)Enum.Parse(typeof(PuppyPalaceEnums.eActivity), json[SERIALIZATION_WISH_ACTIVITY].ToString());
			m_WishValue = Enum.Parse(wishType, json[SERIALIZATION_WISH_VALUE].ToString());
			m_CurrentWishTimeout = Convert.ToSingle(json[SERIALIZATION_WISH_TIMEOUT]);
		}
	}

	private static float Config(string key, float defaultValue)
	{
		return ConfigurationManager.Instance.GetFloatValue(key, defaultValue);
	}

	private static void AddRecent(List<object> recent, object value)
	{
		recent.Add(value);
		if (recent.Count > RECENT_COUNT)
		{
			recent.RemoveAt(0);
		}
	}

	private void RecordAction(object result)
	{
		AddRecent(m_LastCompletedActions, result);
		m_LastCompletedActionTimes.Add(Time.time);
		if (m_LastCompletedActionTimes.Count > m_LastCompletedActions.Count)
		{
			m_LastCompletedActionTimes.RemoveAt(0);
		}
	}

	private void ChangeHappiness(float amount)
	{
		m_HappinessValue = Mathf.Clamp01(m_HappinessValue + amount);
	}

	private void EndWish()
	{
		m_WishActivity = null;
		m_WishValue = null;
		m_CurrentWishTimeout = 0f;
		m_TimeBeforeNextWish = Config("Action_TimeBetweenWishes", 5f);
	}
}
