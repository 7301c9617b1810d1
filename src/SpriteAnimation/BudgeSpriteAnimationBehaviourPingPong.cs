/// <summary>
/// Plays the clip to its end and back; looping, it goes on, otherwise it completes back at the
/// start.
/// </summary>
public class BudgeSpriteAnimationBehaviourPingPong : BudgeSpriteAnimationBehaviour
{
	private readonly bool m_IsLooping;
	private bool m_IsComingBack;

	public BudgeSpriteAnimationBehaviourPingPong(BudgeAnimatedSprite sprite, bool isLooping) : base(sprite)
	{
		m_IsLooping = isLooping;
	}

	public override string BehaviourName
	{
		get { return m_IsLooping ? "PING_PONG" : "PING_PONG_ONCE"; }
	}

	protected override void ShowNextFrame()
	{
		if (!IsInClip(NextFrame))
		{
			if (m_IsComingBack && !m_IsLooping)
			{
				m_IsComingBack = false;
				Complete();
				return;
			}
			m_IsComingBack = !m_IsComingBack;
			IsInReverse = !IsInReverse;
		}
		ShowFrame(NextFrame);
	}
}
