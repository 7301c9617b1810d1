using System.Collections;

namespace TelraTia.Configurations.JSON
{
    /// <summary>
    /// A page address per language from a JSON configuration: {"EN": "https://...", "FR": ...}.
    /// </summary>
    public class LocalizedUrl
    {
        private const string FALLBACK_LANGUAGE = "EN";

        private Hashtable m_Urls = new Hashtable();

        /// <summary>
        /// The address in the player's language, else the English one; empty when neither is given.
        /// </summary>
        public string Url
        {
            get
            {
                string language = LocalizationManager.IsInstanceNull ? FALLBACK_LANGUAGE : LocalizationManager.Instance.Language;
                return (m_Urls[language] ?? m_Urls[FALLBACK_LANGUAGE] ?? string.Empty) as string;
            }
        }

        public void Load(Hashtable json)
        {
            m_Urls = json;
        }
    }
}
