using UnityEngine;

/// <summary>
/// Joins a touchable component to TouchManager through its own TouchHandler.
/// </summary>
public class BaseTouchComponent
{
    protected ITouchable m_Touchable;
    protected GameObject m_Owner;
    protected TouchHandler m_TouchHandler;

    public BaseTouchComponent(ITouchable owner)
    {
        m_Touchable = owner;
        m_Owner = ((Component)owner).gameObject;
        m_TouchHandler = new TouchHandler();
    }

    public GameObject Owner
    {
        get { return m_Owner; }
    }

    public TouchHandler getTouchHandler()
    {
        return m_TouchHandler;
    }

    /// <summary>
    /// Starts receiving the touches that hit the owner's colliders.
    /// </summary>
    public void RegisterTouchComponent(TouchHandler.Priority priority)
    {
        m_TouchHandler.priority = priority;
        m_TouchHandler.m_delegate = (ITouchHandler)this;
        SingletonComponent<TouchManager>.Instance.AddTouchHandler(m_TouchHandler);
    }

    public void UnregisterTouchComponent()
    {
        if (!SingletonComponent<TouchManager>.IsInstanceNull)
        {
            SingletonComponent<TouchManager>.Instance.RemoveTouchHandler(m_TouchHandler);
        }
    }
}
