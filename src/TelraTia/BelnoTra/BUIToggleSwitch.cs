using System;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// An on/off switch: a tap flips it, and each change raises ValueChanged with the new state.
    /// </summary>
    public class BUIToggleSwitch : Toggle
    {
        public event Action<bool> ValueChanged;

        protected override void Awake()
        {
            base.Awake();
            onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool isOn)
        {
            if (ValueChanged != null)
            {
                ValueChanged(isOn);
            }
        }
    }
}
