/*
 * Backs the voiceovers toggle with UserPreferences.VoiceoversEnabled, so the switch shows the
 * stored value when it wakes and writes every change back.
 */
using TelraTia.Settings.Configurations;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>
    /// A settings section for changing voiceovers on/off.
    /// </summary>
    public class VoiceoversSection : ToggleSwitchSection
    {
        #region Methods

        protected override bool LoadState()
        {
            return UserPreferences.VoiceoversEnabled;
        }

        /// <summary>
        /// Called with the switch's new value each time it changes, while the section's delegates
        /// are registered.
        /// </summary>
        protected override void SaveState(bool isOn)
        {
            UserPreferences.VoiceoversEnabled = isOn;
        }

        #endregion Methods
    }
}
