namespace TelraTia.MoreApps
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Shows the more-apps (cross-promotion) button of a location, a prefab made once per location
	/// and kept across scenes; one location's button shows at a time.
	/// </summary>
	public class MoreAppsManager : SingletonComponent<MoreAppsManager>
	{
		private readonly Dictionary<string, GameObject> m_Buttons = new Dictionary<string, GameObject>();

		public void ShowMoreAppsButton(string location, string prefabPath)
		{
			HideMoreAppsButton();
			GameObject button;
			if (!m_Buttons.TryGetValue(location, out button))
			{
				button = (GameObject)Instantiate(Resources.Load(prefabPath), transform);
				m_Buttons[location] = button;
			}
			button.SetActive(true);
		}

		public void HideMoreAppsButton()
		{
			foreach (GameObject button in m_Buttons.Values)
			{
				button.SetActive(false);
			}
		}

		/// <summary>
		/// Hides the button without waiting for anything, as a closing view needs.
		/// </summary>
		public void HideMoreAppsButtonImmediately(bool immediately)
		{
			HideMoreAppsButton();
		}
	}
}
