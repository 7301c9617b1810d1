using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 3D text laid out across lines: its text is broken between words so that no line is wider
/// than the area.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class TextArea : MonoBehaviour
{
	//================================================================================================================
	// PUBLIC
	//================================================================

	[MultilineAttribute]
	public string defaultText = string.Empty;

	/// <summary>The widest a line may be, in world units; 0 keeps the text's own lines.</summary>
	public float m_Width = 0f;

	//================================================================================================================
	// PROTECTED
	//================================================================

	/// <summary>The text to lay out.</summary>
	protected string m_Text = string.Empty;

	//================================================================================================================
	// FUNCTIONAL
	//================================================================

	protected virtual void Start( )
	{
		Refresh( );
	}

	/// <summary>
	/// Loads the text again and lays it out.
	/// </summary>
	public void Refresh( )
	{
		LoadDefaultText( );

		TextMesh textMesh = GetComponent< TextMesh >( );
		textMesh.text = m_Width > 0f ? Wrap( textMesh, m_Text ) : m_Text;
	}

	/// <summary>
	/// Sets m_Text to the text to show.
	/// </summary>
	protected virtual void LoadDefaultText( )
	{
		m_Text = defaultText;
	}

	//================================================================================================================
	// PRIVATE FUNCTIONS
	//================================================================

	/// <summary>
	/// Breaks each line of the text before the first word that would make it wider than the area.
	/// </summary>
	private string Wrap( TextMesh textMesh, string text )
	{
		TextSizeCalculator calculator = new TextSizeCalculator( textMesh );
		List< string > lines = new List< string >( );

		foreach( string paragraph in ( text ?? string.Empty ).Split( '\n' ) )
		{
			string line = string.Empty;
			foreach( string word in paragraph.Split( ' ' ) )
			{
				string longer = line.Length == 0 ? word : line + " " + word;
				if( line.Length > 0 && calculator.GetTextWidth( longer ) > m_Width )
				{
					lines.Add( line );
					longer = word;
				}
				line = longer;
			}
			lines.Add( line );
		}

		return string.Join( "\n", lines );
	}
}
