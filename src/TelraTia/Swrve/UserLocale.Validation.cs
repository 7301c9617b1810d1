namespace TelraTia.Swrve
{
	public static partial class UserLocale
	{
		private const string EDITOR_LOCATION = "Editor";
		private const string UNKNOWN_LOCATION = "Unknown";

		/// <summary>
		/// A code is valid unless it is empty or a placeholder ("Editor", "Unknown").
		/// </summary>
		private static bool IsValidCountryCode(string countryCode)
		{
			return !string.IsNullOrEmpty(countryCode) && countryCode != EDITOR_LOCATION && countryCode != UNKNOWN_LOCATION;
		}
	}
}
