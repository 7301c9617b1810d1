using UnityEngine;

/// <summary>
/// The dog's eyes follow a moving thing, such as a toy, until another behaviour replaces this one.
/// </summary>
public class FollowingEyesDogBehaviour : SimpleAnimationDogBehaviour
{
    private Transform m_LookAtAnchor;

    public FollowingEyesDogBehaviour(Dog dog, DogSpriteController spriteController, Transform lookAtAnchor) : base(dog, spriteController)
    {
        m_LookAtAnchor = lookAtAnchor;
    }

    public override void PlayBehaviour()
    {
    }

    public override void Update()
    {
        if (m_LookAtAnchor != null)
        {
            m_SpriteController.SetEyesLookAtPosition(m_LookAtAnchor.position);
        }
    }
}
