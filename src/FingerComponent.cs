using System;
using UnityEngine;

/// <summary>
/// One finger on the screen, with its place in the game world.
/// </summary>
public class FingerComponent
{
    private Vector2 m_ScreenPosition;
    private Vector2 m_PreviousScreenPosition;
    private Vector2 m_InitialScreenPosition;
    private Action m_OnFingerEnded;

    public FingerComponent(int fingerId)
    {
        FingerId = fingerId;
    }

    public int FingerId { get; private set; }

    /// <summary>
    /// The world position under the finger this frame, through the main camera.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            Vector2 screenPosition = m_ScreenPosition;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == FingerId)
                {
                    screenPosition = Input.GetTouch(i).position;
                }
            }
            Vector3 world = CameraManager.Instance.MainCamera.ScreenToWorldPoint(screenPosition);
            return new Vector3(world.x, world.y, 0f);
        }
    }

    public void SetScreenPosition(Vector2 screenPosition)
    {
        m_PreviousScreenPosition = m_ScreenPosition;
        m_ScreenPosition = screenPosition;
    }

    /// <summary>
    /// Starts measuring moves from where the finger is now.
    /// </summary>
    public void InitPosition()
    {
        m_InitialScreenPosition = m_ScreenPosition;
        m_PreviousScreenPosition = m_ScreenPosition;
    }

    /// <summary>
    /// Whether the finger moved since the last frame, or, with sinceInit, since InitPosition.
    /// </summary>
    public bool IsMoving(bool sinceInit)
    {
        return m_ScreenPosition != (sinceInit ? m_InitialScreenPosition : m_PreviousScreenPosition);
    }

    public void SetOnFingerEnded(Action onFingerEnded)
    {
        m_OnFingerEnded = onFingerEnded;
    }

    public void End()
    {
        if (m_OnFingerEnded != null)
        {
            m_OnFingerEnded();
        }
    }
}
