using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// A UI image that can show a texture: it takes a sprite made of the whole texture.
    /// </summary>
    public class BUIImage : Image
    {
        public void SetTexture(Texture texture)
        {
            Texture2D texture2D = texture as Texture2D;
            sprite = texture2D == null ? null : Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        }
    }
}
