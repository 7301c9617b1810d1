/*
 * Swaps a BudgeSprite to a per-language variant whose name is a base name followed by the current
 * language code. It does this once in Awake and again on every locale change.
 */
using UnityEngine;

/// <summary>
/// Localized Sprite component to be used by the BudgeSprite.
/// </summary>
[RequireComponent(typeof(BudgeSprite))]
public class LocalizedSprite : MonoBehaviour
 {
	//================================================================================================================
	// PUBLIC VARIABLES
	//================================================================
	
	public string m_SpriteBaseName;
	
	//================================================================================================================
	// PROTECTED VARIABLES
	//================================================================

	protected BudgeSprite m_Sprite;
	
	//================================================================================================================
	// FUNCTIONAL
	//================================================================
	
	protected virtual void Awake ()
	{
		m_Sprite = GetComponent<BudgeSprite>();
		Localize();
		// The LocaleChanged add accessor removes the handler before adding it, so a repeated
		// subscription still fires Localize only once per change.
		LocalizationManager.Instance.LocaleChanged += Localize;
	}

	protected virtual void OnDestroy ()
	{
		LocalizationManager.Instance.LocaleChanged -= Localize;
	}
	
	public void Localize()
	{
		// Localize is public, so it can be called before Awake has fetched the sprite; in that
		// case nothing is switched.
		if( m_Sprite != null )
		{
			string name = GetLocalizedName(m_SpriteBaseName);
			m_Sprite.SwitchSprite( name );
		}
	}
	
	//================================================================================================================
	// PRIVATE
	//================================================================

	private static string GetLocalizedName(string spriteBaseName)
	{
		// No separator is inserted: base name "Title_" with language "FR" gives "Title_FR".
		return spriteBaseName + LocalizationManager.Instance.Language; 
	}
}
