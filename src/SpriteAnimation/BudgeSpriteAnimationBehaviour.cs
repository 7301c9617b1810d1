using UnityEngine;

/// <summary>
/// Plays the sprite's current clip frame by frame at the clip's rate, raising a frame event for
/// each frame shown; subclasses choose the frame after the last (the clip's wrap mode), whose name
/// is their BehaviourName.
/// </summary>
public abstract class BudgeSpriteAnimationBehaviour
{
	protected readonly BudgeAnimatedSprite m_Sprite;
	protected BudgeSpriteAnimationClip m_Clip;
	protected int m_Frame;
	private float m_FrameTime;

	protected BudgeSpriteAnimationBehaviour(BudgeAnimatedSprite sprite)
	{
		m_Sprite = sprite;
	}

	public bool IsPlaying { get; private set; }

	public bool IsInReverse { get; protected set; }

	public abstract string BehaviourName { get; }

	/// <summary>
	/// Plays the sprite's current clip from the frame (counted from the end when in reverse).
	/// </summary>
	public void Play(int startFrame, bool playInReverse)
	{
		m_Clip = m_Sprite.CurrentClip;
		IsInReverse = playInReverse;
		IsPlaying = true;
		m_FrameTime = 0f;
		ShowFrame(playInReverse ? m_Clip.ClipFrames.Count - 1 - startFrame : startFrame);
	}

	public void Pause()
	{
		IsPlaying = false;
	}

	public void Resume()
	{
		IsPlaying = true;
	}

	public void Stop()
	{
		IsPlaying = false;
	}

	public void Update()
	{
		if (IsPlaying)
		{
			m_FrameTime += Time.deltaTime;
			if (m_FrameTime >= 1f / m_Clip.m_FramesPerSecond)
			{
				m_FrameTime = 0f;
				ShowNextFrame();
			}
		}
	}

	/// <summary>
	/// Called when the time of the frame shown is over.
	/// </summary>
	protected abstract void ShowNextFrame();

	/// <summary>
	/// The frame one step on in the playing direction, which may be out of the clip.
	/// </summary>
	protected int NextFrame
	{
		get { return m_Frame + (IsInReverse ? -1 : 1); }
	}

	protected bool IsInClip(int frame)
	{
		return frame >= 0 && frame < m_Clip.ClipFrames.Count;
	}

	protected void ShowFrame(int frame)
	{
		m_Frame = frame;
		BudgeSpriteAnimationFrame clipFrame = m_Clip.ClipFrames[frame];
		m_Sprite.SwitchCollectionAndSprite(clipFrame.SpriteAtlas, clipFrame.SpriteId);
		m_Sprite.TriggerFrameEvent(frame);
	}

	/// <summary>
	/// The clip is over; the sprite tells its listeners, who may play another clip at once.
	/// </summary>
	protected void Complete()
	{
		IsPlaying = false;
		m_Sprite.OnAnimationCompleted();
	}
}
