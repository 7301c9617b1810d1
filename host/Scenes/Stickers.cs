// The start's builders for the sticker game sample: its scene (camera, background, stage, the
// save/load/delete/choose-texture buttons wired to the sample, two background textures) and the
// sticker prefabs, which a finger drags and two fingers pinch and turn.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        private static void RegisterStickers()
        {
            SceneManager.Register("StickerSample", BuildStickerSample);
            foreach (string sticker in new[] { "Star", "Heart" })
            {
                Resources.RegisterPrefab("Prefabs/Stickers/" + sticker, () => Build.Sprite(sticker, null, Vector3.zero, "Stickers/" + sticker, Vector2.one).AddComponent<TransformableController>().gameObject);
            }
        }

        private static void BuildStickerSample()
        {
            if (Camera.main == null) Build.Camera();
            var sample = Build.Object<StickerGameModuleExample>("StickerSample");
            sample.m_Textures.Add(Resources.Load<Texture2D>("Stickers/Backgrounds/Beach"));
            sample.m_Textures.Add(Resources.Load<Texture2D>("Stickers/Backgrounds/Park"));
            GameObject background = Build.Object("Background", sample.transform, new Vector3(0f, 0f, 1f));
            Build.Set(Build.Object<StickerGameManager>("StickerGameManager", sample.transform), "m_Background", background.AddComponent<MeshRenderer>());
            Build.Object<StickerOnStageManager>("Stage", sample.transform);
            string[] buttons = { "Save", "Load", "Delete", "ChooseTexture" };
            for (int i = 0; i < buttons.Length; i++)
            {
                UIButton button = Build.Sprite(buttons[i], sample.transform, new Vector3(-6f + 4f * i, -4f, 0f), "UI/Stickers/" + buttons[i], new Vector2(2f, 1f)).AddComponent<UIButton>();
                button.m_UIButtonID = i;
                button.RegisterObserver(sample);
            }
        }
    }
}
