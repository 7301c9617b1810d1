using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one FingerComponent for each finger on the screen, so that touchable objects can share
/// out the fingers: a finger is taken by one object until it is made available again.
/// </summary>
public class FingerController : MonoBehaviour
{
    private readonly Dictionary<int, FingerComponent> m_Fingers = new Dictionary<int, FingerComponent>();
    private readonly HashSet<FingerComponent> m_TakenFingers = new HashSet<FingerComponent>();

    public bool FingerIsAvailable
    {
        get { return GetAvailableFinger(false) != null; }
    }

    private void Update()
    {
        UpdateFingers();
    }

    /// <summary>
    /// Adds the fingers that came down, moves the others and ends the ones that lifted.
    /// </summary>
    public void UpdateFingers()
    {
        var down = new HashSet<int>();
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                continue;
            }
            down.Add(touch.fingerId);
            FingerComponent finger;
            if (!m_Fingers.TryGetValue(touch.fingerId, out finger))
            {
                finger = new FingerComponent(touch.fingerId);
                m_Fingers.Add(touch.fingerId, finger);
            }
            finger.SetScreenPosition(touch.position);
        }
        foreach (FingerComponent finger in new List<FingerComponent>(m_Fingers.Values))
        {
            if (!down.Contains(finger.FingerId))
            {
                m_Fingers.Remove(finger.FingerId);
                m_TakenFingers.Remove(finger);
                finger.End();
            }
        }
    }

    /// <summary>
    /// The finger with this id, taken; null when it isn't on the screen.
    /// </summary>
    public FingerComponent GetFinger(int fingerId)
    {
        FingerComponent finger;
        if (m_Fingers.TryGetValue(fingerId, out finger))
        {
            m_TakenFingers.Add(finger);
        }
        return finger;
    }

    /// <summary>
    /// A finger on the screen that nothing holds, taken; null when there is none.
    /// </summary>
    public FingerComponent GetAvailableFinger()
    {
        return GetAvailableFinger(true);
    }

    private FingerComponent GetAvailableFinger(bool take)
    {
        foreach (FingerComponent finger in m_Fingers.Values)
        {
            if (!m_TakenFingers.Contains(finger))
            {
                if (take)
                {
                    m_TakenFingers.Add(finger);
                }
                return finger;
            }
        }
        return null;
    }

    public void SetFingerAvailable(FingerComponent finger)
    {
        m_TakenFingers.Remove(finger);
    }
}
