// The start's builder for the store scene: the store view over the menu, its background taking the
// taps that would reach the menu, a button per product (named after it, with its price text), the
// restore and close buttons.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private static void RegisterStore()
        {
            SceneManager.Register("Store", BuildStore);
        }

        private static void BuildStore()
        {
            var view = Build.Object<CustomStoreView>("StoreView", null, new Vector3(0f, 0f, -4f));
            Build.Sprite("Background", view.transform, new Vector3(0f, 0f, 0.5f), "UI/Store/background", new Vector2(18f, 10f)).AddComponent<UIButton>();
            string[] buttons = { "PuppiesPack", "ActivitiesPack", "RestoreButton", "CloseButton" };
            Vector3[] places = { new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(-6f, -3.5f, 0f), new Vector3(7.5f, 4f, 0f) };
            for (int i = 0; i < buttons.Length; i++)
            {
                GameObject button = Build.Sprite(buttons[i], view.transform, places[i], "UI/Store/" + buttons[i], new Vector2(2.5f, 1.5f));
                button.AddComponent<UIButton>();
                Build.Object<Text>("Label", button.transform, new Vector3(0f, -1f, 0f));
            }
        }
    }
}
