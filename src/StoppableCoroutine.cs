using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine that can be stopped from outside, and that can wait out game pauses.
/// </summary>
public class StoppableCoroutine
{
    private readonly IEnumerator m_Routine;
    private readonly bool m_IsPausable;
    private bool m_IsStopped;

    public StoppableCoroutine(IEnumerator routine, bool isPausable)
    {
        m_Routine = routine;
        m_IsPausable = isPausable;
    }

    public void Stop()
    {
        m_IsStopped = true;
    }

    /// <summary>
    /// Runs the routine until it ends or is stopped. A pausable routine does not move while the
    /// game is paused.
    /// </summary>
    public IEnumerator Run()
    {
        while (!m_IsStopped)
        {
            if (m_IsPausable && PauseManager.Instance.IsPaused)
            {
                yield return null;
            }
            else if (m_Routine.MoveNext())
            {
                yield return m_Routine.Current;
            }
            else
            {
                break;
            }
        }
    }
}
