using UnityEngine;

/// <summary>
/// A 3D text kept within its bounds: a text too wide for them is shown at a smaller character
/// size, no smaller than the minimum.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class BoundedText : MonoBehaviour
{
	//================================================================================================================
	// PUBLIC
	//================================================================

	/// <summary>The widest the text may be, in world units; 0 leaves it unbounded.</summary>
	public float m_MaxWidth = 0f;

	/// <summary>The smallest character size the text may shrink to.</summary>
	public float m_CharacterSizeMin = 0f;

	//================================================================================================================
	// PRIVATE
	//================================================================

	private TextMesh m_TextMesh = null;

	private TextSizeCalculator m_SizeCalculator = null;

	/// <summary>The size the text is laid out from, before any shrinking.</summary>
	private float m_CharacterSize = 0f;

	/// <summary>The size the last layout gave; any other size was set from outside since.</summary>
	private float m_FittedSize = float.NaN;

	//================================================================================================================
	// FUNCTIONAL
	//================================================================

	protected virtual void Start( )
	{
		Fit( );
	}

	/// <summary>
	/// Shows the text, fitted to the bounds. The text already shown changes nothing, so
	/// UpdateText("") before it forces a new layout.
	/// </summary>
	/// <param name="text">Text to show.</param>
	public void UpdateText( string text )
	{
		Initialize( );

		if( m_TextMesh.text != text )
		{
			m_TextMesh.text = text;
			Fit( );
		}
	}

	//================================================================================================================
	// PRIVATE FUNCTIONS
	//================================================================

	private void Initialize( )
	{
		if( m_TextMesh == null )
		{
			m_TextMesh = GetComponent< TextMesh >( );
			m_SizeCalculator = new TextSizeCalculator( m_TextMesh );
		}
	}

	/// <summary>
	/// Lays the text out at its size, shrunk in proportion when it is wider than the bounds.
	/// </summary>
	private void Fit( )
	{
		Initialize( );

		// A size set from outside, such as a localized font's scale, is the new size to lay out from.
		if( m_TextMesh.characterSize != m_FittedSize )
		{
			m_CharacterSize = m_TextMesh.characterSize;
		}

		m_TextMesh.characterSize = m_CharacterSize;

		float width = m_SizeCalculator.Width;
		if( m_MaxWidth > 0f && width > m_MaxWidth )
		{
			m_TextMesh.characterSize = Mathf.Max( m_CharacterSizeMin, m_CharacterSize * m_MaxWidth / width );
		}

		m_FittedSize = m_TextMesh.characterSize;
	}
}
