namespace TelraTia.Voiceovers
{
    /// <summary>
    /// Holds whether voice-overs are on, the player's choice in the settings.
    /// </summary>
    public class VoiceoverManager
    {
        private static VoiceoverManager m_Instance;

        public static VoiceoverManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new VoiceoverManager();
                }
                return m_Instance;
            }
        }

        public bool IsEnabled { get; set; } = true;
    }
}
