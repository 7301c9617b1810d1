// Stand-in for the Unity engine: the video namespace. The game imports it but plays its movies
// through its own native player, so only the clip asset type is here.
namespace UnityEngine.Video
{
    /// <summary>A video asset placeholder.</summary>
    public sealed class VideoClip : Object
    {
    }
}
