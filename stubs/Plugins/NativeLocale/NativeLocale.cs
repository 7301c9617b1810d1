// Stand-in for the native locale plugin, which asks the phone's OS for its region settings. The
// host sets the device locale with --locale (default en_US).
namespace NativeLocaleSDK
{
    /// <summary>The device's locale ("en_US"), preferred language ("en-US") and country ("US").</summary>
    public static class NativeLocale
    {
        public static string Locale { get; set; } = "en_US";

        public static string GetLocale()
        {
            return Locale;
        }

        public static string GetPreferredLanguage()
        {
            return Locale.Replace('_', '-');
        }

        public static string GetCountryCode()
        {
            int separator = Locale.LastIndexOf('_');
            return separator < 0 ? string.Empty : Locale.Substring(separator + 1);
        }
    }
}
