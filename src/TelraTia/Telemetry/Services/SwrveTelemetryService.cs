using System.Collections.Generic;

namespace TelraTia.Telemetry.Services
{
	/// <summary>
	/// Swrve telemetry service: keeps the user properties and sends them to Swrve. Swrve has no
	/// timed events, so those calls do nothing.
	/// </summary>
	public class SwrveTelemetryService : TelemetryService
	{
		public const string SERVICE_NAME = "Swrve";

		private static readonly Dictionary<string, string> m_UserProperties = new Dictionary<string, string>();

		/// <summary>
		/// The user properties Swrve gets: the live dictionary, not a copy.
		/// </summary>
		public static Dictionary<string, string> UserProperties
		{
			get { return m_UserProperties; }
		}

		public override string Name
		{
			get { return SERVICE_NAME; }
		}

		public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
		{
		}

		public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
		{
		}

		public override void RemoveUserProperty(string key)
		{
			m_UserProperties.Remove(key);
		}

		public override void SetUserProperty(string key, string value)
		{
			m_UserProperties[key] = value;
		}

		/// <summary>
		/// Sends the user properties to Swrve.
		/// </summary>
		public override void UpdateUserProperties()
		{
			SwrveComponent.Instance.SDK.UserUpdate(m_UserProperties);
		}
	}
}
