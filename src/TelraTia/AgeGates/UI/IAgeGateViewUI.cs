using System;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// The parts of the gate's screen that its opener turns on or off, and its close buttons.
    /// </summary>
    public interface IAgeGateViewUI
    {
        event Action CloseButtonAction;

        bool ShowChallengeMessage { set; }

        bool ShowCloseButton { set; }

        bool FullScreenCloseButtonEnabled { set; }

        bool ShowLeavingAppDisclaimer { set; }
    }
}
