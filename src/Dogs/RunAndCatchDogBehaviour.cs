using UnityEngine;

/// <summary>
/// The dog runs after a thrown toy and comes back with it in its mouth, then drops it.
/// </summary>
public class RunAndCatchDogBehaviour : DogBehaviour
{
    private GameObject m_CaughtObject;

    /// <summary>
    /// The caught object is the copy of the toy that the dog brings back; the behaviour owns it.
    /// </summary>
    public RunAndCatchDogBehaviour(Dog dog, DogSpriteController spriteController, GameObject caughtObject) : base(dog, spriteController)
    {
        m_CaughtObject = caughtObject;
        m_CaughtObject.SetActive(false);
    }

    public override void PlayBehaviour()
    {
        m_SpriteController.PlayRunAwayAnimation(OnRunAwayCompleted);
    }

    public override void StopBehaviour()
    {
        if (m_CaughtObject != null)
        {
            Object.Destroy(m_CaughtObject);
        }
        m_Dog.SetDogCatchedObject(null);
    }

    private void OnRunAwayCompleted()
    {
        m_Dog.SetDogCatchedObject(m_CaughtObject);
        m_CaughtObject = null;
        m_SpriteController.PlayRunBackAnimation(OnRunBackCompleted);
    }

    private void OnRunBackCompleted()
    {
        m_Dog.SetDogCatchedObject(null);
        m_Dog.OnBehaviourEnded(this);
    }
}
