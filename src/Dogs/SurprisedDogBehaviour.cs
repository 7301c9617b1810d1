/// <summary>
/// The dog is surprised.
/// </summary>
public class SurprisedDogBehaviour : FiniteAnimationDogBehaviour
{
    public SurprisedDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    public override void PlayBehaviour()
    {
        // Once the surprised animation finishes, the callback tells the dog that this behaviour
        // has ended.
        m_SpriteController.PlaySurprisedAnimation(OnDogAnimationCompleted);
    }
}
