/*
 * Puts a ColorRampResource's texture into a texture property of a renderer's material, in edit
 * mode as well as play mode. The first update copies the renderer's current material, assigns the
 * copy and from then on sets the texture only on that copy, keeping the source material aside.
 * OnDisable puts the source back and forgets both materials, so the next enable makes a fresh copy
 * from the source.
 */
using UnityEngine;

namespace TelraTia.Rendering.ColorRamps
{
    [ExecuteInEditMode]
    public class DynamicColorRamp : MonoBehaviour
    {
        [Header("Dynamic Color Ramp")]
        [SerializeField]
        ColorRampResource m_Resource = null;

        [SerializeField]
        Renderer m_Renderer = null;

        [SerializeField]
        string m_TexturePropertyName = "_RampTex";

        /// <summary>
        /// Copy owned by this component; it stays null until SetMaterialTexture first runs with a
        /// renderer.
        /// </summary>
        Material m_NewMaterial = null;
        /// <summary>
        /// The material the renderer used before the copy, which OnDisable restores.
        /// </summary>
        Material m_SourceMaterial = null;

        public ColorRampResource Resource
        {
            get { return m_Resource; }
        }

        public Texture Texture
        {
            get { return GetTexture(m_Resource); }
        }

        void Awake()
        {
            // Initialize runs first so that a renderer left unassigned is taken from the same
            // GameObject before UpdateMaterial, which does nothing without one.
            Initialize();
            UpdateMaterial();
        }

        void OnValidate()
        {
            // Inspector edits, such as a new resource, are applied at once to the existing copy.
            UpdateMaterial();
        }

        /// <summary>
        /// Builds the copy again after OnDisable gave the source back.
        /// </summary>
        void OnEnable()
        {
            UpdateMaterial();
        }

        void OnDisable()
        {
            if (m_Renderer != null && m_SourceMaterial != null)
            {
                // Play mode compares against material and edit mode against sharedMaterial,
                // matching how SetMaterialTexture read the source in each mode.
                if (Application.isPlaying)
                {
                    if (m_Renderer.material != m_SourceMaterial)
                    {
                        m_Renderer.material = m_SourceMaterial;
                        m_SourceMaterial = null;
                        m_NewMaterial = null;
                    }
                }
                else
                {
                    if (m_Renderer.sharedMaterial != m_SourceMaterial)
                    {
                        m_Renderer.sharedMaterial = m_SourceMaterial;
                        m_SourceMaterial = null;
                        m_NewMaterial = null;
                    }
                }
            }
        }

        void Update()
        {

        }

        void Initialize()
        {
            if (m_Renderer == null)
            {
                m_Renderer = GetComponent<Renderer>();
            }
        }

        Texture2D GetTexture(ColorRampResource resource)
        {
            if (resource == null)
                return null;

            return resource.Texture;
        }

        void SetMaterialTexture(Renderer renderer, string propertyName, Texture texture)
        {
            if (renderer == null)
                return;

            // The copy is made once, and later calls only change its texture.
            if (m_NewMaterial == null)
            {
                if (Application.isPlaying)
                {
                    // In play mode material already returns a per-renderer instance; edit mode
                    // reads sharedMaterial, where material would create an extra instance.
                    m_SourceMaterial = renderer.material;
                }
                else
                {
                    m_SourceMaterial = renderer.sharedMaterial;
                }

                m_NewMaterial = new Material(m_SourceMaterial);
                renderer.material = m_NewMaterial;
            }

            // A material whose shader lacks the property is left untouched.
            if (m_NewMaterial != null && m_NewMaterial.HasProperty(propertyName))
            {
                m_NewMaterial.SetTexture(propertyName, texture);
            }
        }

        void UpdateMaterial()
        {
            if (enabled && m_Renderer != null && !string.IsNullOrEmpty(m_TexturePropertyName))
            {
                // A null resource sets the texture slot to null.
                Texture texture = (m_Resource == null ? null : m_Resource.Texture);
                SetMaterialTexture(m_Renderer, m_TexturePropertyName, texture);
            }
        }
    }
}
