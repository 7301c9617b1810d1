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
using TelraTia.Utilities;

namespace Host
{
    public static class Program
    {
        private static string s_FirstScene = Scenes.First;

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
                    case "--locale": SetLocale(args[++i]); break;
                    case "--scene": s_FirstScene = args[++i]; break;
                    case "--uptime": NativeDevice.SetUptime(double.Parse(args[++i], CultureInfo.InvariantCulture)); break;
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

        /// <summary>
        /// The device's locale ("fr_FR") and, from its language part, the system language; Chinese is
        /// simplified or traditional by the locale's script, as a phone reports it.
        /// </summary>
        private static void SetLocale(string locale)
        {
            NativeLocaleSDK.NativeLocale.Locale = locale;
            UnityEngine.Purchasing.BillingService.StoreLocale = locale;
            var culture = new CultureInfo(locale.Replace('_', '-'));
            string language = culture.TwoLetterISOLanguageName != "zh" ? new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName
                : culture.Parent.Name == "zh-Hans" ? "ChineseSimplified" : "ChineseTraditional";
            Application.systemLanguage = Enum.TryParse(language, out SystemLanguage systemLanguage) ? systemLanguage : SystemLanguage.Unknown;
        }

        /// <summary>Registers the builders, runs the initializers and loads the first scene.</summary>
        public static void Start()
        {
            Scenes.Register();
            NativeNetwork.Start();
            Assembly[] game = { typeof(TelraTia.ProgressionCalculator).Assembly };
            Engine.RunInitializers(game, RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(s_FirstScene);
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
                    case "tap":
                        Tap(words);
                        break;
                    case "drag":
                        Drag(words);
                        break;
                    case "touch":
                        Touch(words);
                        break;
                    case "key":
                        Key(words[1]);
                        break;
                    case "pause":
                        Engine.Pause(true);
                        break;
                    case "resume":
                        Engine.Pause(false);
                        break;
                    case "quit":
                        Engine.Quit();
                        break;
                    case "url":
                        NativeApp.OpenUrl(string.Join(" ", words, 1, words.Length - 1));
                        break;
                    case "time":
                        Engine.Print(string.Format(CultureInfo.InvariantCulture, "[time] {0:yyyy-MM-dd HH:mm:ss} valid={1} internet={2}",
                            ValidatedTime.CurrentTime, ValidatedTime.IsValid, ValidatedTime.HasInternetTime));
                        break;
                    case "swrve":
                        SwrveMessage(words);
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
            Frames(Math.Max(1, (int)Math.Round(seconds / UnityEngine.Time.Step)));
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.Step();
            }
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        private static bool IsNumber(string word)
        {
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float unused);
        }

        /// <summary>An object name (it may hold spaces) from words[1] up to the given number of trailing numbers.</summary>
        private static string NameBefore(string[] words, int numbers)
        {
            return string.Join(" ", words, 1, words.Length - 1 - numbers);
        }

        /// <summary>The screen point of the active object of that name, or null (printed) when there is none.</summary>
        private static Vector2? PointOf(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Engine.Print("[host] no active object named " + name);
                return null;
            }
            Vector2? point = HostInput.ScreenPointOf(go);
            if (point == null) Engine.Print("[host] no camera sees " + name);
            return point;
        }

        /// <summary>`tap NAME` or `tap X Y`: finger 0 goes down, stays a frame, and comes up.</summary>
        private static void Tap(string[] words)
        {
            Vector2? point = words.Length == 3 && IsNumber(words[1]) && IsNumber(words[2])
                ? new Vector2(Number(words[1]), Number(words[2]))
                : PointOf(NameBefore(words, 0));
            if (point == null) return;
            HostInput.Touch(0, TouchPhase.Began, point.Value);
            Frames(2);
            HostInput.Touch(0, TouchPhase.Ended, point.Value);
            Frames(1);
        }

        /// <summary>`drag NAME X Y [S]`: finger 0 presses on the object, moves to the point over S seconds and comes up.</summary>
        private static void Drag(string[] words)
        {
            // With three trailing numbers, the last is the time, unless the name then finds nothing.
            int n = words.Length;
            bool timed = n >= 5 && IsNumber(words[n - 3]) && GameObject.Find(NameBefore(words, 3)) != null;
            int numbers = timed ? 3 : 2;
            Vector2? from = PointOf(NameBefore(words, numbers));
            if (from == null) return;
            var to = new Vector2(Number(words[n - numbers]), Number(words[n - numbers + 1]));
            int steps = Math.Max(1, (int)Math.Round((timed ? Number(words[n - 1]) : 0.5f) / UnityEngine.Time.Step));
            HostInput.Touch(0, TouchPhase.Began, from.Value);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                HostInput.Touch(0, TouchPhase.Moved, Vector2.Lerp(from.Value, to, i / (float)steps));
                Frames(1);
            }
            HostInput.Touch(0, TouchPhase.Ended, to);
            Frames(1);
        }

        /// <summary>`touch FINGER down|move|up X Y`: one finger of a gesture, applied on the next frame.</summary>
        private static void Touch(string[] words)
        {
            TouchPhase phase;
            switch (words[2])
            {
                case "down": phase = TouchPhase.Began; break;
                case "move": phase = TouchPhase.Moved; break;
                case "up": phase = TouchPhase.Ended; break;
                default:
                    Engine.Print("[host] touch takes down, move or up, not " + words[2]);
                    return;
            }
            HostInput.Touch(int.Parse(words[1], CultureInfo.InvariantCulture), phase, new Vector2(Number(words[3]), Number(words[4])));
        }

        /// <summary>`swrve show` or `swrve dismiss`: Swrve shows an in-app message, or the player closes it.</summary>
        private static void SwrveMessage(string[] words)
        {
            string what = words.Length > 1 ? words[1] : string.Empty;
            if (what == "show")
            {
                SwrveComponent.Instance.SDK.ShowMessage();
            }
            else if (what == "dismiss")
            {
                SwrveComponent.Instance.SDK.DismissMessage();
            }
            else
            {
                Engine.Print("[host] swrve takes show or dismiss, not " + what);
            }
        }

        /// <summary>`key KEYCODE`: the key is down for a frame and up the next.</summary>
        private static void Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key))
            {
                Engine.Print("[host] unknown key " + name);
                return;
            }
            HostInput.Key(key, true);
            HostInput.Key(key, false);
            Frames(2);
        }
    }
}
