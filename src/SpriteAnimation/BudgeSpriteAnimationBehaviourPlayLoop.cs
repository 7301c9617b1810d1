/// <summary>
/// Plays the clip round and round.
/// </summary>
public class BudgeSpriteAnimationBehaviourPlayLoop : BudgeSpriteAnimationBehaviour
{
	public BudgeSpriteAnimationBehaviourPlayLoop(BudgeAnimatedSprite sprite) : base(sprite)
	{
	}

	public override string BehaviourName
	{
		get { return "LOOP"; }
	}

	protected override void ShowNextFrame()
	{
		int count = m_Clip.ClipFrames.Count;
		// Adding count before the modulo wraps both ways: with 3 frames, reverse from 0 gives
		// (-1+3)%3=2, forward from 2 gives 0.
		ShowFrame((NextFrame + count) % count);
	}
}
