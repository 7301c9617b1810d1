using System;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// The gate's keys: each released key reports its value; a locked keypad takes no taps.
    /// </summary>
    public interface IAgeGateKeypad
    {
        event Action<string> ButtonReleased;

        bool IsInteractable { set; }
    }
}
