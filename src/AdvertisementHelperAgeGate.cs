using System;
using TelraTia.AgeGates;

/// <summary>
/// The age gate's part of the ad helper: the age from which ads may be personalised, and the
/// player's under-age status from the birth year the gate saved.
/// </summary>
public partial class AdvertisementHelper
{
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
