/*
 * Checks which language and font the game shows and how its strings are looked up. Some tests run
 * the whole game through HostRun with a --locale argument and a data folder, so saved preferences
 * and a SwrveResources.json file placed there carry across runs. Others call LocalizationManager
 * in process and step the engine to watch TextMesh components update, and several of these destroy
 * the objects they made.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : InProcessTest
    {
        /// <summary>
        /// Waits past the notice, accepts consent, dumps the screen with the title and quits.
        /// </summary>
        private static readonly string[] ToTitle = { "wait 4", "tap Accept", "wait 1", "screen", "quit" };

        /// <summary>
        /// ko_KR expects the default English title; for zh_CN and ko_KR only the text is checked,
        /// not the font.
        /// </summary>
        [Theory]
        [InlineData("fr_FR", "\"Le Palais des Chiots\" font=Fonts/Text\n")]
        [InlineData("ja_JP", "\"わんちゃんパレス\" font=Fonts/TextCJK\n")]
        [InlineData("zh_CN", "\"小狗宫殿\"")]
        [InlineData("ko_KR", "\"Puppy Palace\"")]
        public void TitleShowsTheDeviceLanguageItsDialectOrTheDefault(string locale, string shown)
        {
            var (code, output) = HostRun.Run(new[] { "--locale", locale }, HostRun.NewDataDir(), ToTitle);

            Assert.Equal(0, code);
            Assert.Contains("Title (0, ", output);
            // Carriage returns are dropped so the newline after the font name matches whatever
            // line endings the host writes.
            Assert.Contains("text=" + shown, output.Replace("\r", ""));
        }

        [Fact]
        public void AMainlandChineseDeviceKeepsTheSimplifiedLocale()
        {
            string data = HostRun.NewDataDir();
            HostRun.Run(new[] { "--locale", "zh_CN" }, data, "quit");

            string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"));
            // After only starting and quitting, the locale saved in PlayerPrefs.json is ZH_CN.
            Assert.Contains("\"LOCALIZATION_CUSTOM_LOCALE\":{\"string\":\"ZH_CN\"}", prefs);
        }

        [Fact]
        public void SwrveResourceOverridesAShownString()
        {
            string data = HostRun.NewDataDir();
            // A SwrveResources.json in the data folder replaces EN_APP_TITLE under the
            // LocalizationManager section.
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "SwrveResources.json"), "{\"LocalizationManager\": {\"EN_APP_TITLE\": \"Puppy Castle\"}}");

            var (code, output) = HostRun.Run(data, ToTitle);

            Assert.Contains("text=\"Puppy Castle\"", output);
        }

        [Fact]
        public void SavedLanguageWinsOverTheDeviceOnTheNextRunOnTheTitleAndTheMenuLogos()
        {
            string data = HostRun.NewDataDir();
            // The first run under fr_FR saves French; the second starts with de_DE but must keep
            // French on the title and on the menu's logo sprites.
            HostRun.Run(new[] { "--locale", "fr_FR" }, data, ToTitle);

            var (code, output) = HostRun.Run(new[] { "--locale", "de_DE" }, data, "wait 4", "screen", "tap Play", "wait 1", "tap SkipButton", "wait 2", "screen");

            Assert.Contains("text=\"Le Palais des Chiots\"", output);
            Assert.Contains("Logo (0, 3.9) sprite=UI/Menu/logo_FR", output);
            Assert.Contains("LogoText (0, 3.1) sprite=UI/Menu/logo_text_FR", output);
        }

        [Fact]
        public void ChangingTheLanguageRefreshesTheShownTitleItsFontAndSize()
        {
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.French);
            // Loads the title scene in process and steps once, so its texts wake in French.
            SceneManager.LoadScene("TitleScreen", LoadSceneMode.Additive);
            SceneManager.RunPendingLoads();
            Engine.Step();
            TextMesh title = GameObject.Find("Title").GetComponent<TextMesh>();
            Assert.Equal("Le Palais des Chiots", title.text);

            // Changing the language updates the title already shown at once, with a Spanish size
            // below the French 0.5.
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.Spanish);
            Assert.Equal("El Palacio de los Cachorros", title.text);
            Assert.InRange(title.characterSize, 0.3f, 0.49f);

            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.Japanese);
            // Two changes to the same language in a row must still end at the CJK font, a size of
            // 0.4 and a y of 0.6.
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.Japanese);
            Assert.Equal("わんちゃんパレス", title.text);
            Assert.Equal("TextCJK", title.font.name);
            Assert.Equal(0.4f, title.characterSize, 3);
            Assert.Equal(0.6f, title.transform.localPosition.y, 3);

            // Back in French, the default font, a size of 0.5 and a y of 0.5 return.
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.French);
            Assert.Equal("Text", title.font.name);
            Assert.Equal(0.5f, title.characterSize, 3);
            Assert.Equal(0.5f, title.transform.localPosition.y, 3);
        }

        [Fact]
        public void ASetSizeIsTakenWithoutALocalizedFontAndScaledByOne()
        {
            var text = new GameObject("Sized").AddComponent<TextMesh>();
            text.font = Resources.Load<Font>("Fonts/Text");
            // Without a localized font the set size is kept as it is: 0.3.
            text.gameObject.AddComponent<LocalizedFontText>().SetCharacterSize(0.3f);
            Assert.Equal(0.3f, text.characterSize, 3);

            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.Japanese);
            // Under Japanese the size becomes 0.24, that is 0.3 * 0.8.
            Assert.Equal(0.24f, text.characterSize, 3);
            Object.DestroyImmediate(text.gameObject);
        }

        [Fact]
        public void ATextWakingBeforeItsScenesFontControllerTakesItsFont()
        {
            // Removes the controller already present, so the one built in the scene below is the
            // only one.
            Object.DestroyImmediate(GameObject.Find("LocalizedFontController"));
            // The text and its LocalizedFontText are created before the controller, whose data
            // maps the Text font under key EN to TextCJK.
            SceneManager.Register("FontsFirst", () =>
            {
                var text = new GameObject("Text").AddComponent<TextMesh>();
                text.font = Resources.Load<Font>("Fonts/Text");
                text.gameObject.AddComponent<LocalizedFontText>();
                new GameObject("LocalizedFontController").AddComponent<LocalizedFontController>().m_LocalizedFontDataList.Add(
                    new LocalizedFontData { m_DefaultFont = text.font, m_LocalizedFontKey = "EN", m_LocalizedFont = Resources.Load<Font>("Fonts/TextCJK") });
            });
            SceneManager.LoadScene("FontsFirst", LoadSceneMode.Additive);
            SceneManager.RunPendingLoads();

            // The text still gets TextCJK, even though it woke before the controller existed.
            Assert.Equal("TextCJK", GameObject.Find("Text").GetComponent<TextMesh>().font.name);
        }

        [Fact]
        public void MissingKeyShowsTheDefaultTextOrTheKeyAndAreasWrap()
        {
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.French);
            var label = new GameObject("Label").AddComponent<LocalizedText>();
            label.m_LocalizedKey = "NO_SUCH_KEY";
            label.m_DefaultText = "Default";
            var missing = new GameObject("Missing").AddComponent<LocalizedTextArea>();
            missing.localizedKey = "NO_SUCH_KEY";
            var area = new GameObject("Area").AddComponent<LocalizedTextArea>();
            area.localizedKey = "RATE_THIS_APP_MSG";
            area.m_Width = 10f;
            // One engine step lets the three components set their text.
            Engine.Step();

            // A missing key shows the default text when one is given, and otherwise the key
            // itself.
            Assert.Equal("Default", label.GetComponent<TextMesh>().text);
            Assert.Equal("NO_SUCH_KEY", missing.GetComponent<TextMesh>().text);
            // A width of 10 forces line breaks; joined with spaces, the lines give back the French
            // message.
            string wrapped = area.GetComponent<TextMesh>().text;
            Assert.Contains("\n", wrapped);
            Assert.Equal("Vous aimez le Palais des Chiots ? Notez-le !", wrapped.Replace("\n", " "));
            Object.DestroyImmediate(label.gameObject);
            Object.DestroyImmediate(missing.gameObject);
            Object.DestroyImmediate(area.gameObject);
        }

        [Fact]
        public void PlatformStringsWinAndJapanesePunctuationGetsASpace()
        {
            LocalizationManager manager = LocalizationManager.Instance;
            manager.ChangeLanguageTo(SystemLanguage.Japanese);
            // The value of L_ANDROID holds a backslash and an n as two characters.
            manager.AddStringsFromLocalizedXMLFile("<s><LocalizedString><Key>K</Key><Value>plain</Value></LocalizedString>"
                + "<LocalizedString><Key>K_GOOGLEPLAY</Key><Value>store</Value></LocalizedString>"
                + "<LocalizedString><Key>K_ANDROID</Key><Value>android</Value></LocalizedString>"
                + "<LocalizedString><Key>L_ANDROID</Key><Value>a\\nb</Value></LocalizedString></s>");

            // K has a plain value, an Android value and a Google Play value; the Google Play one
            // is returned.
            Assert.Equal("store", manager.GetLocalizedString("K"));
            // L exists only with the Android suffix; it is still found by L, and its backslash-n
            // becomes a newline.
            Assert.Equal("a\nb", manager.GetLocalizedString("L"));
            // In Japanese, the message's final full stop is followed by a space.
            Assert.EndsWith("ですか？評価してください。 ", manager.GetLocalizedString("RATE_THIS_APP_MSG"));
        }
    }
}
