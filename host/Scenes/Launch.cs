// The start's builders for the launch scene and the title screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        private static void RegisterLaunch()
        {
            SceneManager.Register("TitleScreen", BuildTitleScreen);
            SceneManager.Register("IntroMovie", BuildIntroMovie);
        }

        /// <summary>
        /// The world and interface cameras with the touch manager that hits through both, the
        /// start-up notice, the privacy consent dialog and the launcher that shows them in turn
        /// before the flow starts.
        /// </summary>
        private static void BuildLaunch()
        {
            Camera main = Build.Camera();
            main.cullingMask = ~(1 << Build.GuiLayer);
            Camera gui = Build.GuiCamera();
            Build.Set(Build.Object<TouchManager>("TouchManager"), "m_Cameras", new List<Camera> { main, gui });
            Canvas canvas = Build.Canvas("LaunchCanvas");

            var warning = Build.Rect("Warning", canvas.transform, new Vector2(640f, 360f), new Vector2(1280f, 720f)).gameObject.AddComponent<Warning>();
            warning.warningLand = Build.Rect("WarningLand", warning.transform, Vector2.zero, new Vector2(1280f, 720f)).gameObject;
            warning.ruanzhu_text = Build.Text("Notice", warning.warningLand.transform, Vector2.zero, "Notice");
            warning.warningPort = Build.Rect("WarningPort", warning.transform, Vector2.zero, new Vector2(720f, 1280f)).gameObject;
            warning.gongsi_text = Build.Text("Notice", warning.warningPort.transform, Vector2.zero, "Notice");

            var protocol = Build.Rect("Protocol", canvas.transform, new Vector2(640f, 360f), new Vector2(1280f, 720f)).gameObject.AddComponent<ProtocolController>();
            protocol.bg = Build.Rect("Background", protocol.transform, Vector2.zero, new Vector2(1280f, 720f)).gameObject;
            protocol.bg.AddComponent<UnityEngine.UI.Image>();
            protocol.bg.SetActive(false);
            protocol.Dialog = Build.Rect("Dialog", protocol.transform, Vector2.zero, new Vector2(800f, 500f)).gameObject;
            Build.Text("Message", protocol.Dialog.transform, new Vector2(0f, 120f), "Privacy policy and user agreement");
            protocol.TextButton = Build.Button("Terms", protocol.Dialog.transform, new Vector2(0f, 20f), "Read the terms");
            protocol.RefuseButton = Build.Button("Refuse", protocol.Dialog.transform, new Vector2(-150f, -150f), "Refuse");
            protocol.AcceptButton = Build.Button("Accept", protocol.Dialog.transform, new Vector2(150f, -150f), "Accept");
            protocol.Dialog.SetActive(false);
            protocol.Content = Build.Rect("Content", protocol.transform, Vector2.zero, new Vector2(1280f, 720f)).gameObject;
            Build.Text("Terms", protocol.Content.transform, new Vector2(0f, 200f), "Terms");
            protocol.ReturnButton = Build.Button("Return", protocol.Content.transform, new Vector2(0f, -250f), "Return");
            protocol.Content.SetActive(false);

            Build.Object<Launcher>("Launcher").m_Notice = warning.gameObject;

            // Ads and back key (Ads.cs): the persistent ad centre and back-key router; the back key
            // closes the terms page.
            BuildLaunchAds(protocol.Content);
        }

        /// <summary>The title screen view, the game's name in the player's language, and its Play button.</summary>
        private static void BuildTitleScreen()
        {
            var title = Build.Object<TitleScreen>("TitleScreen");
            Build.Sprite("Background", title.transform, new Vector3(0f, 0f, 1f), "UI/TitleScreen/background", Vector2.zero).GetComponent<BoxCollider>().enabled = false;
            Build.Sprite("Logo", title.transform, new Vector3(0f, 2f, 0f), "UI/TitleScreen/logo", Vector2.zero).GetComponent<BoxCollider>().enabled = false;
            TextMesh name = Build.Object<TextMesh>("Title", title.transform, new Vector3(0f, 0.5f, 0f));
            name.font = Resources.Load<Font>(TextFont);
            name.anchor = TextAnchor.MiddleCenter;
            name.characterSize = 0.5f;
            LocalizedText text = name.gameObject.AddComponent<LocalizedText>();
            text.m_LocalizedKey = "APP_TITLE";
            text.m_DefaultText = "Puppy Palace";
            text.m_MaxWidth = 8f;
            text.m_CharacterSizeMin = 0.3f;
            name.gameObject.AddComponent<LocalizedFontText>();
            title.m_PlayButton = Build.Sprite("Play", title.transform, new Vector3(0f, -2f, 0f), "UI/TitleScreen/play", new Vector2(2f, 1f)).AddComponent<UIButton>();

            // Ads and channel buttons (Ads.cs).
            BuildTitleAds(title.transform);
        }

        /// <summary>
        /// The intro movie's view, named as the skip button looks it up, with the skip button over
        /// the movie.
        /// </summary>
        private static void BuildIntroMovie()
        {
            var view = Build.Object<NativeMoviePlayerView>("NativeMoviePlayer");
            var skip = Build.Object<NativeMoviePlayerSkipComponent>("Skip", view.transform);
            UIButton button = Build.Sprite("SkipButton", skip.transform, new Vector3(4f, -2f, -1f), "UI/Movie/skip", new Vector2(1.5f, 1f)).AddComponent<UIButton>();
            Build.Set(skip, "m_Button", button);
        }
    }
}
