using UnityEngine;

/// <summary>
/// Used for telemetry tracking of buttons in the main menu.
/// </summary>
public class MainMenuTelemetryButtonHook : TelemetryButtonHook
{
    /// <summary>
    /// Each value selects which telemetry call OnButtonFired makes; a value with no branch there
    /// sends nothing.
    /// </summary>
    public enum eType
    {
        SETTINGS,
        STORE
    }

    public eType m_Type;

    /// <summary>
    /// Call the relevant telemetry method based on the type.
    /// </summary>
    protected override void OnButtonFired()
    {
        // Only SETTINGS and STORE report; any other type leaves the tap untracked.
        if (m_Type == eType.SETTINGS)
        {
            Telemetry.HomeScreenSettingsClicked();
        }
        else if (m_Type == eType.STORE)
        {
            Telemetry.HomeScreenStoreButtonClicked();
        }
    }
}
