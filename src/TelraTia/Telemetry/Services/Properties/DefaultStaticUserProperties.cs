/*
 * Builds a fresh dictionary of default user properties, holding the app version from Unity and the
 * device name from Utils, each time KeyValuePairs is read, keyed by the nested Keys constants.
 */
using System.Collections.Generic;

namespace TelraTia.Telemetry.Services.Properties {
	public static class DefaultStaticUserProperties {
		//-----------------------
		// PUBLIC
		//-----------------------
		public static IDictionary<string, string> KeyValuePairs { get { return GetKeyValuePairs(); } }

		private static IDictionary<string, string> GetKeyValuePairs() {
			// A new dictionary is built on every read, so callers can change it without affecting
			// later reads.
			var pairs = new Dictionary<string, string>();
			pairs.Add(Keys.APP_VERSION, UnityEngine.Application.version);
			pairs.Add(Keys.DEVICE_NAME, Utils.GetDeviceName());
			return pairs;
		}

		//-----------------------
		// NESTED TYPES
		//-----------------------
		public static class Keys {
			public const string APP_VERSION = "APP_VERSION";
			public const string DEVICE_NAME = "DEVICE_NAME";
		}

	}
}
