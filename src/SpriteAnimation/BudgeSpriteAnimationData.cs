using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clips of a sprite animation, by id (their index) or by name.
/// </summary>
public class BudgeSpriteAnimationData : ScriptableObject
{
	[SerializeField]
	private List<BudgeSpriteAnimationClip> m_AnimationClips = new List<BudgeSpriteAnimationClip>();

	public IList<BudgeSpriteAnimationClip> AnimationClips
	{
		get { return m_AnimationClips; }
	}

	/// <summary>
	/// The id of the clip of that name, or -1.
	/// </summary>
	public int GetClipIdByName(string clipName)
	{
		return m_AnimationClips.FindIndex(clip => clip.m_Name == clipName);
	}
}
