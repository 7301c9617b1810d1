using System;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// A BelnoTra button as its effects hear it: pressed when a finger goes down on it, released
    /// when the finger lifts over it.
    /// </summary>
    public interface IBUIButton
    {
        event Action<IBUIButton> ButtonPressed;

        event Action<IBUIButton> ButtonReleased;
    }
}
