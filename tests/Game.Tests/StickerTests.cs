using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class StickerTests
    {
        private static void Press(string buttonName)
        {
            GameObject.Find("StickerSample/" + buttonName).GetComponent<UIButton>().OnButtonFire();
        }

        private static string[] OnStage()
        {
            return StickerOnStageManager.Instance.Stickers.Select(s => s.name).ToArray();
        }

        [Fact]
        public void TheSampleSavesClearsAndLoadsItsStickers()
        {
            Application.persistentDataPath = HostRun.NewDataDir();
            Host.Scenes.Register();
            SceneManager.LoadScene("StickerSample", LoadSceneMode.Additive);
            SceneManager.RunPendingLoads();
            Engine.Step();
            StickerOnStageManager.Instance.AddSticker("Star", new Vector3(1f, 2f, 0f), 30f, 1.5f);
            StickerOnStageManager.Instance.AddSticker("Heart", new Vector3(-1f, 0f, 0f), 0f, 1f);
            Press("ChooseTexture");
            Texture background = GameObject.Find("StickerSample/Background").GetComponent<Renderer>().material.mainTexture;

            Press("Save");
            Press("Delete");
            Engine.Step();
            Assert.Empty(OnStage());
            Press("Load");

            Assert.Equal(new[] { "Star", "Heart" }, OnStage());
            Transform star = StickerOnStageManager.Instance.Stickers[0].transform;
            Assert.Equal(new Vector3(1f, 2f, 0f), star.position);
            Assert.Equal(1.5f, star.localScale.x);
            Assert.Equal(background.name, GameObject.Find("StickerSample/Background").GetComponent<Renderer>().material.mainTexture.name);
            SceneManager.UnloadSceneAsync("StickerSample");
        }
    }
}
