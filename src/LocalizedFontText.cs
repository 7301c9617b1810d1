using UnityEngine;

/// <summary>
/// Localized Font Text
/// </summary>
public class LocalizedFontText : MonoBehaviour
{
	//================================================================================================================
	// PRIVATE
	//================================================================

	private bool m_IsInitialized = false;
	
	private Font m_InitialFont = null;
	
	private TextMesh m_TextMesh = null;

    private BoundedText m_BoundedText = null;

	private float m_InitialCharacterSize = 0f;

	private float m_InitialCharacterSizeMin = 0f;

	//================================================================================================================
	// PUBLIC
	//================================================================
	
	public Vector3 m_DefaultObjectScale = Vector3.one;
	
	//================================================================================================================
	// FUNCTIONAL
	//================================================================
	
	protected virtual void Awake( )
	{
		Initialize( );
		LocalizationManager.Instance.LocaleChanged += ForceRefresh;
	}

	protected virtual void OnDestroy( )
	{
		LocalizationManager.Instance.LocaleChanged -= ForceRefresh;
	}

	/// <summary>
	/// Sets the character size and the localized font scalar
	/// </summary>
	/// <param name="characterSize">Font size</param>
	public void SetCharacterSize( float characterSize )
	{
		Initialize( );

		if( m_TextMesh != null )
		{
			// The requested size is the one that a language change scales from.
			m_InitialCharacterSize = characterSize;

			// get the localized font data
			LocalizedFontData fontData = LocalizedFontController.Instance.GetLocalizedFontData( m_InitialFont );
			
			// if there is a localized font
			if( fontData.m_LocalizedFont != null )
			{
				// update size
				m_TextMesh.characterSize = characterSize * fontData.m_LocalizedFontScale;

                // update the bounded text size
                if (m_BoundedText != null)
                {
                    // Sets rather than multiplies, so repeated calls do not compound the scale.
                    m_InitialCharacterSizeMin = characterSize;
                    m_BoundedText.m_CharacterSizeMin = characterSize * fontData.m_LocalizedFontScale;

                    // update the bounded text now
                    UpdateBoundedText(m_BoundedText, m_TextMesh.text);
                }

                // Size change resets the object scale to the configured default.
                transform.localScale = m_DefaultObjectScale;
			}
			// else no localized font: the size as requested
			else
			{
				m_TextMesh.characterSize = characterSize;
			}
		}
	}

	/// <summary>
	/// Forces localized font object to refresh
	/// </summary>
	public void ForceRefresh( )
	{
		Initialize( );
		
		// if there is a reference to the TextMesh and the initial font
		if( m_TextMesh != null
		&&	m_InitialFont != null )
		{
			// Restores the original font first so UpdateFont looks up data by the original font,
			// not the previously swapped one.
			m_TextMesh.font = m_InitialFont;
			
			if( m_TextMesh.GetComponent< Renderer >( ) != null )
			{
				m_TextMesh.GetComponent< Renderer >( ).material.mainTexture = m_InitialFont.material.mainTexture;
			}
			
			UpdateFont( );
		}
		
		Refresh( );
	}
	
	/// <summary>
	/// Refreshes the localized text based on the TextMesh
	/// component of the GameObject
	/// </summary>
	public void Refresh( )
	{
		Initialize( );
		
		if( m_TextMesh != null )
		{
			LocalizedText localizedText = GetComponent< LocalizedText >( );
			
			if( localizedText != null )
			{
				localizedText.RefreshText( );
			}
		}
	}
	
	//================================================================================================================
	// PRIVATE FUNCTIONS
	//================================================================
	
	private Vector3 m_OriginalPosition = Vector3.zero;
	
	/// <summary>
	/// Initialize local references
	/// then Update Font
	/// </summary>
	private void Initialize( )
	{
		if( m_IsInitialized == false )
		{
			m_IsInitialized = true;
			
			// Position is captured once, so localized offsets are always applied from the original
			// position rather than accumulating.
			m_OriginalPosition = transform.localPosition;

			// Sizes are captured once too, so the font scale applies to them and never compounds.
			m_TextMesh = GetComponent< TextMesh >( );
			m_BoundedText = GetComponent< BoundedText >( );
			m_InitialCharacterSize = m_TextMesh != null ? m_TextMesh.characterSize : 0f;
			m_InitialCharacterSizeMin = m_BoundedText != null ? m_BoundedText.m_CharacterSizeMin : 0f;
			
			UpdateFont( );
		}
	}
	
	/// <summary>
	/// Updates the localized font based on the
	/// LocalizedFontController
	/// </summary>
	private void UpdateFont( )
	{
		if( m_TextMesh == null )
		{
			m_TextMesh = GetComponent< TextMesh >( );
		}
		
		// if we have a text mesh component
		if( m_TextMesh != null )
		{
			// Reading the current font as the initial one means a second call after a swap would
			// look up by the localized font; ForceRefresh restores it first.
			m_InitialFont = m_TextMesh.font;
			
			// get the localized font data
			LocalizedFontData fontData = LocalizedFontController.Instance.GetLocalizedFontData( m_InitialFont );
			
			// if there is a localized font
			if( fontData.m_LocalizedFont != null )
			{
				// update font
				m_TextMesh.font = fontData.m_LocalizedFont;
				m_TextMesh.GetComponent< Renderer >( ).material.mainTexture = fontData.m_LocalizedFont.material.mainTexture;

				// update size
				m_TextMesh.characterSize = m_InitialCharacterSize * fontData.m_LocalizedFontScale;

                m_BoundedText = GetComponent<BoundedText>();

                // update the bounded text size
                if (m_BoundedText != null)
                {
                    m_BoundedText.m_CharacterSizeMin = m_InitialCharacterSizeMin * fontData.m_LocalizedFontScale;

                    // update the bounded text now
                    UpdateBoundedText(m_BoundedText, m_TextMesh.text);
                }

				// reset m_DefaultObjectScale
				transform.localScale = m_DefaultObjectScale;

				// if we've updated the font
				if( fontData.m_LocalizedFont != m_InitialFont )
				{
					// update localized position
					transform.localPosition = m_OriginalPosition + fontData.m_LocalizedOffset;
				}
			}
			// else no localized font
			else
			{
				// reset m_Position
				transform.localPosition = m_OriginalPosition;

				// reset the sizes a localized font may have scaled
				m_TextMesh.characterSize = m_InitialCharacterSize;
				if( m_BoundedText != null )
				{
					m_BoundedText.m_CharacterSizeMin = m_InitialCharacterSizeMin;
					UpdateBoundedText( m_BoundedText, m_TextMesh.text );
				}

				// reset m_DefaultObjectScale
				transform.localScale = m_DefaultObjectScale;
			}
		}
	}

    private void UpdateBoundedText(BoundedText boundedText, string text)
    {
        // to force a text swap
        boundedText.UpdateText(string.Empty);

        // set the text
        boundedText.UpdateText(text);
    }
}
