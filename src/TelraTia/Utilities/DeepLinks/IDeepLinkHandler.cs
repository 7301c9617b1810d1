namespace TelraTia.Utilities.DeepLinks
{
	/// <summary>
	/// Marks a class whose static [DeepLink] methods handle deep links; DeepLinkHandler
	/// finds them by reflection.
	/// </summary>
	public interface IDeepLinkHandler
	{
	}
}
