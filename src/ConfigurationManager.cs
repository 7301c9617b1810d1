using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// The game's tuning values by key, from Configs/Configurations in Resources with the Swrve
/// resource of the same name laid over it. A key the file lacks gives the caller's default.
/// </summary>
public class ConfigurationManager
{
    private const string CONFIGURATION_KEY = "Configurations";

    private static ConfigurationManager m_Instance;

    private readonly JSONFile m_File;

    public static ConfigurationManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ConfigurationManager();
            }
            return m_Instance;
        }
    }

    private ConfigurationManager()
    {
        m_File = ScriptableObject.CreateInstance<JSONFile>();
        m_File.Initialize(JSONFile.DefaultPathWithKey(CONFIGURATION_KEY));
        m_File.UpdateFromSwrve();
    }

    public float GetFloatValue(string key, float defaultValue)
    {
        return m_File.GetFloatValue(key, defaultValue);
    }
}
