// The start's builders for localization: the font controller prefab, which gives the texts of a
// language the font that has its glyphs.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The font of the game's 3D texts.</summary>
        private const string TextFont = "Fonts/Text";

        /// <summary>The font with Chinese and Japanese glyphs, drawn smaller and a little higher.</summary>
        private const string CjkFont = "Fonts/TextCJK";

        private static void RegisterLocalization()
        {
            Resources.RegisterPrefab("Prefabs/LocalizedFontController", () =>
            {
                var controller = Build.Object<LocalizedFontController>("LocalizedFontController");
                foreach (string language in new[] { "JA", "ZH", "ZH_HANT" })
                {
                    controller.m_LocalizedFontDataList.Add(new LocalizedFontData
                    {
                        m_DefaultFont = Resources.Load<Font>(TextFont),
                        m_LocalizedFontKey = language,
                        m_LocalizedFont = Resources.Load<Font>(CjkFont),
                        m_LocalizedFontScale = 0.8f,
                        m_LocalizedOffset = new Vector3(0f, 0.1f, 0f)
                    });
                }
                return controller.gameObject;
            });
        }
    }
}
