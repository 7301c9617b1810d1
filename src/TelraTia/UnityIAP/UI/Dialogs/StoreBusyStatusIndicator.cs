namespace TelraTia.UnityIAP.UI.Dialogs
{
    /// <summary>
    /// The device's busy spinner, shown while the store waits for the billing; touches are not
    /// handled meanwhile.
    /// </summary>
    public class StoreBusyStatusIndicator : IStoreEventNotification
    {
        private bool m_IsActive;

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        public bool ShouldBeDisplayed
        {
            get { return true; }
        }

        public void Show()
        {
            m_IsActive = true;
            Utils.ShowSpinner(true);
        }

        public void Hide()
        {
            m_IsActive = false;
            Utils.ShowSpinner(false);
        }
    }
}
