// The start: plays the Unity engine's part. It sets up the engine stand-in, registers the scene and
// prefab builders, runs the [RuntimeInitializeOnLoadMethod]s, loads the first scene and runs frames,
// reading one command a line from a script file or standard input.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "data");
            string script = null;
            int seed = 1;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": dataDir = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--screen":
                        string[] size = args[++i].Split('x');
                        Screen.SetResolution(int.Parse(size[0], CultureInfo.InvariantCulture), int.Parse(size[1], CultureInfo.InvariantCulture), true);
                        break;
                    default: script = args[i]; break;
                }
            }
            Application.persistentDataPath = dataDir;
            UnityEngine.Random.InitState(seed);

            Start();
            TextReader input = script == null ? Console.In : new StreamReader(script);
            return Run(input);
        }

        /// <summary>Registers the builders, runs the initializers and loads the first scene.</summary>
        public static void Start()
        {
            Scenes.Register();
            Assembly[] game = { typeof(TelraTia.ProgressionCalculator).Assembly };
            Engine.RunInitializers(game, RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(Scenes.First);
            SceneManager.RunPendingLoads();
            Engine.RunInitializers(game, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        /// <summary>Runs the commands until the script ends, `quit`, or the game quits.</summary>
        public static int Run(TextReader input)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Engine.Print("> " + line.Trim());
                switch (words[0])
                {
                    case "wait":
                        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "screen":
                        foreach (string shown in SceneDump.Lines()) Engine.Print(shown);
                        break;
                    case "quit":
                        Engine.Quit();
                        break;
                    default:
                        Engine.Print("[host] unknown command: " + words[0]);
                        break;
                }
            }
            return 0;
        }

        /// <summary>Runs the frames of the given seconds, stopping if the game quits.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / UnityEngine.Time.Step));
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Step();
            }
        }
    }
}
