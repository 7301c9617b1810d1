/*
 * Estimates the current time independently of the device clock by anchoring it to network time.
 * Each accepted network result stores three anchors in encrypted SaveManager keys: the server time
 * converted to local time, the device clock and the cached device uptime. Later times are derived
 * as that server time plus the uptime elapsed since the anchor. Validity combines a margin check
 * on the saved times with a comparison of that estimate against the device clock. Update forces a
 * recheck whenever the clock jumps backward, or forward by more than MarginOfError. Internet time
 * is requested at initialization, on unpause and when reachability returns, and results reach
 * Update through a flag.
 */
#region Using Clauses

using System;
using System.Diagnostics;

using UnityEngine;

using TelraTia.Configurations;
using TelraTia.Utilities.DeepLinks;

using Debug = UnityEngine.Debug;

#endregion // Using Clauses

namespace TelraTia.Utilities
{
	public class ValidatedTime : SingletonComponent<ValidatedTime>
	{
		#region Enums, Events, Delegates, etc...

		private static class SaveManagerKeys
		{
			public const string IS_VALID_TIME = "IsValidTime";
			public const string LAST_KNOWN_DEVICE_TIME = "DeviceTime";
			public const string LAST_KNOWN_DEVICE_UPTIME = "DeviceUptime";
			public const string LAST_KNOWN_SERVER_TIME = "NtpTime";
		}

		#endregion // Enums, Events, Delegates, etc...

		#region Fields, Properties, etc...

		private static Action m_Callback;
		private static DateTime m_LastKnownDeviceTime;
		private static DateTime m_LastKnownServerTime;
		private static DateTime m_PreviousDateTime;
		private ValidatedTimeConfiguration m_Configuration;
		private static event Action m_InternetTimeReceived;
		/// <summary>
		/// Subscribers added before internet time arrives are stored and called on each later
		/// result; once m_HasInternetTime is set, a new subscriber is called at once and not
		/// stored.
		/// </summary>
		public static event Action InternetTimeReceived
		{
			add
			{
				if (!m_HasInternetTime)
				{
					m_InternetTimeReceived += value;
				}
				else
				{
					value();
				}
			}
			remove
			{
				m_InternetTimeReceived -= value;
			}
		}

		public static DateTime BestEstimateTime { get { return GetBestEstimateTime(); } }
		public static DateTime CurrentTime { get { return GetCurrentTime(); } }

		private static DateTime LastKnownDeviceTime { get { return m_LastKnownDeviceTime; } set { SetLastKnownDeviceTime(value); } }
		private static DateTime LastKnownServerTime { get { return m_LastKnownServerTime; } set { SetLastKnownServerTime(value); } }
		public static TimeSpan MarginOfError { get { return m_MarginOfError; } set { m_MarginOfError = value; } }

		/// <summary>
		/// The 12-hour default holds only until Initialize copies the configured ErrorMargin;
		/// OnConfigurationUpdated overwrites it on later updates.
		/// </summary>
		private static TimeSpan m_MarginOfError = new TimeSpan(12, 0, 0);

		public static bool HasInternetTime { get { return GetHasInternetTime(); } }
		private static bool m_HasInternetTime;

		/// <summary>
		/// Set when a network result is accepted; Update consumes it on its next run to fire and
		/// clear the pending callback.
		/// </summary>
		private static bool m_InternetBecameAvailable;

		public static bool IsValid
		{
			get
			{
				// The returned value includes m_HasInternetTime, so once network time has arrived
				// this reads true.
				m_IsTimeValid = IsTimeValid(false);
				return m_IsTimeValid;
			}
		}
		private static bool m_IsTimeValid;

		private static long LastKnownDeviceUptime { get { return GetLastKnownDeviceUptime(); } set { SetLastKnownDeviceUptime(value); } }

		private static long m_LastKnownDeviceUptime;
		/// <summary>
		/// Refreshed only by CacheDeviceUptime, and every uptime read here uses this snapshot, so
		/// estimates do not advance between refreshes.
		/// </summary>
		private static long m_CachedDeviceUptime;

		#endregion // Fields, Properties, etc...

		#region Methods

		#region Event Handlers

		/// <summary>
		/// Gaining focus refreshes the uptime snapshot.
		/// </summary>
		private void OnApplicationFocus(bool hasFocus) { if (hasFocus) { CacheDeviceUptime(); } }

		private static void OnApplicationPause(bool isPaused) { if (!isPaused) { GetInternetTime(); } }

		private void OnDisable() { if (!BudgeInternetReachability.IsInstanceNull) { BudgeInternetReachability.Instance.UnRegisterCallback(OnInternetStatusChanged); } }

		private void OnEnable() { BudgeInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged); }

		private void Update()
		{
			// m_PreviousDateTime starts at DateTime.MinValue, so on the first Update the forward
			// gap spans the calendar from year 1 and normally exceeds the margin, forcing a check.
			bool isTimeGoingBackward = (DateTime.Now < m_PreviousDateTime);
			bool isForwardExceedsErrorMargin = ((DateTime.Now - m_PreviousDateTime) > MarginOfError);

			if (isTimeGoingBackward || isForwardExceedsErrorMargin)
			{
				IsTimeValid(true);
			}

			m_PreviousDateTime = DateTime.Now;

			if (m_InternetBecameAvailable)
			{
				OnInternetTimeBecameAvailable();
				m_InternetBecameAvailable = false;
			}
		}

		#endregion // Event Handlers

		#region Helper Methods

		protected override void Initialize()
		{
			base.Initialize();

			m_Configuration = DynamicConfiguration.Create<ValidatedTimeConfiguration>();
			// Subscribing before Load means an update raised during Load also reaches
			// OnConfigurationUpdated.
			m_Configuration.UpdatedFromSwrve += OnConfigurationUpdated;
			m_Configuration.Load();

			MarginOfError = m_Configuration.ErrorMargin;

			// The keys are registered as encrypted before LoadSavedValues reads them.
			AddEncryptedSaveManagerKey(SaveManagerKeys.LAST_KNOWN_SERVER_TIME);
			AddEncryptedSaveManagerKey(SaveManagerKeys.LAST_KNOWN_DEVICE_TIME);
			AddEncryptedSaveManagerKey(SaveManagerKeys.LAST_KNOWN_DEVICE_UPTIME);
			AddEncryptedSaveManagerKey(SaveManagerKeys.IS_VALID_TIME);
			
			LoadSavedValues();
			GetInternetTime();
		}

		/// <summary>
		/// Unity calls this after the first scene loads, so the singleton is set up without any
		/// caller touching it.
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		private static void PrewarmValidatedTime()
		{
			PrewarmInstance();
		}

		public static void CacheDeviceUptime() { m_CachedDeviceUptime = Utils.GetDeviceUptime(); }

		private static void AddEncryptedSaveManagerKey(string key) { SaveManager.Instance.AddEncryptedKey(key); }

		/// <summary>
		/// Compares the absolute difference, and equal times pass. With a 12-hour margin, 10:00 and
		/// 21:59 pass, while 10:00 and 22:01 fail.
		/// </summary>
		private static bool ApproximatelyEquals(DateTime a, DateTime b, TimeSpan margin)
		{
			var returnVal = true;

			if (a > b)
			{
				returnVal = (a - b) <= margin;
			}
			else if (b > a)
			{
				returnVal = (b - a) <= margin;
			}

			return returnVal;
		}

		/// <summary>
		/// Uptime lower than the saved anchor means the device restarted, so the anchor is cleared
		/// and the offset-corrected device clock is used. Otherwise, with server time 10:00 saved
		/// at uptime 5000000 and uptime now 5600000, the result is 10:10 (uptime is in milliseconds).
		/// </summary>
		private static DateTime GetBestEstimateTime()
		{
			var deviceUptime = GetDeviceUptime();

			if (LastKnownDeviceUptime > deviceUptime)
			{
				// Setting through the property also saves 0, so HasBestEstimateTime stays false
				// until the next accepted network result.
				LastKnownDeviceUptime = 0;
				return GetDeviceTime();
			}

			var result = GetLastKnownServerTime();
			var elapsedTime = deviceUptime - LastKnownDeviceUptime;

			if ((elapsedTime > 0) || (result != default(DateTime)))
			{
				result = result.AddMilliseconds(elapsedTime);
			}

			return result;
		}

		private static DateTime GetDeviceTime()
		{
			var offset = new TimeSpan();

			// Device 12:05 saved against server 12:00 gives +5 minutes, which is taken off
			// DateTime.Now.
			if (LastKnownDeviceTime != default(DateTime) && LastKnownServerTime != default(DateTime))
			{
				offset = (LastKnownDeviceTime - LastKnownServerTime);
			}

			return DateTime.Now - offset;
		}

		private static long GetDeviceUptime() { return m_CachedDeviceUptime; }

		private static void GetInternetTime(Action callback = null)
		{
			CacheDeviceUptime();

			if (IsInternetReachable())
			{
				// Any earlier pending callback is replaced; with no network the callback runs
				// immediately, without a time update.
				m_Callback = callback;
				RequestInternetTime(OnInternetTimeReceived);
			}
			else if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Without both anchors, CurrentTime falls back to the offset-corrected device clock.
		/// </summary>
		private static bool HasBestEstimateTime() { return (LastKnownServerTime != default(DateTime)) && (LastKnownDeviceUptime != 0); }

		private static bool IsInRange(DateTime time, DateTime min, DateTime max) { return (time >= min) && (time <= max); }

		private static bool IsTimeValid(bool force = false)
		{
			var isTimeValid = m_IsTimeValid;

			// Invalid is sticky: once false, only a forced call from a clock jump in Update or a
			// new network result recomputes it. The saved flag leaves out m_HasInternetTime.
			if (isTimeValid || force)
			{
				isTimeValid = (IsWithinMarginOfError() && !WasDeviceTimeModified());
				SaveValue(SaveManagerKeys.IS_VALID_TIME, isTimeValid);
			}

			return (m_HasInternetTime || isTimeValid);
		}

		private static bool IsWithinMarginOfError()
		{
			var returnVal = true;

			// A saved time fails only when it is later than CurrentTime plus the margin, and
			// earlier times always pass. With a 24-hour margin and CurrentTime at noon Monday, a
			// server time of 13:00 Tuesday fails.
			var earlyTime = (CurrentTime - MarginOfError);
			var lateTime = (CurrentTime + MarginOfError);

			returnVal &= ((LastKnownServerTime < earlyTime) || IsInRange(LastKnownServerTime, earlyTime, lateTime));
			returnVal &= ((LastKnownDeviceTime < earlyTime) || IsInRange(LastKnownDeviceTime, earlyTime, lateTime));

			return returnVal;
		}

		private static void LoadSavedValues()
		{
			m_LastKnownDeviceTime = GetLastKnownDeviceTime();
			m_LastKnownServerTime = GetLastKnownServerTime();

			// An unparsable saved uptime falls back to the cached uptime, and the validity flag
			// defaults to true when nothing was saved.
			var lastUptime = SaveManager.Instance.Load(SaveManagerKeys.LAST_KNOWN_DEVICE_UPTIME, 0L.ToString());
			if (!long.TryParse(lastUptime, out m_LastKnownDeviceUptime))
			{
				m_LastKnownDeviceUptime = GetDeviceUptime();
			}

			m_IsTimeValid = SaveManager.Instance.Load(SaveManagerKeys.IS_VALID_TIME, true);
		}

		private static void OnInternetStatusChanged(bool isReachable) { if (isReachable) { GetInternetTime(); } }

		private static void OnInternetTimeBecameAvailable() { if (m_Callback != null) { m_Callback(); m_Callback = null; } }

		private static void OnInternetTimeReceived(DateTime internetTime)
		{
			m_HasInternetTime = true;

			// A result is accepted when it is newer than the saved server time, or when no earlier
			// accepted result is still waiting for Update; otherwise the anchors are left alone.
			if (internetTime.ToLocalTime() > LastKnownServerTime || !m_InternetBecameAvailable)
			{
				LastKnownServerTime = internetTime.ToLocalTime();
				// The three anchors are taken together so that uptime elapsed from this moment can
				// later be added to the server time.
				LastKnownDeviceUptime = GetDeviceUptime();
				LastKnownDeviceTime = DateTime.Now;
				m_IsTimeValid = IsTimeValid(true);
				m_InternetBecameAvailable = true;
			}

			// Fires for every received result, accepted or not, only while Application.isPlaying,
			// and subscribers stay registered afterwards.
			if ((m_InternetTimeReceived != null) && Application.isPlaying)
			{
				m_InternetTimeReceived();
			}
		}
		#endregion // Helper Methods

		#region Getters

		private static DateTime GetCurrentTime()
		{
			if (HasBestEstimateTime())
			{
				return GetBestEstimateTime();
			}

			return GetDeviceTime();
		}

		private static bool GetHasInternetTime()
		{
			var returnVal = m_HasInternetTime;
			// Uptime must have advanced past the anchor. Right after a result, when the cached
			// uptime equals the anchor, or after a restart, this reads false.
			return returnVal & (GetDeviceUptime() > LastKnownDeviceUptime);
		}

		private static DateTime GetLastKnownDeviceTime()
		{
			if (m_LastKnownDeviceTime == default(DateTime))
			{
				m_LastKnownDeviceTime = LoadDateTime(SaveManagerKeys.LAST_KNOWN_DEVICE_TIME);
			}

			return m_LastKnownDeviceTime;
		}

		private static DateTime GetLastKnownServerTime()
		{
			if (m_LastKnownServerTime == default(DateTime))
			{
				m_LastKnownServerTime = LoadDateTime(SaveManagerKeys.LAST_KNOWN_SERVER_TIME);
			}

			return m_LastKnownServerTime;
		}

		private static bool IsInternetReachable() { return BudgeInternetReachability.Instance.IsInternetReachable; }

		private static DateTime LoadDateTime(string key)
		{
			// Times are written with ToString and read with DateTime.Parse, both in the current
			// culture's format; a missing key parses back to DateTime.MinValue, which equals
			// default(DateTime).
			var defaultTimeStamp = DateTime.MinValue.ToString();
			var timeStamp = SaveManager.Instance.Load(key, defaultTimeStamp);
			return DateTime.Parse(timeStamp);
		}

		private static void RequestInternetTime(Action<DateTime> onResponseReceived) { NTPTime.RequestInternetTime(onResponseReceived); }

		// Save any primitive type.
		private static void SaveValue(string key, object value)
		{
			if (value is bool)
			{
				// Booleans are stored as 0 or 1; other values use their ToString form.
				value = ((bool)value == false) ? 0 : 1;
			}

			SaveManager.Instance.SaveThreadSafe(key, value.ToString());
		}

		private static void SetLastKnownDeviceTime(DateTime value)
		{
			m_LastKnownDeviceTime = value;
			SaveValue(SaveManagerKeys.LAST_KNOWN_DEVICE_TIME, value);
		}

		private static void SetLastKnownDeviceUptime(long value)
		{
			m_LastKnownDeviceUptime = value;
			SaveValue(SaveManagerKeys.LAST_KNOWN_DEVICE_UPTIME, value);
		}

		private static void SetLastKnownServerTime(DateTime value)
		{
			m_LastKnownServerTime = value;
			SaveValue(SaveManagerKeys.LAST_KNOWN_SERVER_TIME, value);
		}

		private static bool WasDeviceTimeModified()
		{
			var returnVal = false;

			if (HasInternetTime || ((LastKnownServerTime != DateTime.MinValue) && (LastKnownDeviceTime != DateTime.MinValue)))
			{
				// The first test compares device and server time at the last sync. The second
				// compares the estimate with the offset-corrected clock now. For example, after a
				// sync at 10:00 with zero offset, one hour of uptime gives 11:00; a clock moved to
				// 14:00 leaves a 3-hour gap, which is flagged when the margin is under 3 hours.
				returnVal |= !ApproximatelyEquals(LastKnownServerTime, LastKnownDeviceTime, MarginOfError);
				returnVal |= !ApproximatelyEquals(GetBestEstimateTime(), GetDeviceTime(), MarginOfError);
			}

			return returnVal;
		}

		private void OnConfigurationUpdated(DynamicConfiguration configuration)
		{
			var validatedTimeConfiguration = (configuration as ValidatedTimeConfiguration);
			if (validatedTimeConfiguration != null)
			{
				MarginOfError = validatedTimeConfiguration.ErrorMargin;
			}
		}

		private static long GetLastKnownDeviceUptime()
		{
			// Negative values are clamped to 0 in memory only; the saved value is not rewritten.
			if (m_LastKnownDeviceUptime < 0)
			{
				m_LastKnownDeviceUptime = 0;
			}

			return m_LastKnownDeviceUptime;
		}

		#endregion // Getters

		#endregion // Methods
	}
}
