// Stand-in for the Unity engine: immediate-mode GUI and gizmos. The stand-in draws nothing, so
// these calls do nothing, and no button is ever pressed.
namespace UnityEngine
{
    /// <summary>Immediate-mode GUI state.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
    }

    /// <summary>Immediate-mode GUI layout; nothing is drawn.</summary>
    public static class GUILayout
    {
        public static bool Button(string text) { return false; }
        public static void Label(string text) { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
    }

    /// <summary>Editor drawing aids; nothing is drawn.</summary>
    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
