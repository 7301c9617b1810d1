using NativeLocaleSDK;
using UnityEngine;

/// <summary>
/// What the game needs to know of the device: its locale and language, and its screen.
/// </summary>
public class HardwareManager
{
    /// <summary>
    /// The short side, in pixels, from which a screen has four times the pixels of the base art.
    /// </summary>
    private const int FOUR_X_SHORT_SIDE = 1536;

    private static HardwareManager m_Instance;

    public static HardwareManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new HardwareManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The device locale in underscore form, such as "en_US".
    /// </summary>
    public string HardwareLocale
    {
        get { return NativeLocale.GetLocale(); }
    }

    /// <summary>
    /// The preferred language in hyphen form, such as "en-US" or "zh-Hant-HK".
    /// </summary>
    public string HardwareLanguage
    {
        get { return NativeLocale.GetPreferredLanguage(); }
    }

    /// <summary>
    /// The long side of the screen over the short side: 1280x720 gives 1.7778.
    /// </summary>
    public float ScreenRatio
    {
        get { return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height); }
    }

    public bool IsRunning4xResolution()
    {
        return Mathf.Min(Screen.width, Screen.height) >= FOUR_X_SHORT_SIDE;
    }
}
