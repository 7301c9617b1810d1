using System;
using System.Collections.Generic;

/// <summary>
/// A named run of frames, shown at a frame rate and repeated as its wrap mode says.
/// </summary>
[Serializable]
public class BudgeSpriteAnimationClip
{
	/// <summary>
	/// The names are those of the behaviours that play each mode.
	/// </summary>
	public enum eWrapMode
	{
		LOOP,
		ONCE,
		PING_PONG,
		PING_PONG_ONCE,
		SINGLE
	}

	public string m_Name;
	public float m_FramesPerSecond = 12f;
	public eWrapMode m_WrapMode;
	public List<BudgeSpriteAnimationFrame> m_Frames = new List<BudgeSpriteAnimationFrame>();

	public IList<BudgeSpriteAnimationFrame> ClipFrames
	{
		get { return m_Frames; }
	}

	public eWrapMode WrapMode
	{
		get { return m_WrapMode; }
	}
}
