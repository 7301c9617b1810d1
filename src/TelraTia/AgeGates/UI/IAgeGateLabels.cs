namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// The gate's texts: the challenge's title and prompt, and what the player typed (or the
    /// result message).
    /// </summary>
    public interface IAgeGateLabels
    {
        string UserInput { set; }

        string ChallengePrompt { set; }

        string Title { set; }
    }
}
