/// <summary>
/// A button's states, which it sends its observers as it goes through them: down when pressed,
/// fire when released on it, up after fire, cancel when the press is dropped.
/// </summary>
public class ButtonComponent : Subject
{
    public enum ButtonState
    {
        ButtonUp,
        ButtonDown,
        ButtonFire,
        ButtonCancel
    }

    public ButtonState State { get; protected set; }

    protected void SetState(ButtonState state)
    {
        State = state;
        NotifyObservers(state);
    }
}
