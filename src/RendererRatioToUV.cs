/*
 * Makes the renderer's material texture keep its aspect ratio by tiling it to match the object's
 * width-to-height ratio. The ratio comes from the world bounds or the world scale, and it is
 * applied once on wake or whenever ApplyTiling is called again.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RendererRatioToUV : MonoBehaviour
{
    public bool m_UseScaleInsteadOfBounds = false;
    public string m_TexturePropertyName = "_MainTex";
	protected void Awake()
	{
		ApplyTiling ();
	}

	public void ApplyTiling()
	{
        if (!string.IsNullOrEmpty(m_TexturePropertyName))
        {
            Vector2 tiling = Vector2.one;
            Renderer rend = GetComponent<Renderer>();
            if (!m_UseScaleInsteadOfBounds)
            {
                // The shorter side gets a fraction and the other stays 1; bounds 4 wide and 2 tall
                // give tiling (1, 0.5), and equal sides give (1, 1).
                if (rend.bounds.size.x > rend.bounds.size.y)
                {
                    tiling.y = rend.bounds.size.y / rend.bounds.size.x;
                }
                else
                {
                    tiling.x = rend.bounds.size.x / rend.bounds.size.y;
                }
            }
            else
            {
                if (transform.lossyScale.x>transform.lossyScale.y)
                {
                    tiling.y = transform.lossyScale.y / transform.lossyScale.x;
                }
                else
                {
                    tiling.x = transform.lossyScale.x / transform.lossyScale.y;
                }
            }

            // Reading Renderer.material gives this renderer its own material instance, so shared
            // materials stay untouched.
            if (rend.material != null)
                rend.material.SetTextureScale(m_TexturePropertyName, tiling);
        }
	}

}
