/// <summary>
/// Hands an ITouchable the touches on its object: a cancelled touch reaches it as ended. The state
/// of the last touch is kept for observers.
/// </summary>
public class TouchableComponent : BaseTouchComponent, ITouchHandler
{
    public enum eTouchState
    {
        NONE,
        BEGAN,
        MOVED,
        ENDED
    }

    public eTouchState m_TouchComponentState = eTouchState.NONE;

    private readonly bool m_ReportsCancelAsEnded;

    public TouchableComponent(ITouchable owner, bool reportsCancelAsEnded) : base(owner)
    {
        m_ReportsCancelAsEnded = reportsCancelAsEnded;
    }

    public bool FingerBegin(TouchEvent evt)
    {
        bool accepted = m_Touchable.OnTouchBegan(evt);
        if (accepted)
        {
            m_TouchComponentState = eTouchState.BEGAN;
        }
        return accepted;
    }

    public void FingerMove(TouchEvent evt)
    {
        m_TouchComponentState = eTouchState.MOVED;
        m_Touchable.OnTouchMoved(evt);
    }

    public void FingerEnd(TouchEvent evt)
    {
        m_TouchComponentState = eTouchState.ENDED;
        m_Touchable.OnTouchEnded(evt);
    }

    public void FingerCancel(TouchEvent evt)
    {
        if (m_ReportsCancelAsEnded)
        {
            FingerEnd(evt);
        }
    }
}
