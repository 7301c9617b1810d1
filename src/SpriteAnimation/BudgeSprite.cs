using System;
using UnityEngine;

/// <summary>
/// A sprite drawn from an atlas (its sprites, by id) on the object's SpriteRenderer.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class BudgeSprite : MonoBehaviour
{
	[SerializeField]
	protected Sprite[] m_SpriteAtlas;

	[SerializeField]
	protected int m_SpriteId;

	/// <summary>
	/// Shows sprite n of the current atlas.
	/// </summary>
	public int SpriteId
	{
		get { return m_SpriteId; }
		set
		{
			m_SpriteId = value;
			GetComponent<SpriteRenderer>().sprite = m_SpriteAtlas[m_SpriteId];
		}
	}

	public void SwitchCollectionAndSprite(Sprite[] spriteAtlas, int spriteId)
	{
		m_SpriteAtlas = spriteAtlas;
		SpriteId = spriteId;
	}

	/// <summary>
	/// Shows the atlas's sprite of that name; a name the atlas lacks changes nothing.
	/// </summary>
	public void SwitchSprite(string spriteName)
	{
		int spriteId = Array.FindIndex(m_SpriteAtlas, sprite => sprite.name == spriteName);
		if (spriteId >= 0)
		{
			SpriteId = spriteId;
		}
	}
}
