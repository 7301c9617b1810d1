using UnityEngine;

namespace TelraTia.Localization
{
    /// <summary>
    /// Runs before the first scene loads, so its texts find the strings of the saved language, or
    /// of the device's language on the first run.
    /// </summary>
    internal static class LocalizationInitializer
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnApplicationLaunch()
        {
            LocalizationManager.Instance.InitWithSavedLanguage();
        }
    }
}
