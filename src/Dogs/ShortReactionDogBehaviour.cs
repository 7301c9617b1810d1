/// <summary>
/// The dog reacts briefly to a toy.
/// </summary>
public class ShortReactionDogBehaviour : FiniteAnimationDogBehaviour
{
    public ShortReactionDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    public override void PlayBehaviour()
    {
        m_SpriteController.PlayShortReactionAnimation(OnDogAnimationCompleted);
    }
}
