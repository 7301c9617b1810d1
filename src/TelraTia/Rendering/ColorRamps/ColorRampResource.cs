using UnityEngine;

namespace TelraTia.Rendering.ColorRamps
{
    /// <summary>
    /// A colour ramp asset: the texture a material's ramp property takes.
    /// </summary>
    public class ColorRampResource : ScriptableObject
    {
        [SerializeField]
        private Texture2D m_Texture;

        public Texture2D Texture
        {
            get { return m_Texture; }
        }
    }
}
