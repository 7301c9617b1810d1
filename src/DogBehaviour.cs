/// <summary>
/// Abstract base for a dog behaviour that holds the dog and its sprite controller: subclasses start
/// and stop the behaviour, and may override the per-frame Update, which does nothing by default.
/// </summary>
public abstract class DogBehaviour {
    protected Dog m_Dog = null;
    protected DogSpriteController m_SpriteController = null;

    public DogBehaviour(Dog dog, DogSpriteController spriteController) {
        m_Dog = dog;
        m_SpriteController = spriteController;
    }

    ~DogBehaviour() {
        m_Dog = null;
        m_SpriteController = null;
    }

    public abstract void PlayBehaviour();

    public abstract void StopBehaviour();

    public virtual void Update() { }
}
