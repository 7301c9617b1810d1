// Stand-in for the Unity engine: the renderer. There is no picture; the scene is printed as text:
// the screen's orientation, then each active object with its position, what it shows, its texture
// tiling and its scale when not 1.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.StandIn
{
    /// <summary>A component that shows something: a text, a sprite, an image.</summary>
    internal interface IShown
    {
        string Shown { get; }
    }

    public static class SceneDump
    {
        /// <summary>How the output names an asset: its Resources path, else its name.</summary>
        internal static string AssetName(Object asset)
        {
            return asset.m_ResourcePath ?? asset.name;
        }

        /// <summary>A text as one quoted line.</summary>
        internal static string Quoted(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
        }

        /// <summary>
        /// The screen's orientation (under auto-rotation, the device's, which follows the screen's
        /// shape), then one line per active object, indented by depth: name, world position, what
        /// it shows.
        /// </summary>
        public static List<string> Lines()
        {
            string orientation = Screen.orientation == ScreenOrientation.AutoRotation ? "AutoRotation (" + Input.deviceOrientation + ")" : Screen.orientation.ToString();
            var lines = new List<string> { "orientation=" + orientation };
            foreach (GameObject root in Engine.Roots())
            {
                Add(root.transform, 0, lines);
            }
            return lines;
        }

        /// <summary>The value as the screen shows it: two decimals, no minus zero.</summary>
        private static float Shown(float value)
        {
            return (float)System.Math.Round(value, 2) + 0f;
        }

        private static void Add(Transform t, int depth, List<string> lines)
        {
            if (!t.gameObject.activeSelf || (t.gameObject.hideFlags & HideFlags.HideInHierarchy) != 0) return;
            Vector3 p = t.position;
            string line = new string(' ', depth * 2) + t.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", Shown(p.x), Shown(p.y));
            foreach (IShown shown in t.gameObject.m_Components.OfType<IShown>())
            {
                if (shown is Behaviour b && !b.enabled) continue;
                string s = shown.Shown;
                if (!string.IsNullOrEmpty(s)) line += " " + s;
            }
            foreach (Renderer renderer in t.gameObject.m_Components.OfType<Renderer>())
            {
                Vector2 tiling = renderer.Tiling;
                if (renderer.enabled && (tiling.x != 1f || tiling.y != 1f)) line += string.Format(CultureInfo.InvariantCulture, " tiling=({0:0.##}, {1:0.##})", tiling.x, tiling.y);
            }
            Vector3 scale = t.lossyScale;
            if (scale.x != 1f || scale.y != 1f) line += string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", scale.x, scale.y);
            lines.Add(line);
            foreach (Transform child in t.m_Children.ToArray())
            {
                Add(child, depth + 1, lines);
            }
        }
    }
}
