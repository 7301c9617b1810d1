/// <summary>
/// The dog licks its lips (its animation cues the licking sound).
/// </summary>
public class LickingLipsDogBehaviour : FiniteAnimationDogBehaviour
{
    public LickingLipsDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    public override void PlayBehaviour()
    {
        m_SpriteController.PlayLickingLipsAnimation(OnDogAnimationCompleted);
    }
}
