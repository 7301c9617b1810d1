/// <summary>
/// The game's ad requests, over the channel's ad SDK.
/// </summary>
public static class AdvertisementHelper
{
	/// <summary>
	/// Shows an interstitial at the location ("Launch", "MainMenu", "HomeButton"); all locations
	/// show the channel's one interstitial.
	/// </summary>
	public static void ShowInterstitial(string location)
	{
		CytarenSdk.Instance.ShowInterstitial();
	}
}
