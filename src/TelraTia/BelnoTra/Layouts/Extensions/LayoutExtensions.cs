using UnityEngine;

namespace TelraTia.BelnoTra.Layouts.Extensions
{
    /// <summary>
    /// Helpers of the BelnoTra layout groups.
    /// </summary>
    public static class LayoutExtensions
    {
        /// <summary>
        /// Gives the rectangle this size (its anchors do not stretch it).
        /// </summary>
        public static void SetSize(this RectTransform rectTransform, Vector2 size)
        {
            rectTransform.sizeDelta = size;
        }

        /// <summary>
        /// Whether the object itself is set active, whatever its parents are (activeSelf).
        /// </summary>
        public static bool GetActivePre4(this GameObject gameObject)
        {
            return gameObject.activeSelf;
        }
    }
}
