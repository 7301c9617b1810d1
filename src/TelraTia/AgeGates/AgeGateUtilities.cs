namespace TelraTia.AgeGates
{
    /// <summary>
    /// Helpers of the age gate.
    /// </summary>
    public static class AgeGateUtilities
    {
        /// <summary>
        /// The string of the key in the player's language; empty without a localization manager.
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            string result = string.Empty;
            if (!LocalizationManager.IsInstanceNull && !string.IsNullOrEmpty(key))
            {
                result = LocalizationManager.Instance.GetLocalizedString(key);
            }
            return result;
        }
    }
}
