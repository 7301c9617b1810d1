/// <summary>
/// Plays the clip once and completes, keeping its last frame.
/// </summary>
public class BudgeSpriteAnimationBehaviourPlayOnce : BudgeSpriteAnimationBehaviour
{
	public BudgeSpriteAnimationBehaviourPlayOnce(BudgeAnimatedSprite sprite) : base(sprite)
	{
	}

	public override string BehaviourName
	{
		get { return "ONCE"; }
	}

	protected override void ShowNextFrame()
	{
		if (IsInClip(NextFrame))
		{
			ShowFrame(NextFrame);
		}
		else
		{
			Complete();
		}
	}
}
