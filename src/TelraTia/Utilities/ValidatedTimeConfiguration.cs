/*
 * Supplies ValidatedTime's error margin from remote configuration. On a JSON update, the
 * OfflineGracePeriod object's Days, Hours, Minutes and Seconds become a TimeSpan. When that lookup
 * yields null, the margin falls back to one day. A null file or value table leaves the current
 * margin unchanged.
 */
using UnityEngine;

using TelraTia.Configurations;
using TelraTia.JsonUtilities;

namespace TelraTia.Utilities
{
	public class ValidatedTimeConfiguration : SwrveDynamicConfiguration
	{
		private static class Keys
		{
			public const string ERROR_MARGIN = "OfflineGracePeriod";
		}

		private static class Defaults
		{
			public static readonly System.TimeSpan ERROR_MARGIN = new System.TimeSpan(1, 0, 0, 0);
		}

		#region Fields, Properties, etc...

		private System.TimeSpan m_ErrorMargin = Defaults.ERROR_MARGIN;

		public System.TimeSpan ErrorMargin { get { return m_ErrorMargin; } }

		protected override string Key { get { return "Configurations"; } }

		#endregion // Fields, Properties, etc...

		#region Methods

		#region Helper Methods

		protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
		{
			if (jsonFile != null)
			{
				var hashtable = jsonFile.Values;
				if (hashtable != null)
				{
					var offlineGracePeriodValue = hashtable.GetValue<System.Collections.Hashtable>(Keys.ERROR_MARGIN);
					m_ErrorMargin = ToTimeSpan(offlineGracePeriodValue, Defaults.ERROR_MARGIN);
				}
			}
		}

		#endregion // Helper Methods

		/// <summary>
		/// Example: Days 0, Hours 6, Minutes 30, Seconds 0 gives 06:30:00; a null table returns
		/// defaultValue.
		/// </summary>
		private static System.TimeSpan ToTimeSpan(System.Collections.Hashtable hashtable, System.TimeSpan defaultValue = default(System.TimeSpan))
		{
			var returnVal = defaultValue;

			if (hashtable != null)
			{
				int days = hashtable.GetValue<int>("Days");
				int hours = hashtable.GetValue<int>("Hours");
				int minutes = hashtable.GetValue<int>("Minutes");
				int seconds = hashtable.GetValue<int>("Seconds");
				returnVal = new System.TimeSpan(days, hours, minutes, seconds);
			}

			return returnVal;
		}

		#endregion // Methods
	}
}
