namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// A part of the settings screen that takes the screen's configuration.
    /// </summary>
    public interface ISettingsConfigurable
    {
        SettingsConfiguration Configuration { set; }
    }
}
