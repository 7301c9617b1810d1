using System;
using System.Globalization;
using UnityEngine;

namespace TelraTia.Swrve
{
	/// <summary>
	/// Swrve helpers for the debug overlay: the client ID, the A/B resource values and the
	/// resources page.
	/// </summary>
	public static class SwrveUtility
	{
		private const string CLIENT_ID_KEY = "SwrveUtility_ClientID";
		private const string RESOURCES_URI = "https://dashboard.swrve.com/";

		public static bool AreResourcesAvailable
		{
			get { return SwrveComponent.Instance.SDK.Initialised && SwrveComponent.Instance.SDK.ResourceManager != null; }
		}

		/// <summary>
		/// The ID the client reports to Swrve: the device's, unless randomized.
		/// </summary>
		public static string ClientID
		{
			get { return PlayerPrefs.GetString(CLIENT_ID_KEY, SystemInfo.deviceUniqueIdentifier); }
		}

		public static void RandomizeClientID()
		{
			PlayerPrefs.SetString(CLIENT_ID_KEY, Guid.NewGuid().ToString());
		}

		public static void ResetClientID()
		{
			PlayerPrefs.DeleteKey(CLIENT_ID_KEY);
		}

		public static void OpenResourcesURI()
		{
			Application.OpenURL(RESOURCES_URI);
		}

		/// <summary>
		/// The attribute of an A/B resource, or defaultValue when it is missing or not a T.
		/// </summary>
		public static T GetValue<T>(string resource, string attribute, T defaultValue)
		{
			var swrveResource = AreResourcesAvailable ? SwrveComponent.Instance.SDK.ResourceManager.GetResource(resource) : null;
			string value;
			if (swrveResource == null || !swrveResource.Attributes.TryGetValue(attribute, out value))
			{
				return defaultValue;
			}

			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return defaultValue;
			}
		}
	}
}
