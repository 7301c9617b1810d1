using TelraTia.Configurations;

namespace TelraTia.BelnoTra.Configurations
{
    /// <summary>
    /// The UI kit's app-wide configuration, read from its asset at DynamicConfigs/BelnoTra when one
    /// is there; it holds no values yet, and no server updates it.
    /// </summary>
    public class BelnoTraConfiguration : DynamicConfiguration
    {
        public override void Load()
        {
        }
    }
}
