/*
 * Plays the dog's barking animation through the sprite controller, passing the inherited
 * completion callback for it to call when finished.
 */
using UnityEngine;

public class BarkDogBehaviour : FiniteAnimationDogBehaviour
{
    public BarkDogBehaviour(Dog dog, DogSpriteController spriteController) : base(dog, spriteController)
    {
    }

    override public void PlayBehaviour()
    { 
        if(null != m_SpriteController)
            m_SpriteController.PlayBarkingAnimation(OnDogAnimationCompleted);
    }
}
