using TelraTia.Configurations;
using TelraTia.JsonUtilities;

namespace TelraTia.AgeGates.Configurations
{
    /// <summary>
    /// The ages a birth-year gate accepts, from the "AgeGate" configuration (MinimumAge,
    /// MaximumAge), 0 to 114 until it gives others.
    /// </summary>
    public class AgeGateConfiguration : SwrveDynamicConfiguration
    {
        private int m_MinimumAge = 0;
        private int m_MaximumAge = 114;

        public int MinimumAge
        {
            get { return m_MinimumAge; }
        }

        public int MaximumAge
        {
            get { return m_MaximumAge; }
        }

        protected override string Key
        {
            get { return "AgeGate"; }
        }

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                m_MinimumAge = jsonFile.GetIntValue("MinimumAge", m_MinimumAge);
                m_MaximumAge = jsonFile.GetIntValue("MaximumAge", m_MaximumAge);
            }
        }
    }
}
