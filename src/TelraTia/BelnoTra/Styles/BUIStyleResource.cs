/*
 * Holds a shared UI style as a project asset: sound effects for buttons and toggle switches,
 * colour blocks for buttons, their text and toggle switches, and grayscale materials. When the
 * asset wakes or is enabled, the base InitializeColors derives the button, text, switch and
 * grayscale colours from the primary, neutral and disabled colours and the darkening factor. The
 * grayscale colours then feed a material built from the assigned shader and a clone of that
 * material, and disabling the asset hands both to SafeDestroy. Static mask tests tell callers
 * which aspects of a style to apply.
 */
using TelraTia.BelnoTra.Extensions;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Styles
{

	[CreateAssetMenu(fileName = "BUIStyleResource", menuName = "ScriptableObjects/BelnoTra/BUIStyleResource", order = 0)]
	public class BUIStyleResource : ScriptableObject
	{

		#region Defaults

		/// <summary>
		/// Initial field values only; serialized data in the asset replaces them once it is loaded.
		/// The text blocks start as default(ColorBlock), so every colour and the multiplier are
		/// zero until written.
		/// </summary>
		protected static class Defaults
		{
			public static readonly Color32 BACKGROUND_COLOR = Color.black;
			public static readonly Color32 DISABLED_COLOR = Color.gray;
			public static readonly Color32 NEUTRAL_COLOR = Color.white;
			public static readonly Color32 PRIMARY_COLOR = Color.black;
			public static readonly ColorBlock BUTTON_COLORS = ColorBlock.defaultColorBlock;
			public static readonly ColorBlock BUTTON_TEXT_COLORS = default(ColorBlock);
			public static readonly ColorBlock TOGGLE_BUTTON_COLORS = ColorBlock.defaultColorBlock;
			public static readonly ColorBlock TOGGLE_BUTTON_TEXT_COLORS = default(ColorBlock);
			public static readonly ColorBlock TOGGLE_SWITCH_COLORS = ColorBlock.defaultColorBlock;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Default sets every bit of a positive int, so all three Should checks return true for it;
		/// a mask of Background | Text makes ShouldStyleSoundEffects return false.
		/// </summary>
		[Flags]
		public enum eStyleMask
		{
			Default = int.MaxValue,
			Background = 1 << 0,
			SoundEffects = 1 << 1,
			Text = 1 << 2,
		}

		public enum eButtonStyle
		{
			DEFAULT = 0,
			ALTERNATE = 1,
		}

		[Header("Style: Button Sound Effects")]
		[SerializeField]
		protected AudioClip m_ButtonPressedSoundEffect;
		[SerializeField]
		protected AudioClip m_ButtonReleasedSoundEffect;

		[Header("Style: Toggle Switch Sound Effects")]
		[SerializeField]
		protected AudioClip m_ToggleSwitchOffSoundEffect;
		[SerializeField]
		protected AudioClip m_ToggleSwitchOnSoundEffect;
		
		[Header("Style: Greyscale")]
		[SerializeField, HideInInspector]
		protected Material m_GrayscaleBudgeSpriteMaterial;
		[SerializeField, HideInInspector]
		protected Material m_GrayscaleMaterial;
		[SerializeField]
		protected Shader m_GrayscaleShader;
		
		[Header("Style: Common Colors")]
		[SerializeField]
		protected Color32 m_PrimaryColor = Defaults.PRIMARY_COLOR;
		[SerializeField]
		protected Color32 m_NeutralColor = Defaults.NEUTRAL_COLOR;
		[SerializeField]
		protected Color32 m_DisabledColor = Defaults.DISABLED_COLOR;
		/// <summary>
		/// In InitializeDefaultColors, highlighted tones use half of this factor and pressed tones
		/// the whole of it, both applied to the primary colour; with the default 0.5, Darken2
		/// receives 0.25 and 0.5.
		/// </summary>
		[SerializeField, Range(0, 2)]
		protected float m_DarkeningFactor = 0.5f;

		/// <summary>
		/// The base InitializeColors rewrites this field and the four state colours of each hidden
		/// block below on Awake and OnEnable, so serialized values for them do not last.
		/// </summary>
		[SerializeField, HideInInspector]
		protected Color32 m_BackgroundColor = Defaults.BACKGROUND_COLOR;

		[Header("Style: Button Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ButtonColors = Defaults.BUTTON_COLORS;

		[Header("Style: Button Text Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ButtonTextColors = Defaults.BUTTON_TEXT_COLORS;
		
		[Header("Style: Toggle Button Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ToggleButtonColors = Defaults.TOGGLE_BUTTON_COLORS;
		
		[Header("Style: Toggle Button Text Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ToggleButtonTextColors = Defaults.TOGGLE_BUTTON_TEXT_COLORS;
		
		[Header("Style: Toggle Switch Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ToggleSwitchColors = Defaults.TOGGLE_BUTTON_COLORS;
		/// <summary>
		/// These are inputs to the toggle switch block: the inactive colour becomes its disabled
		/// colour and the active colour its normal colour, and a darkened active colour is used for
		/// highlight and press.
		/// </summary>
		[SerializeField, HideInInspector]
		protected Color32 m_ToggleSwitchActiveColor = new Color32(57, 185, 126, 255);
		[SerializeField, HideInInspector]
		protected Color32 m_ToggleSwitchInactiveColor = new Color32(213, 217, 218, 255);
		
		/// <summary>
		/// Holds the base, highlight and outline colours pushed into the grayscale materials when
		/// they are created.
		/// </summary>
		[SerializeField, HideInInspector]
		protected GrayscaleColorBlock m_GrayscaleColors = GrayscaleColorBlock.DefaultColorBlock;

		public AudioClip ButtonPressedSoundEffect { get { return m_ButtonPressedSoundEffect; } }
		
		public AudioClip ButtonReleasedSoundEffect { get { return m_ButtonReleasedSoundEffect; } }
		
		public AudioClip ToggleSwitchOffSoundEffect { get { return m_ToggleSwitchOffSoundEffect; } }
		
		public AudioClip ToggleSwitchOnSoundEffect { get { return m_ToggleSwitchOnSoundEffect; } }

		public Color32 BackgroundColor { get { return m_BackgroundColor; } }

		public Color32 NeutralColor { get { return m_NeutralColor; } }

		public Color32 PrimaryColor { get { return m_PrimaryColor; } }

		public ColorBlock ButtonColors { get { return m_ButtonColors; } }

		public ColorBlock ButtonTextColors { get { return m_ButtonTextColors; } }

		public ColorBlock ToggleButtonColors { get { return m_ToggleButtonColors; } }

		public ColorBlock ToggleButtonTextColors { get { return m_ToggleButtonTextColors; } }

		public ColorBlock ToggleSwitchColors { get { return m_ToggleSwitchColors; } }
		
		/// <summary>
		/// Both material properties keep their serialized values, possibly null, when no grayscale
		/// shader is assigned, because CreateMaterials then does nothing.
		/// </summary>
		public Material GrayscaleBudgeSpriteMaterial { get { return m_GrayscaleBudgeSpriteMaterial; } }
		
		public Material GrayscaleMaterial { get { return m_GrayscaleMaterial; } }

		private static class MaterialNames
		{
			public const string GRAYSCALE = "Grayscale";

			public const string GRAYSCALE_BUDGE_SPRITE = "GrayscaleBudgeSprite";
		}
		
		/// <summary>
		/// These must match the colour property names declared by the grayscale shader;
		/// UpdateGrayscaleMaterial skips any that the shader lacks.
		/// </summary>
		private static class PropertyNames
		{
			public const string GRAYSCALE_BASE_COLOR = "_GrayscaleBaseColor";

			public const string GRAYSCALE_HIGHLIGHT_COLOR = "_GrayscaleHighlightColor";

			public const string GRAYSCALE_OUTLINE_COLOR = "_GrayscaleOutlineColor";
		}
		
		/// <summary>
		/// Shader keywords toggled on the created materials; the sprite copy differs only in having
		/// USE_UNITY_UI turned off.
		/// </summary>
		private static class ShaderKeywords
		{
			public const string USE_GRAYSCALE_COLORING = "USE_GRAYSCALE_COLORING";
			
			public const string USE_UNITY_UI = "USE_UNITY_UI";

			public const string USE_VERTEX_COLORS = "USE_VERTEX_COLORS";
		}

		#region Interface

		/// <summary>
		/// Colours are derived before materials are created because CreateMaterials reads
		/// m_GrayscaleColors.
		/// </summary>
		private void Awake()
		{
			InitializeColors();
			CreateMaterials();
		}

		/// <summary>
		/// Pairs with OnEnable, which builds fresh materials each time the asset is enabled again.
		/// </summary>
		private void OnDisable()
		{
			DestroyMaterials();
		}

		private void OnEnable()
		{
			InitializeColors();
			CreateMaterials();
		}

		public static bool ShouldStyleBackground(eStyleMask mask)
		{
			return ((mask & eStyleMask.Background) == eStyleMask.Background);
		}

		public static bool ShouldStyleSoundEffects(eStyleMask mask)
		{
			return ((mask & eStyleMask.SoundEffects) == eStyleMask.SoundEffects);
		}

		public static bool ShouldStyleText(eStyleMask mask)
		{
			return ((mask & eStyleMask.Text) == eStyleMask.Text);
		}

		#endregion

		protected virtual void InitializeColors()
		{
			InitializeDefaultColors();
		}

		/// <summary>
		/// The highlighted colour is the primary colour passed through Darken2 with half the
		/// factor, and the pressed colour uses the whole factor. Only the disabled, highlighted,
		/// normal and pressed colours are written, so each block's other members keep their prior
		/// values.
		/// </summary>
		protected virtual void InitializeDefaultColors()
		{
			Color highlighedColor = m_PrimaryColor;
			highlighedColor = highlighedColor.Darken2(m_DarkeningFactor * 0.5f);
			Color pressedColor = m_PrimaryColor;
			pressedColor = pressedColor.Darken2(m_DarkeningFactor);
						
			//
			// Buttons
			//

			// Button: Default
			m_ButtonColors.disabledColor = m_DisabledColor;
			m_ButtonColors.highlightedColor = highlighedColor;
			m_ButtonColors.normalColor = m_NeutralColor;
			m_ButtonColors.pressedColor = pressedColor;

			// Button Text: Default
			m_ButtonTextColors.disabledColor = m_DisabledColor;
			m_ButtonTextColors.highlightedColor = m_NeutralColor;
			m_ButtonTextColors.normalColor = highlighedColor;
			m_ButtonTextColors.pressedColor = m_NeutralColor;
			
			// Button: Alternate
			m_ToggleButtonColors.disabledColor = m_DisabledColor;
			m_ToggleButtonColors.highlightedColor = highlighedColor;
			m_ToggleButtonColors.normalColor = m_NeutralColor;
			m_ToggleButtonColors.pressedColor = pressedColor;
			
			// Button Text: Alternate
			m_ToggleButtonTextColors.disabledColor = m_DisabledColor;
			m_ToggleButtonTextColors.highlightedColor = m_NeutralColor;
			m_ToggleButtonTextColors.normalColor = highlighedColor;
			m_ToggleButtonTextColors.pressedColor = m_NeutralColor;

			//
			// Toggle Switch
			//
			m_ToggleSwitchColors.disabledColor = m_ToggleSwitchInactiveColor;
			m_ToggleSwitchColors.highlightedColor = m_ToggleSwitchActiveColor.Darken(0.5f);
			m_ToggleSwitchColors.normalColor = m_ToggleSwitchActiveColor;
			m_ToggleSwitchColors.pressedColor = m_ToggleSwitchActiveColor.Darken(0.5f);
			
			//
			// Grayscale.
			//
			m_GrayscaleColors.BaseColor = m_PrimaryColor;
			m_GrayscaleColors.HighlightColor = m_NeutralColor;
			m_GrayscaleColors.OutlineColor = pressedColor;
			
			m_BackgroundColor = m_PrimaryColor;
		}
		
		/// <summary>
		/// Same layout as InitializeDefaultColors with three differences: the highlight uses a
		/// quarter of the darkening factor, normal text is fixed to black, and the switch's
		/// highlighted colour darkens the inactive colour instead of the active one.
		/// </summary>
		protected virtual void InitializeAppleTVColors()
		{
			Color highlighedColor = m_PrimaryColor;
			highlighedColor = highlighedColor.Darken2(m_DarkeningFactor * 0.25f);
			Color pressedColor = m_PrimaryColor;
			pressedColor = pressedColor.Darken2(m_DarkeningFactor);
						
			//
			// Buttons
			//

			// Button: Default
			m_ButtonColors.disabledColor = m_DisabledColor;
			m_ButtonColors.highlightedColor = highlighedColor;
			m_ButtonColors.normalColor = m_NeutralColor;
			m_ButtonColors.pressedColor = pressedColor;

			// Button Text: Default
			m_ButtonTextColors.disabledColor = m_DisabledColor;
			m_ButtonTextColors.highlightedColor = m_NeutralColor;
			m_ButtonTextColors.normalColor = Color.black;
			m_ButtonTextColors.pressedColor = m_NeutralColor;
			
			// Button: Alternate
			m_ToggleButtonColors.disabledColor = m_DisabledColor;
			m_ToggleButtonColors.highlightedColor = highlighedColor;
			m_ToggleButtonColors.normalColor = m_NeutralColor;
			m_ToggleButtonColors.pressedColor = pressedColor;
			
			// Button Text: Alternate
			m_ToggleButtonTextColors.disabledColor = m_DisabledColor;
			m_ToggleButtonTextColors.highlightedColor = m_NeutralColor;
			m_ToggleButtonTextColors.normalColor = Color.black;
			m_ToggleButtonTextColors.pressedColor = m_NeutralColor;

			//
			// Toggle Switch
			//
			m_ToggleSwitchColors.disabledColor = m_ToggleSwitchInactiveColor;
			m_ToggleSwitchColors.highlightedColor = m_ToggleSwitchInactiveColor.Darken(0.5f);
			m_ToggleSwitchColors.normalColor = m_ToggleSwitchActiveColor;
			m_ToggleSwitchColors.pressedColor = m_ToggleSwitchActiveColor.Darken(0.5f);

			//
			// Grayscale.
			//
			m_GrayscaleColors.BaseColor = m_PrimaryColor;
			m_GrayscaleColors.HighlightColor = m_NeutralColor;
			m_GrayscaleColors.OutlineColor = pressedColor;
			
			m_BackgroundColor = m_PrimaryColor;
		}

		/// <summary>
		/// A null material is ignored, and each colour is set only when the material's shader
		/// declares that property, so a shader missing one leaves it untouched.
		/// </summary>
		private static void UpdateGrayscaleMaterial(Material material, GrayscaleColorBlock colors)
		{
			if (material != null)
			{
				if (material.HasProperty(PropertyNames.GRAYSCALE_BASE_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_BASE_COLOR, colors.BaseColor);
				}

				if (material.HasProperty(PropertyNames.GRAYSCALE_HIGHLIGHT_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_HIGHLIGHT_COLOR, colors.HighlightColor);
				}

				if (material.HasProperty(PropertyNames.GRAYSCALE_OUTLINE_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_OUTLINE_COLOR, colors.OutlineColor);
				}
			}
		}
		
		/// <summary>
		/// Runs only when a shader is assigned; every call allocates a new material and its copy
		/// and replaces the references held in the two fields.
		/// </summary>
		private void CreateMaterials()
		{
			// Create the grayscale materials.
			if (m_GrayscaleShader != null)
			{
				m_GrayscaleMaterial = new Material(m_GrayscaleShader);
				m_GrayscaleMaterial.name = MaterialNames.GRAYSCALE;
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_GRAYSCALE_COLORING);
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_UNITY_UI);
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_VERTEX_COLORS);

				UpdateGrayscaleMaterial(m_GrayscaleMaterial, m_GrayscaleColors);

				// Duplicate for the budge sprite.
				m_GrayscaleBudgeSpriteMaterial = Instantiate(m_GrayscaleMaterial);
				m_GrayscaleBudgeSpriteMaterial.name = MaterialNames.GRAYSCALE_BUDGE_SPRITE;
				m_GrayscaleBudgeSpriteMaterial.DisableKeyword(ShaderKeywords.USE_UNITY_UI);
			}
		}
		
		private void DestroyMaterials()
		{
			// The null checks cover the case where CreateMaterials made nothing because no shader
			// was assigned and no material was serialized.
			if (m_GrayscaleMaterial != null)
			{
				m_GrayscaleMaterial.SafeDestroy();
			}

			if (m_GrayscaleBudgeSpriteMaterial != null)
			{
				m_GrayscaleBudgeSpriteMaterial.SafeDestroy();
			}
		}

		#endregion

	}

}
