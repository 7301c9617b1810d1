/// <summary>
/// The dog smiles.
/// </summary>
public class SmileDogBehaviour : SimpleAnimationDogBehaviour
{
    public SmileDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    public override void PlayBehaviour()
    {
        // No completion callback is passed, so the smile keeps playing until the dog starts
        // another behaviour.
        m_SpriteController.PlaySmileAnimation();
    }
}
