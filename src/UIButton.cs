using UnityEngine;

/// <summary>
/// Takes no arguments, so a handler cannot tell which button invoked it unless it captures that
/// itself.
/// </summary>
public delegate void UIButtonResponse();

/// <summary>
/// A button pressed by touch on its collider. Observers hear its states; a press released on it
/// fires, and a press that something cancels (a list that starts scrolling) does not. A button
/// given a flow action in its scene triggers it when it fires.
/// </summary>
public class UIButton : ButtonComponent, IButton, ITouchable
{
    public int m_UIButtonID;
    public bool m_IsEnabled = true;
    [SerializeField]
    private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface1;
    [SerializeField]
    private string m_FlowAction;

    private TouchableComponent m_TouchComponent;

    protected virtual void Start()
    {
        m_TouchComponent = new TouchableComponent(this, false);
        m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_TouchComponent != null)
        {
            m_TouchComponent.UnregisterTouchComponent();
            m_TouchComponent = null;
        }
    }

    /// <summary>
    /// True when the notification is this button firing.
    /// </summary>
    public bool IsFired(ISubject subject, object args)
    {
        return subject == (ISubject)this && args is ButtonState && (ButtonState)args == ButtonState.ButtonFire;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Drops the press under way, if any, so its release does not fire.
    /// </summary>
    public void CancelButton()
    {
        if (State == ButtonState.ButtonDown)
        {
            m_TouchComponent.getTouchHandler().m_claimedTouches.Clear();
            OnButtonCancel();
        }
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return m_IsEnabled && OnButtonDown();
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (State == ButtonState.ButtonDown)
        {
            OnButtonFire();
            OnButtonUp();
        }
    }

    public virtual bool OnButtonDown()
    {
        SetState(ButtonState.ButtonDown);
        return true;
    }

    public virtual void OnButtonUp()
    {
        SetState(ButtonState.ButtonUp);
    }

    public virtual void OnButtonFire()
    {
        SetState(ButtonState.ButtonFire);
        if (!string.IsNullOrEmpty(m_FlowAction))
        {
            FlowManager.Instance.TriggerAction(m_FlowAction, null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    public virtual void OnButtonCancel()
    {
        SetState(ButtonState.ButtonCancel);
    }
}
