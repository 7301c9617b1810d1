using Swrve.Messaging;

/// <summary>
/// Helper class to handle all the Swrve in app messages/messages. The class will pause the game on showing and resume
/// the game on dismiss. The class will also disable the game's touch handling while a message is shown
/// </summary>
public class CustomMessageListener : ISwrveMessageListener
{
    /// <summary>
    /// Set only when this listener turned touches off, so OnDismiss never re-enables input that was
    /// already disabled elsewhere.
    /// </summary>
    private bool disabledTouchesBySwrve = false;
    private bool isPausedBySwrve = false;

    /// <summary>
    /// Registers a listener with the Swrve SDK once the first scene is loaded.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void RegisterWithSwrve()
    {
        SwrveComponent.Instance.SDK.GlobalMessageListener = new CustomMessageListener();
    }

    #region ISwrveMessageListener Definition

    public void OnShow(SwrveMessageFormat format)
    {
        // Pauses only if the game is not paused already, so dismissing a message cannot resume a
        // pause the player started.
        if (!PauseManager.Instance.IsPaused)
        {
            isPausedBySwrve = true;
            PauseManager.Instance.Pause();
        }

        if (SingletonComponent<TouchManager>.Instance.IsHandlingTouches)
        {
            disabledTouchesBySwrve = true;
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        }
    }

    public void OnShowing(SwrveMessageFormat format)
    {
    }

    public void OnDismiss(SwrveMessageFormat format)
    {
        if (isPausedBySwrve)
        {
            // Cleared before resuming so a repeated dismiss does nothing.
            isPausedBySwrve = false;
            PauseManager.Instance.Resume();
        }

        if (disabledTouchesBySwrve)
        {
            disabledTouchesBySwrve = false;
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
        }
    }

    #endregion
}
