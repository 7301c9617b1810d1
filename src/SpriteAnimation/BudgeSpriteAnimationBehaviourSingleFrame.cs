/// <summary>
/// Shows one frame for one frame's time and completes.
/// </summary>
public class BudgeSpriteAnimationBehaviourSingleFrame : BudgeSpriteAnimationBehaviour
{
	public BudgeSpriteAnimationBehaviourSingleFrame(BudgeAnimatedSprite sprite) : base(sprite)
	{
	}

	public override string BehaviourName
	{
		get { return "SINGLE"; }
	}

	protected override void ShowNextFrame()
	{
		Complete();
	}
}
