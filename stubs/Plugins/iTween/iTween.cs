// Stand-in for iTween, the tweening library: one iTween component per running tween on a
// GameObject. Not served by any registry. Nothing in the game starts a tween, so no tween moves
// anything here; it keeps the running flag and the pause and resume that the game calls.
using UnityEngine;

/// <summary>A tween on its GameObject; pausing stops it until it is resumed.</summary>
public class iTween : MonoBehaviour
{
    /// <summary>Whether the tween is playing (false while paused).</summary>
    public bool isRunning;

    private bool m_IsPaused;

    /// <summary>Pauses the running tweens of the object and of its children.</summary>
    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponentsInChildren<iTween>(true))
        {
            if (tween.isRunning)
            {
                tween.isRunning = false;
                tween.m_IsPaused = true;
            }
        }
    }

    /// <summary>Resumes the paused tweens of the object and of its children.</summary>
    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponentsInChildren<iTween>(true))
        {
            if (tween.m_IsPaused)
            {
                tween.m_IsPaused = false;
                tween.isRunning = true;
            }
        }
    }
}
