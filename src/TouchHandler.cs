using System.Collections.Generic;

/// <summary>
/// What TouchManager knows of one touchable object: its priority, whether it lets touches through
/// to objects under it, whether it takes more than one finger, and the fingers it holds.
/// </summary>
public class TouchHandler
{
    /// <summary>
    /// Higher priorities are offered a touch first. The interface priorities are above the game
    /// world's, and Interface6 is the highest.
    /// </summary>
    public enum Priority
    {
        Low,
        Medium,
        Interface1,
        Interface6
    }

    public Priority priority = Priority.Medium;
    public bool m_swallowsTouches = true;
    public bool m_HandleMultipleTouch;
    public ITouchHandler m_delegate;
    public Dictionary<int, TouchEvent> m_claimedTouches = new Dictionary<int, TouchEvent>();

    /// <summary>
    /// Offers a new finger; a handler that takes one finger refuses a second.
    /// </summary>
    public bool TouchBegan(TouchEvent evt)
    {
        if (!m_HandleMultipleTouch && m_claimedTouches.Count > 0)
        {
            return false;
        }
        return m_delegate.FingerBegin(evt);
    }

    public void TouchMoved(TouchEvent evt)
    {
        m_delegate.FingerMove(evt);
    }

    public void TouchEnded(TouchEvent evt)
    {
        m_delegate.FingerEnd(evt);
    }

    public void TouchCanceled(TouchEvent evt)
    {
        m_delegate.FingerCancel(evt);
    }

    /// <summary>
    /// Cancels every finger held and lets them go.
    /// </summary>
    public void CancelAllTouches()
    {
        foreach (TouchEvent evt in new List<TouchEvent>(m_claimedTouches.Values))
        {
            m_delegate.FingerCancel(evt);
        }
        m_claimedTouches.Clear();
    }
}
