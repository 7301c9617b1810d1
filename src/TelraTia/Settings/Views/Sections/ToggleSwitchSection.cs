using TelraTia.BelnoTra;
using UnityEngine;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>
    /// A settings section containing toggle switches.
    /// </summary>
    public abstract class ToggleSwitchSection : SettingsSection
    {
        #region Inspector Properties

        [SerializeField]
        [Header("Audio Section")]
        private BUIToggleSwitch m_ToggleSwitch = null;

        #endregion Inspector Properties

        #region Methods

        /// <summary>
        /// Loads the toggle state.
        /// </summary>
        /// <returns>
        /// The toggle state.
        /// </returns>
        protected abstract bool LoadState();

        /// <summary>
        /// Saves the toggle state.
        /// </summary>
        /// <param name="isOn">
        /// The toggle state.
        /// </param>
        protected abstract void SaveState(bool isOn);

        /// <summary>
        /// The switch is set from the stored preference before any delegate is registered here, so
        /// this initial assignment is not written back through SaveState.
        /// </summary>
        private void Awake()
        {
            if (null != m_ToggleSwitch)
            {
                m_ToggleSwitch.isOn = LoadState();
            }
        }

        protected override void RegisterDelegates()
        {
            base.RegisterDelegates();

            if (null != m_ToggleSwitch)
            {
                // Every user change to the switch is persisted immediately; the handler is removed
                // again in UnregisterDelegates so a pair is always matched.
                m_ToggleSwitch.ValueChanged += SaveState;
            }
        }

        protected override void UnregisterDelegates()
        {
            base.UnregisterDelegates();

            if (null != m_ToggleSwitch)
            {
                m_ToggleSwitch.ValueChanged -= SaveState;
            }
        }

        #endregion Methods
    }
}
