// The start's builders for the ads, the back key, the camera permission guide and the objects that
// fit the screen: the launch scene's persistent ad centre and back-key router, the title screen's
// banner and channel buttons, and the guide's scene.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The art's 1024x768 pixels in world units of a camera 10 units high.</summary>
        private static readonly Vector2 WorldArtSize = new Vector2(40f / 3f, 10f);

        private static void RegisterAds()
        {
            SceneManager.Register("PermissionsGuide", BuildPermissionsGuide);
        }

        /// <summary>
        /// The launch scene's persistent objects: the ad centre, the back-key router, Umeng's session
        /// hook and the orientation set-up; the back key closes the terms page.
        /// </summary>
        private static void BuildLaunchAds(GameObject termsPage)
        {
            Build.Object<EscpaceQuit>("EscpaceQuit");
            Build.Object<UmengAndroidLifeCycleCallBack>("UmengAndroidLifeCycleCallBack");
            Build.Object<OrientationSetup>("OrientationSetup").m_AllowedOrientation = OrientationSetup.Orientation.All;
            AddBackKeyAction(termsPage, () => termsPage.SetActive(false));

            Canvas canvas = new GameObject("ADS_Center", typeof(RectTransform)).AddComponent<Canvas>();
            canvas.sortingOrder = 100;
            GameObject tip = Build.Rect("TipPanl", canvas.transform, new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(700f, 400f)).gameObject;
            tip.SetActive(false);
            tip.AddComponent<Image>();
            tip.AddComponent<TipPanl>();
            tip.AddComponent<Native_Start>();
            tip.AddComponent<Native_End>();
            AddBackKeyAction(tip, () => tip.SetActive(false));
            Build.Text("Title", tip.transform, new Vector2(0f, 100f), string.Empty);
            PersistentCalls.Add(Build.Button("Yes", tip.transform, new Vector2(-150f, -50f), "Yes").onClick, () => tip.SetActive(false));
            PersistentCalls.Add(Build.Button("No", tip.transform, new Vector2(150f, -50f), "No").onClick, () => tip.SetActive(false));
            canvas.gameObject.AddComponent<ADS_Center>()._TipPanl = tip;
        }

        /// <summary>The panel registers with the back-key router, which runs the action while it shows.</summary>
        private static void AddBackKeyAction(GameObject panel, UnityAction action)
        {
            PersistentCalls.Add(panel.AddComponent<AddPanlToEscpaceQuit>().ExecuteAction, action);
        }

        /// <summary>
        /// The title screen's top banner and the channel's privacy, exit and more-games buttons, kept
        /// to the screen's top corners and bottom right; the background fits the resolution.
        /// </summary>
        private static void BuildTitleAds(Transform title)
        {
            Build.Set(Build.Object<MyBanner>("TopBanner", title), "pos", "top");
            title.Find("Background").gameObject.AddComponent<ScaleToResolution>();

            var channel = Build.Object<Yinsi_Exit_MoreApp>("ChannelButtons", title);
            GameObject privacy = ChannelButton("Privacy", 0, channel.transform, new Vector3(-5.5f, 4f, 0f));
            GameObject exit = ChannelButton("Exit", 1, channel.transform, new Vector3(5.5f, 4f, 0f));
            foreach (GameObject corner in new[] { privacy, exit })
            {
                var reposition = corner.AddComponent<RepositionToResizeCam>();
                reposition.m_Camera = Camera.main;
                reposition.m_RepositionAxis = RepositionToResizeCam.eAxis.X_ONLY;
                reposition.m_UseAbsolutePosition = true;
                reposition.m_DefaultSize = WorldArtSize;
            }
            GameObject more = ChannelButton("MoreGames", 2, channel.transform, Vector3.zero);
            more.AddComponent<SetPosByScreen>().offset = new Vector2(-1.5f, 1f);
            Build.Set(channel, "yinsiObj", privacy);
            Build.Set(channel, "exitObj", exit);
            Build.Set(channel, "moreAppObj", more);
        }

        /// <summary>A channel button (0 privacy, 1 exit, 2 more games), smaller on wide screens.</summary>
        private static GameObject ChannelButton(string name, int id, Transform parent, Vector3 position)
        {
            GameObject button = Build.Sprite(name, parent, position, "UI/Channel/" + name, new Vector2(1.5f, 1f));
            Build.Set(button.AddComponent<OvBtn>(), "btnID", id);
            var wide = new ScaleByDeviceScreenRatioData { m_Name = "Wide", m_ScreenRatio = 1.5f, m_ScaleRatio = 0.8f };
            Build.Set(button.AddComponent<ScaleByDeviceScreenRatio>(), "m_ScreenRatioData", new[] { wide });
            return button;
        }

        /// <summary>
        /// The camera permission guide over its interface camera (one unit a point of the 1024x768
        /// art): the backdrop fitting the screen, the touch blockers around the OS dialog and the
        /// arrow to its OK button. The banner hides while it shows.
        /// </summary>
        private static void BuildPermissionsGuide()
        {
            Camera camera = Build.Object<Camera>("GUI Camera", null, new Vector3(0f, 0f, -10f));
            camera.orthographic = true;
            camera.orthographicSize = 384f;
            camera.depth = 1f;
            camera.gameObject.AddComponent<ManagedCamera>().m_CameraName = CameraManager.GUI_CAMERA_NAME;

            GameObject root = Build.Object("PermissionsGuide");
            root.AddComponent<Banner_Point>();
            GameObject backdrop = Build.Object("Backdrop", root.transform, new Vector3(0f, 0f, 1f));
            backdrop.transform.localScale = new Vector3(1024f, 768f, 1f);
            backdrop.AddComponent<MeshRenderer>();
            backdrop.AddComponent<ScaleToResolution>();
            backdrop.AddComponent<RendererRatioToUV>();
            var guide = root.AddComponent<PermissionsGuide>();
            guide.m_TopText = Build.Object<BoxCollider>("TopText", root.transform);
            guide.m_LeftText = Build.Object<BoxCollider>("LeftText", root.transform);
            guide.m_RightText = Build.Object<BoxCollider>("RightText", root.transform);
            guide.m_BottomText = Build.Object<BoxCollider>("BottomText", root.transform);
            guide.m_Arrow = Build.Object("Arrow", root.transform);
            guide.m_Arrow.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Permissions/arrow");
        }
    }
}
