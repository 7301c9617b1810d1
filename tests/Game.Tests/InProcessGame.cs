using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Game.Tests
{
    /// <summary>
    /// The game started once in this process, seeded as the start program seeds it, and left at the
    /// consent dialog, for the calls that no start command makes (the tip panel, a paid purchase).
    /// Every test that runs game or engine code in this process derives from InProcessTest, so it
    /// starts from that state whatever ran before it.
    /// </summary>
    internal static class InProcessGame
    {
        private static readonly List<string> s_Output = new List<string>();
        private static readonly Action<string> s_HostOutput = Engine.Output;
        private static string s_DataDir;
        private static HashSet<GameObject> s_Roots;
        private static readonly List<Scene> s_Scenes = new List<Scene>();

        /// <summary>Starts the game if need be; each test then begins seeded, on the game's data folder, in English.</summary>
        public static void Begin()
        {
            Engine.Output = s_Output.Add;
            if (s_Roots == null)
            {
                s_DataDir = HostRun.NewDataDir();
                Application.persistentDataPath = s_DataDir;
                UnityEngine.Random.InitState(1);
                Program.Start();
                s_Roots = new HashSet<GameObject>(Engine.Roots());
                SceneManager.sceneLoaded += (scene, mode) => s_Scenes.Add(scene);
            }
            Application.persistentDataPath = s_DataDir;
            UnityEngine.Random.InitState(1);
            LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.English);
            s_Output.Clear();
        }

        /// <summary>
        /// Puts the game back as Begin found it, also after a failed test: closes the views that
        /// the test opened, unloads its scenes and destroys the objects that it made or left; a
        /// manager that it replaced on another data folder comes back on the game's.
        /// </summary>
        public static void End()
        {
            for (int i = 0; i < 5 && FlowManager.Instance.CurrentView != null; i++)
            {
                FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
                Run("wait 1");
            }
            foreach (Scene scene in s_Scenes)
            {
                SceneManager.UnloadSceneAsync(scene);
            }
            s_Scenes.Clear();
            Run("wait 0.1");
            foreach (GameObject root in Engine.Roots().Where(root => !s_Roots.Contains(root)))
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
            Application.persistentDataPath = s_DataDir;
            File.Delete(Path.Combine(s_DataDir, "CytarenSdk.json"));
            File.Delete(Path.Combine(s_DataDir, "NativeWebView.json"));
            Engine.Output = s_HostOutput;
        }

        /// <summary>Runs the commands and returns what the game printed since the last run.</summary>
        public static string Run(params string[] commands)
        {
            // Taken back each time: other tests point the output elsewhere.
            Engine.Output = s_Output.Add;
            Program.Run(new StringReader(string.Join("\n", commands)));
            string output = string.Join("\n", s_Output) + "\n";
            s_Output.Clear();
            return output;
        }

        /// <summary>Sets the channel ad SDK's channel and no-ads flag.</summary>
        public static void SetChannel(string channel, bool noAds = false)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "CytarenSdk.json"), $"{{\"channel\": \"{channel}\", \"noAds\": {(noAds ? "true" : "false")}}}");
        }
    }

    /// <summary>A test in the in-process game: it begins from the game as started and leaves it so.</summary>
    public abstract class InProcessTest : IDisposable
    {
        protected InProcessTest()
        {
            InProcessGame.Begin();
        }

        public virtual void Dispose()
        {
            InProcessGame.End();
        }
    }
}
