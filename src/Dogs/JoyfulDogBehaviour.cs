/// <summary>
/// The dog jumps for joy.
/// </summary>
public class JoyfulDogBehaviour : FiniteAnimationDogBehaviour
{
    public JoyfulDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    public override void PlayBehaviour()
    {
        m_SpriteController.PlayJoyfulAnimation(OnDogAnimationCompleted);
    }
}
