/// <summary>
/// A dog behaviour whose PlayBehaviour asks the sprite controller for the dance animation, and does
/// nothing when no controller is set.
/// </summary>
public class DanceDogBehaviour : SimpleAnimationDogBehaviour
{
    public DanceDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
        // Nothing to do
    }

    #region Public Functions

    public override void PlayBehaviour()
    {
        if (m_SpriteController != null)
        {
            m_SpriteController.PlayDanceAnimation();
        }
    }

    #endregion	//	Public Functions
}
