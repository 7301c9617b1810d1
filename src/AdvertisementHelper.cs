using System;
using TelraTia.AgeGates;

/// <summary>
/// The game's ad requests, over the channel's ad SDK, and the player's age as ads take it.
/// </summary>
public static class AdvertisementHelper
{
	/// <summary>
	/// Shows an interstitial at the location ("Launch", "MainMenu", "HomeButton"); all locations
	/// show the ad centre's interstitial, the kind that the channel uses.
	/// </summary>
	public static void ShowInterstitial(string location)
	{
		ADS_Center.Instance.ShowInterstitial();
	}

    private const int ADULTHOOD_AGE = 14;

    /// <summary>
    /// The age from which a player counts as an adult for ads; a birth-year gate's adult age.
    /// </summary>
    public static int AdulthoodAge()
    {
        return ADULTHOOD_AGE;
    }

    /// <summary>
    /// Saves under "UNDERAGE" whether the player, by the saved birth year (years only), is younger
    /// than AdulthoodAge; a player with no saved year counts as under age.
    /// </summary>
    public static void UpdateUnderageStatus()
    {
        int birthYear = SaveManager.Instance.Load(AgeGate.BIRTHYEAR_SAVE_KEY, DateTime.Now.Year);
        bool isUnderage = DateTime.Now.Year - birthYear < AdulthoodAge();
        SaveManager.Instance.Save(AgeGate.UNDERAGE_SAVE_KEY, isUnderage);
    }
}
