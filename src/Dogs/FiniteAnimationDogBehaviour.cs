/// <summary>
/// A behaviour that plays one animation of the dog and ends with it, telling the dog.
/// </summary>
public abstract class FiniteAnimationDogBehaviour : DogBehaviour
{
    public FiniteAnimationDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    /// <summary>
    /// The next animation the dog plays stops this one.
    /// </summary>
    public override void StopBehaviour()
    {
    }

    protected void OnDogAnimationCompleted()
    {
        m_Dog.OnBehaviourEnded(this);
    }
}
