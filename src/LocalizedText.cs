/*
 * Shows the localized string for m_LocalizedKey in a BoundedText and falls back to m_DefaultText
 * when no translation is found. The text is fetched again whenever the locale changes or SetKey is
 * called.
 */
using UnityEngine;

/// <summary>
/// Localized text class based on the bounded text class
/// </summary>
public class LocalizedText : BoundedText
{
	//================================================================================================================
	// PUBLIC
	//================================================================

	[MultilineAttribute]
	public string m_DefaultText = string.Empty;
	public string m_LocalizedKey = string.Empty;

	//================================================================================================================
	// INHERITED
	//================================================================

	protected override void Start( )
	{
		base.Start( );
		RefreshText( );
		LocalizationManager.Instance.LocaleChanged += RefreshText;
	}

	protected virtual void OnDestroy( )
	{
		LocalizationManager.Instance.LocaleChanged -= RefreshText;
	}

	//================================================================================================================
	// LOCALIZED TEXT
	//================================================================

	/// <summary>
	/// Sets the key.
	/// </summary>
	/// <param name="key">Key.</param>
	public virtual void SetKey( string key )
	{
		m_LocalizedKey = key;

		RefreshText( );

	}

	/// <summary>
	/// Refreshs the text.
	/// </summary>
	public virtual void RefreshText( )
	{
		string localizedText = LocalizationManager.Instance.GetLocalizedString( m_LocalizedKey );

		// GetLocalizedString returns the key itself when no strings are loaded or the key is
		// unknown, and an empty string for a null key, so both tests detect a miss. For example, a
		// missing key "MENU_PLAY" returns "MENU_PLAY", and m_DefaultText is shown.
		if( string.IsNullOrEmpty( localizedText ) || m_LocalizedKey == localizedText )
		{
			UpdateText( m_DefaultText );
		}
        else
		{
			UpdateText( localizedText );
		}
	}
} 
