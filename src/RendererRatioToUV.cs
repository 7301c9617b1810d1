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

	/// <summary>
	/// Sets texture tiling so the longer side tiles once and the shorter side gets a fraction, e.g.
	/// bounds 4x2 gives tiling (1, 0.5).
	/// </summary>
	public void ApplyTiling()
	{
        if (!string.IsNullOrEmpty(m_TexturePropertyName))
        {
            Vector2 val = Vector2.one;
            Renderer rend = base.GetComponent<Renderer>();
            if (!m_UseScaleInsteadOfBounds)
            {
                // Equal sides fall to the else branch and give (1, 1).
                if (rend.bounds.size.x > rend.bounds.size.y)
                {
                    val.y = rend.bounds.size.y / rend.bounds.size.x;
                }
                else
                {
                    // Zero size on both axes divides zero by zero and yields NaN.
                    val.x = rend.bounds.size.x / rend.bounds.size.y;
                }
            }
            else
            {
                if (transform.lossyScale.x>transform.lossyScale.y)
                {
                    val.y = transform.lossyScale.y / transform.lossyScale.x;
                }
                else
                {
                    val.x = transform.lossyScale.x / transform.lossyScale.y;
                }
            }

            // Reading material creates a per-renderer instance, so the tiling does not touch the
            // shared material.
            if (rend.material != null)
                rend.material.SetTextureScale(m_TexturePropertyName, val);
        }
	}

}
