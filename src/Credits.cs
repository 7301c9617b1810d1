using TelraTia.Configurations;
using TelraTia.Settings.Credits;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The credits of the settings screen: the "Credits" configuration's text in a text box.
/// </summary>
public class Credits : MonoBehaviour
{
    /// <summary>
    /// The kinds of line of a credits list.
    /// </summary>
    public enum TextType
    {
        Image
    }

    [SerializeField]
    private Text m_Text;

    private void Awake()
    {
        CreditsConfiguration configuration = DynamicConfiguration.Create<CreditsConfiguration>();
        configuration.Load();
        m_Text.text = configuration.Content;
    }
}
