using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Localized Font Controller
/// </summary>
public class LocalizedFontController : MonoBehaviour
{
	//================================================================================================================
	// CONSTRUCTOR
	//================================================================

	public LocalizedFontController( )
	{
		m_LocalizedFontDataList = new List< LocalizedFontData >( );
	}

	//================================================================================================================
	// PRIVATE
	//================================================================

	private const string DEFAULT_LOCALIZED_FONT_CONTROLLER_PATH = "Prefabs/LocalizedFontController";

	private const string INSTANCE_GAMEOBJECT_NAME = "LocalizedFontController";

	private static LocalizedFontController m_Instance = null;

	//================================================================================================================
	// PROPERTIES
	//================================================================

	public List< LocalizedFontData > m_LocalizedFontDataList;

	//================================================================================================================
	// INSTANTIATION
	//================================================================

	/// <summary>
	/// Gets an instance of LocalizedFontController
	/// </summary>
	public static LocalizedFontController Instance
	{
		get
		{
			// if this callee doesn't have the instance yet
			if( m_Instance == null )
			{
				// An object already in the scene is reused before loading the prefab or creating
				// an empty object.
				GameObject go = GameObject.Find( INSTANCE_GAMEOBJECT_NAME );

				if( go == null )
				{
					GameObject localizedFontControllerGameObjectPrefab = Resources.Load( DEFAULT_LOCALIZED_FONT_CONTROLLER_PATH ) as GameObject;

					if( localizedFontControllerGameObjectPrefab != null )
					{
						go = GameObject.Instantiate( localizedFontControllerGameObjectPrefab );

						go.name = INSTANCE_GAMEOBJECT_NAME;
					}
					else
					{
						go = new GameObject( INSTANCE_GAMEOBJECT_NAME );
					}
				}

				// initialize the m_Instance, from a controller that has not run its Awake yet, or
				// add LocalizedFontController to the gameObject
				m_Instance = go.GetComponent< LocalizedFontController >( );
				if( m_Instance == null )
				{
					// AddComponent runs Awake immediately, which also sets m_Instance and marks
					// the object persistent.
					m_Instance = go.AddComponent< LocalizedFontController >( );
				}
			}

			return m_Instance;
		}// getter
	}

	//================================================================================================================
	// INHERITED
	//================================================================

	/// <summary>
	/// override the routine Awake, so we can make it not get destroyed if any scene switch occurs
	/// this is because there are some stuff we'd like to keep even after scene switching
	/// </summary>
	void Awake( )
	{
		// if instance is new, then this becomes something that we'll keep even after scene switching
		if( m_Instance == null || m_Instance == this )
		{
			// Only the first instance, or the one the getter found before its Awake, registers
			// and survives scene loads; later ones stay unregistered.
			m_Instance = this;

			DontDestroyOnLoad( gameObject );
		}
	}

	/// <summary>
	/// On Destroy
	/// </summary>
	void OnDestroy( )
	{
		m_LocalizedFontDataList.Clear( );
		m_LocalizedFontDataList = null;
	}

	//================================================================================================================
	// LOCALIZED DATA
	//================================================================

	public LocalizedFontData GetLocalizedFontData( Font defaultFont )
	{
		// A blank entry is returned when nothing matches, so callers can test m_LocalizedFont for
		// null instead of null-checking the result.
		LocalizedFontData retVal = new LocalizedFontData( );

		foreach( LocalizedFontData fd in m_LocalizedFontDataList )
		{
			// Matches on the exact active language code and the exact original font asset.
			if( fd.m_LocalizedFontKey == LocalizationManager.Instance.Language
			&&	fd.m_DefaultFont == defaultFont )
			{
				retVal = fd;
				break;
			}
		}

		return retVal;
     }

	public LocalizedFontData GetLocalizedFontDataForLanguage( Font defaultFont, string lang )
	{
		LocalizedFontData retVal = new LocalizedFontData( );
		
		foreach( LocalizedFontData fd in m_LocalizedFontDataList )
		{
			if( fd.m_LocalizedFontKey == lang
			&&	fd.m_DefaultFont == defaultFont )
			{
				retVal = fd;
				break;
			}
		}
		
		return retVal;
	}
}

[System.Serializable]
public class LocalizedFontData
{
	public LocalizedFontData( )
	{
		m_DefaultFont = null;
		m_LocalizedFontKey = string.Empty;
		m_LocalizedFont = null;
		// Scale 1 and a zero offset leave size and position unchanged when no localized font
		// applies.
		m_LocalizedFontScale = 1;
		m_LocalizedOffset = Vector3.zero;
	}
	
	public Font m_DefaultFont = null;
	public string m_LocalizedFontKey = string.Empty;
	public Font m_LocalizedFont = null;
	public float m_LocalizedFontScale = 1;
	public Vector3 m_LocalizedOffset = Vector3.zero;
}
