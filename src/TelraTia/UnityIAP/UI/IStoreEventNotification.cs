namespace TelraTia.UnityIAP.UI
{
    /// <summary>
    /// What the player is shown for a store event (a dialog or the busy indicator).
    /// </summary>
    public interface IStoreEventNotification
    {
        /// <summary>
        /// True while it is shown.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// False when it has nothing to show.
        /// </summary>
        bool ShouldBeDisplayed { get; }

        void Show();

        void Hide();
    }
}
