using UnityEngine;

/// <summary>
/// A countdown that its owner drives from its Update: Start arms it for a duration, each Update
/// advances it by the frame's time, and when the time is up it stops and calls m_OnDone once.
/// </summary>
public class Timer
{
    public delegate void OnDone();

    /// <summary>
    /// Called once each time the countdown ends.
    /// </summary>
    public OnDone m_OnDone;

    private float m_Duration;
    private float m_Remaining;
    private bool m_IsRunning;
    private readonly bool m_UseUnscaledTime;

    /// <summary>
    /// A stopped countdown of the duration; with useUnscaledTime it runs on real time, so a time
    /// scale of 0 does not hold it.
    /// </summary>
    public Timer(float duration, bool useUnscaledTime)
    {
        m_Duration = duration;
        m_UseUnscaledTime = useUnscaledTime;
    }

    public void Start(float duration)
    {
        m_Duration = duration;
        Restart();
    }

    /// <summary>
    /// Starts again with the last duration.
    /// </summary>
    public void Restart()
    {
        m_Remaining = m_Duration;
        m_IsRunning = true;
    }

    public void Stop()
    {
        m_IsRunning = false;
    }

    public void Update()
    {
        if (m_IsRunning)
        {
            m_Remaining -= m_UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_Remaining <= 0f)
            {
                m_IsRunning = false;
                if (m_OnDone != null)
                {
                    m_OnDone();
                }
            }
        }
    }
}
