using UnityEngine;

/// <summary>
/// The dog bites into food; the crumbs fly, in the food's colour, a moment into the bite.
/// </summary>
public class BitingDogBehaviour : FiniteAnimationDogBehaviour
{
    private Color m_CrumbsColor;
    private float m_CrumbsDelay;

    public BitingDogBehaviour(Dog dog, DogSpriteController spriteController, Color crumbsColor, float crumbsDelay) : base(dog, spriteController)
    {
        m_CrumbsColor = crumbsColor;
        m_CrumbsDelay = crumbsDelay;
    }

    public override void PlayBehaviour()
    {
        m_SpriteController.PlayBitingAnimation(OnDogAnimationCompleted);
    }

    public override void Update()
    {
        if (m_CrumbsDelay > 0f)
        {
            m_CrumbsDelay -= Time.deltaTime;
            if (m_CrumbsDelay <= 0f)
            {
                m_Dog.PlayCrumbsExplosion(m_CrumbsColor);
            }
        }
    }
}
