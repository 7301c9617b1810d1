/// <summary>
/// A behaviour that plays an animation of the dog until another behaviour replaces it.
/// </summary>
public abstract class SimpleAnimationDogBehaviour : DogBehaviour
{
    public SimpleAnimationDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    /// <summary>
    /// The next animation the dog plays stops this one.
    /// </summary>
    public override void StopBehaviour()
    {
    }
}
