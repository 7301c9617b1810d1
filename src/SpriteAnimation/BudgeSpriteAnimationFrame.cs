using System;
using UnityEngine;

/// <summary>
/// One frame of a clip: a sprite of an atlas.
/// </summary>
[Serializable]
public class BudgeSpriteAnimationFrame
{
	public Sprite[] m_SpriteAtlas;
	public int m_SpriteId;

	public Sprite[] SpriteAtlas
	{
		get { return m_SpriteAtlas; }
	}

	public int SpriteId
	{
		get { return m_SpriteId; }
	}
}
