/// <summary>
/// Records analytics events for title, home, store, settings, rate-app, photo and more-apps
/// interactions by passing an event name to AlraRa.LogEvent. Initialize sets up a separate tracking
/// singleton with a key string. Methods that take a string append it to a fixed prefix, so each
/// distinct button, pack or result value becomes its own event name.
/// </summary>
public static class Telemetry
{
    public static bool GeneratorVersion3 = true;

    public static void Initialize()
    {
        FlurryTracking.Instance.Initialize("YOUR_FLURRY_API_KEY");
    }

    public static void TitleScreenAppear()
    {
        AlraRa.LogEvent("Title_Screen_Appears");
    }

    public static void TitleScreenButtonClicked(string buttonName)
    {
        // Example: a buttonName of Play produces the event Title_Screen_Button_Click_Play.
        string eventName = "Title_Screen_Button_Click_" + buttonName;
        AlraRa.LogEvent(eventName);
    }

    public static void HomeScreenSettingsClicked()
    {
        AlraRa.LogEvent("Homescreen_Settings_Button_Clicked");
    }

    public static void HomeScreenStoreButtonClicked()
    {
        AlraRa.LogEvent("Homescreen_Store_Button_Clicked");
    }

    public static void SettingsPageRateClicked()
    {
        AlraRa.LogEvent("Settings_Rate_Clicked");
    }

    public static void SettingsPageShareClicked()
    {
        AlraRa.LogEvent("Settings_Share_Clicked");
    }

    public static void StorePageBuyClicked(string packName)
    {
        string eventName = "Store_Buy_Clicked_" + packName;
        AlraRa.LogEvent(eventName);
    }

    public static void StorePageJoinBudgeClub()
    {
        AlraRa.LogEvent("Store_JoinBudge_Clicked");
    }

    public static void StoreNumberCodeNumberCodeAppear()
    {
        AlraRa.LogEvent("Store_NumberCode_Appear");
    }

    public static void StoreNumberCodeNumberCodeResult(string result)
    {
        // The result string is appended as given, so its exact spelling decides which event is
        // counted.
        string eventName = "Store_NumberCode_Result_" + result;
        AlraRa.LogEvent(eventName);
    }

    public static void RateAppPopUpAppear()
    {
        AlraRa.LogEvent("RateAppPopUp_Appear");
    }

    public static void RateAppPopUpAction(string buttonName)
    {
        string eventName = "RateAppPopUp_Action_" + buttonName;
        AlraRa.LogEvent(eventName);
    }

    public static void InGameIncentivisedRateAppObjectClicked()
    {
        AlraRa.LogEvent("InGame_IncentivisedRateApp_Clicked");
    }

    public static void InGamePhotoTaken()
    {
        AlraRa.LogEvent("InGame_PhotoTaken");
    }

    public static void InGamePhotoTakenAction(string buttonName)
    {
        // The event name uses Clicked rather than Action. For example, a buttonName of Email gives
        // InGame_PhotoTaken_Clicked_Email.
        string eventName = "InGame_PhotoTaken_Clicked_" + buttonName;
        AlraRa.LogEvent(eventName);
    }

    public static void InGamePhotoTakenEmailSent()
    {
        AlraRa.LogEvent("InGame_PhotoTaken_EmailSent");
    }

    public static void InGamePhotoTakenSaved()
    {
        AlraRa.LogEvent("InGame_PhotoTaken_PhotoSaved");
    }

    public static void MoreAppsNumberCodeAppear()
    {
        AlraRa.LogEvent("MoreApps_NumberCode_Appear");
    }

    public static void MoreAppsNumberCodeResult(string result)
    {
        // Mirrors the store number-code result event under the MoreApps prefix.
        string eventName = "MoreApps_NumberCode_Result_" + result;
        AlraRa.LogEvent(eventName);
    }
}
