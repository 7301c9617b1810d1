// The start's builders for the activities' navigation tray, the activity scenes other than the
// toys' and the payoff screen.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        private const string SCROLL_DATA = "Prefabs/GameNavigation/";

        private static void RegisterActivities()
        {
            Resources.RegisterPrefab(SCROLL_DATA + "GameTrayUI", BuildGameTrayUI);
            ScrollData("Grooming", new string[0]);
            ScrollData("Photos", Items(typeof(PuppyPalaceEnums.ePhotoBackgroundsProps)));
            ScrollData("Food", Items(typeof(PuppyPalaceEnums.eFoods)));
            ScrollData("DressUp", Items(typeof(PuppyPalaceEnums.eClothing)));
            ScrollData("Toys", Items(typeof(PuppyPalaceEnums.eToys)));
            SceneManager.Register("Grooming", () => Activity<GroomingActivityView>("Grooming"));
            SceneManager.Register("Photos", () => Activity<PhotosActivityView>("Photos"));
            SceneManager.Register("Food", () => Activity<FoodActivityView>("Food"));
            SceneManager.Register("DressUp", () => Activity<DressUpActivityView>("DressUp"));
            SceneManager.Register("Payoff", BuildPayoff);
        }

        /// <summary>The item names of an enum, without NONE.</summary>
        private static string[] Items(Type items)
        {
            return Array.FindAll(Enum.GetNames(items), name => name != "NONE");
        }

        /// <summary>
        /// An activity's tray items, in pixels on the GUI layer: a 100-pixel sticker each, in a
        /// column from the top of the list.
        /// </summary>
        private static void ScrollData(string activity, string[] items)
        {
            Resources.RegisterPrefab(SCROLL_DATA + activity, () =>
            {
                GameObject data = Build.Object<ScrollData>(activity).gameObject;
                for (int i = 0; i < items.Length; i++)
                {
                    var item = Build.Object<ItemContainer>(items[i], data.transform, new Vector3(0f, 290f - 110f * i, 0f));
                    item.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
                    item.m_ItemId = items[i];
                    item.Item = Art("Sticker", item.transform, Vector3.zero, "UI/Tray/" + items[i]);
                    var dataItem = item.gameObject.AddComponent<ScrollDataItem>();
                    dataItem.m_ToBeDisplayed = item.Item;
                    Build.Set(item, "m_ScrollDataItem", dataItem);
                }
                Build.Layer(data, Build.GuiLayer);
                return data;
            });
        }

        /// <summary>A navigation button showing a sprite, 80 pixels wide.</summary>
        private static UIButton WorldButton(string name, Transform parent, Vector3 position)
        {
            return Build.Sprite(name, parent, position, "UI/Navigation/" + name, new Vector2(80f, 80f)).AddComponent<UIButton>();
        }

        /// <summary>
        /// The navigation, under the GUI camera in pixels: the tray on the left with its list, home
        /// and tray buttons, a button per activity. The list's touch area lies in front of its
        /// stickers, so that it sees a finger that begins on one (it passes touches on).
        /// </summary>
        private static GameObject BuildGameTrayUI()
        {
            var tray = Build.Object<GameTrayUI>("GameNavigation");
            tray.gameObject.AddComponent<ScrollItemAssetManager>();
            tray.m_OpenedPosition = new Vector3(-580f, 0f, -2f);
            tray.m_ClosedPosition = new Vector3(-735f, 0f, -2f);
            tray.m_Tray = Art("Tray", tray.transform, tray.m_OpenedPosition, "UI/Navigation/tray").transform;
            var list = Build.Object<ScrollableView>("List", tray.m_Tray);
            var view = list.gameObject.AddComponent<BoxCollider>();
            view.size = new Vector3(130f, 690f, 1f);
            view.center = new Vector3(0f, 0f, -1f);
            list.m_ScrollingObject = Build.Object("Content", list.transform);
            // Room for ten stickers, past the view's bottom.
            var content = list.m_ScrollingObject.AddComponent<BoxCollider>();
            content.size = new Vector3(110f, 1100f, 1f);
            content.center = new Vector3(0f, -205f, 0f);
            tray.m_ScrollView = list;
            tray.m_HomeButton = WorldButton("HomeButton", tray.transform, new Vector3(590f, 310f, -2f));
            tray.m_TrayButton = WorldButton("TrayButton", tray.transform, new Vector3(-480f, 310f, -2f));
            tray.m_ActivityButtons = new UIButton[5];
            for (int i = 0; i < 5; i++)
            {
                var activity = (PuppyPalaceEnums.eActivity)i;
                tray.m_ActivityButtons[i] = WorldButton(activity + "Button", tray.transform, new Vector3(230f + 86f * i, -317f, -2f));
                tray.m_ActivityButtons[i].m_UIButtonID = i;
            }
            Build.Layer(tray.gameObject, Build.GuiLayer);
            return tray.gameObject;
        }

        /// <summary>An activity view with its background, the dog's anchor, its tray items and its banner.</summary>
        private static T Activity<T>(string name) where T : ActivityView
        {
            var view = Build.Object<T>(name);
            Art("Background", view.transform, new Vector3(0f, 0f, 5f), "UI/" + name + "/background");
            view.m_DogAnchor = Build.Object("DogAnchor", view.transform, new Vector3(2.5f, -1.5f, 2f)).transform;
            view.m_DogAnchor.localScale = Vector3.one * 2.5f;
            view.m_ScrollDataPrefabPath = SCROLL_DATA + name;
            Build.Object<Banner_Start>("Banner", view.transform);
            return view;
        }

        /// <summary>The payoff: the puppy's picture (a sprite of the payoff atlas), the hearts and their sound, the big native ad for its first seconds.</summary>
        private static void BuildPayoff()
        {
            var payoff = Build.Object<PayoffView>("Payoff");
            Art("Background", payoff.transform, new Vector3(0f, 0f, 5f), "UI/Payoff/background");
            payoff.m_Character = Build.Object<BudgeSprite>("Character", payoff.transform);
            string[] dogs = { "pupcake", "scouty", "cinnapup", "pitterpatch", "henna", "marmelade", "chiffon", "tomtom" };
            Build.Set(payoff.m_Character, "m_SpriteAtlas", Array.ConvertAll(dogs, dog => Resources.Load<Sprite>("UI/Payoff/payoff_screen_" + dog)));
            payoff.m_Hearts = Animated(Build.Object("Hearts", payoff.transform, new Vector3(0f, 2f, -1f)), "hearts", false);
            payoff.m_SFX = Resources.Load<AudioClip>("Audio/SFX/Payoff/PP_SFX_Payoff");
            Build.Object<Native_Complete>("BigNative", payoff.transform).LoadTime = 2f;
        }
    }
}
