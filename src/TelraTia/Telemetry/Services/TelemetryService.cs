/*
 * Abstract Unity component that telemetry back ends derive from. Subclasses supply a Name and
 * implement timed events and user property calls, while the base keeps enable, debug and logging
 * flags. Initialize runs once and builds a per-service save key.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Telemetry.Services.Properties;

namespace TelraTia.Telemetry.Services {
	public abstract class TelemetryService : MonoBehaviour {
		//-----------------------
		// CONSTANTS
		//-----------------------
		private const string DEBUG_TAG = "TELEMETRY_SERVICE";

		//-----------------------
		// PROPERTIES
		//-----------------------
		public bool IsEnabled { get { return m_IsEnabled; } set { m_IsEnabled = value; } }
		public abstract string Name { get; }

		//-----------------------
		// VARIABLES
		//-----------------------
		protected bool m_IsDebugEnabled;
		/// <summary>
		/// Services start enabled until IsEnabled is set to false.
		/// </summary>
		protected bool m_IsEnabled = true;
		protected bool m_IsInitialized;
		protected bool m_IsLoggingEnabled;
		protected string m_SaveManagerKey;

		//-----------------------
		// PUBLIC
		//-----------------------
		public virtual void Initialize(string saveManagerKey) {
			// Later calls are ignored, so the key from the first call is kept.
			if(!m_IsInitialized) {
				// For example, prefix "Save_" with Name "Remote" gives "Save_Remote", so services
				// sharing one prefix still get distinct keys.
				m_SaveManagerKey = string.Format("{0}{1}", saveManagerKey, Name);
				m_IsInitialized = true;
			}
		}

		//-----------------------
		// EVENTS
		//-----------------------
		public abstract void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null);
		public abstract void RemoveUserProperty(string key);
		public abstract void SetUserProperty(string key, string value);
		public abstract void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null);
		public abstract void UpdateUserProperties();
	}
}
