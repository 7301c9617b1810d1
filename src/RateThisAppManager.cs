using UnityEngine;

/// <summary>
/// Asks the player to rate the game: after every third completed payoff, until the player chose to
/// rate it, the rate-this-app dialog opens over the menu (its confirm goes through the age gate).
/// Rating opens the game's store page.
/// </summary>
public class RateThisAppManager : SingletonComponent<RateThisAppManager>
{
	private const int LEVELS_BETWEEN_POPUPS = 3;
	private const string RATED_KEY = "RateThisApp_Rated";
	private const string STORE_PAGE_URL = "market://details?id=";

	/// <summary>
	/// Opens the rate-this-app dialog when it is due; true when it opened.
	/// </summary>
	public bool TriggerPopup()
	{
		int levelCount = SaveManager.Instance.Load("LEVELCOMPLETE_COUNT", 0);
		if (SaveManager.Instance.Load(RATED_KEY, false) || levelCount % LEVELS_BETWEEN_POPUPS != 0)
		{
			return false;
		}
		new TelraTia.RateThisApp.RateThisAppDialogBuilder().Show();
		return true;
	}

	/// <summary>
	/// The player chose to rate the game: the popup stops and the store page opens.
	/// </summary>
	public void HandleRateItPressed()
	{
		SaveManager.Instance.Save(RATED_KEY, true);
		Application.OpenURL(STORE_PAGE_URL + Application.identifier);
	}
}
