// The start's scene and prefab builders: each creates just the objects, components and references
// that the game's code looks up or binds, with blank art. This is Unity's scene loading, no more.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The scene the game starts in.</summary>
        public const string First = "Launch";

        public static void Register()
        {
            SceneManager.Register(First, BuildLaunch);
            RegisterLaunch();
            RegisterLocalization();
            RegisterAds();
            RegisterMenu();
            RegisterActivities();
            RegisterToys();
            RegisterStore();
            RegisterStickers();
            RegisterGrownUps();
        }
    }
}
