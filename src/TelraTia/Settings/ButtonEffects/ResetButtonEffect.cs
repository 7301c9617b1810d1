using TelraTia.BelnoTra;
using TelraTia.Settings.Configurations;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>
    /// The reset button: asks for confirmation, then clears the saved progress and preferences
    /// (purchases stay in the secure save file) and restores the default preferences.
    /// </summary>
    public class ResetButtonEffect : BUIButtonEffect
    {
        protected override void OnButtonReleased(IBUIButton button)
        {
            base.OnButtonReleased(button);
            new ResetHandler(SaveManager.Instance.Reset, UserPreferences.Load).ShowConfirmationPrompt();
        }
    }
}
