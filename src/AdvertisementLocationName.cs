/*
 * Holds the ad placement names as string constants. Being const, each value is copied into the
 * calling code when it is compiled, so changing one means rebuilding every assembly that reads it.
 */
using UnityEngine;

public static class AdvertisementLocationName
{
    public const string INTRO_VIDEO = "IntroVideo";
    public const string LAUNCH = "Launch";
    public const string MAIN_MENU = "MainMenu";
    public const string HOME_BUTTON = "HomeButton";
    public const string IN_GAME = "InGame";
    public const string PARENT = "Parent";
    public const string PAYOFF = "Payoff";
    
    public const string ACTIVITY = "Activity";
    public const string MOREAPPS = "MoreApps";
    public const string REWARD = "Reward";

	public const string DEFAULT = "Default";
}
