// Stand-in for the Unity engine: the assertions namespace. The game imports it and calls nothing
// from it, so the class is empty.
namespace UnityEngine.Assertions
{
    /// <summary>Assertions; none are used.</summary>
    public static class Assert
    {
    }
}
