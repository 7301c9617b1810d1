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

        private static bool s_Opened;

        /// <summary>The sample scene, opened once for the tests on a fresh device.</summary>
        private static void OpenSample()
        {
            if (s_Opened) return;
            s_Opened = true;
            Application.persistentDataPath = HostRun.NewDataDir();
            Host.Scenes.Register();
            SceneManager.LoadScene("StickerSample", LoadSceneMode.Additive);
            SceneManager.RunPendingLoads();
            Engine.Step();
        }

        private static void Touch(int finger, TouchPhase phase, Vector2 point)
        {
            HostInput.Touch(finger, phase, point);
            Engine.Step();
        }

        [Fact]
        public void AStickerIsDraggedThenPinchedAndTurnedWithinItsLimits()
        {
            OpenSample();
            Transform star = StickerOnStageManager.Instance.AddSticker("Star", Vector3.zero, 0f, 1f).transform;
            Engine.Step();
            Vector2 centre = HostInput.ScreenPointOf(star.gameObject).Value;

            Touch(0, TouchPhase.Began, centre);
            Touch(0, TouchPhase.Moved, centre + new Vector2(72f, 0f));
            Assert.Equal(1f, star.position.x, 2);

            Touch(1, TouchPhase.Began, centre + new Vector2(72f, 72f));
            Touch(1, TouchPhase.Moved, centre + new Vector2(144f, 72f));
            Assert.Equal(1.41f, star.localScale.x, 2);
            Assert.Equal(315f, star.localEulerAngles.z, 1);

            Touch(1, TouchPhase.Moved, centre + new Vector2(72f, 1000f));
            Assert.Equal(2f, star.localScale.x, 2);
            Touch(1, TouchPhase.Ended, centre + new Vector2(72f, 1000f));
            Touch(0, TouchPhase.Ended, centre + new Vector2(72f, 0f));
        }

        [Fact]
        public void TheSampleSavesClearsAndLoadsItsStickers()
        {
            OpenSample();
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
        }
    }
}
