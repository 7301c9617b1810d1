using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    /// <summary>
    /// Colour and object helpers of the style assets.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// The colour moved towards black by the amount (0 keeps it, 1 or more gives black); alpha
        /// is kept.
        /// </summary>
        public static Color Darken2(this Color color, float amount)
        {
            Color result = Color.Lerp(color, Color.black, amount);
            result.a = color.a;
            return result;
        }

        /// <summary>
        /// The same for a 32-bit colour.
        /// </summary>
        public static Color32 Darken(this Color32 color, float amount)
        {
            return ((Color)color).Darken2(amount);
        }

        /// <summary>
        /// Destroys the object unless it is already gone.
        /// </summary>
        public static void SafeDestroy(this Object unityObject)
        {
            if (unityObject != null)
            {
                Object.Destroy(unityObject);
            }
        }
    }
}
