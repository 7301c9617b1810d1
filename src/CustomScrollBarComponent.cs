/*
 * A drag handle that slides along one axis between two marker objects and reports its place as a
 * ratio, where 0 is the top/right marker and 1 the bottom-left one. Start sets the pixel-to-unit
 * factor, registers a low-priority touch handler that lets touches pass through to others, records
 * the starting position and snaps to ratio 0. Touch moves shift the handle by the finger's screen
 * delta. Observers are notified on every change: with the touch state for drags, or with null when
 * code calls SetPositionRatio.
 */
using UnityEngine;

public class CustomScrollBarComponent : BaseTouchable, ITouchable
{
    private TouchableComponent m_TouchableCtrl = null;

    public GameObject m_TopRightPosition = null;
    public GameObject m_BottomLeftPosition = null;

    public bool m_IsVertical = true;

    /// <summary>
    /// World units per screen pixel from the GUI camera's vertical extent, e.g. orthographicSize 5
    /// on a 1000-pixel-high screen gives 10 / 1000 = 0.01 units per pixel; it is used for
    /// horizontal drags too.
    /// </summary>
    private float m_ScreenToUnits = 0.0f;

    /// <summary>
    /// Only the off-axis coordinate is read from this, to keep the handle on its track while
    /// dragging.
    /// </summary>
    private Vector3 m_InitialPosition = Vector3.zero;
    private Vector3 m_LastPosition = Vector3.zero;

    #region Protected Functions

    private void Start()
    {
        m_ScreenToUnits = CameraManager.Instance.GUICamera.orthographicSize * 2.0f / Screen.height;

        m_TouchableCtrl = new TouchableComponent(this, true);
        m_TouchableCtrl.RegisterTouchComponent(TouchHandler.Priority.Low);
        m_TouchableCtrl.getTouchHandler().m_swallowsTouches = false;

        m_InitialPosition = gameObject.transform.localPosition;

        SetPositionRatio(0.0f);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The null check and reset make a second teardown harmless.
        if (m_TouchableCtrl != null)
        {
            m_TouchableCtrl.UnregisterTouchComponent();
            m_TouchableCtrl = null;
        }
    }

    #endregion	//	Protected Functions

    #region Public Functions

    /// <summary>
    /// Inverts SetPositionRatio's Lerp; the markers must differ on the active axis. With bottom y
    /// 0, top y 10 and handle y 2.5, the ratio is 1 - 0.25 = 0.75. Without both markers it returns
    /// 0.
    /// </summary>
    public float GetPositionRatio()
    {
        float ratio = 0.0f;
        if (m_TopRightPosition != null && m_BottomLeftPosition != null)
        {
            if (m_IsVertical == true)
            {
                ratio = 1.0f - (gameObject.transform.localPosition.y - m_BottomLeftPosition.transform.localPosition.y) / (m_TopRightPosition.transform.localPosition.y - m_BottomLeftPosition.transform.localPosition.y);
            }
            else
            {
                ratio = 1.0f - (gameObject.transform.localPosition.x - m_BottomLeftPosition.transform.localPosition.x) / (m_TopRightPosition.transform.localPosition.x - m_BottomLeftPosition.transform.localPosition.x);
            }
        }
        return ratio;
    }

    public void SetPositionRatio(float ratio, bool clampRatio = true)
    {
		if (clampRatio == true)
		{
        	ratio = Mathf.Clamp01(ratio);
		}
		else
		{
			// Unclamped input wraps by one step only: -0.25 becomes 0.75 and 1.3 becomes 0.3,
			// while -1.5 becomes -0.5, which Mathf.Lerp then clamps to the top/right end.
			if (ratio < 0)
			{
				ratio = ratio+1;
			}
			else if (ratio > 1)
			{
				ratio = ratio-1;
			}

		}

        if (m_TopRightPosition != null && m_BottomLeftPosition != null)
        {
            Vector3 updatedPosition = gameObject.transform.localPosition;
            if (m_IsVertical == true)
            {
                updatedPosition.y = Mathf.Lerp(m_TopRightPosition.transform.localPosition.y, m_BottomLeftPosition.transform.localPosition.y, ratio);
            }
            else
            {
                updatedPosition.x = Mathf.Lerp(m_TopRightPosition.transform.localPosition.x, m_BottomLeftPosition.transform.localPosition.x, ratio);
            }
            gameObject.transform.localPosition = updatedPosition;

            //  Explicitly notify observers that the position has changed.
            NotifyObservers(null);
        }
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        // Stored so the first move's delta is measured from where the touch began.
        m_LastPosition = evt.position;

        NotifyObservers(m_TouchableCtrl.m_TouchComponentState);

        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_TopRightPosition != null && m_BottomLeftPosition != null)
        {
            Vector3 updatedPosition = gameObject.transform.localPosition;
            if (m_IsVertical == true)
            {
                // The off-axis coordinate is reset to its starting value so the drag stays on one
                // axis.
                updatedPosition.x = m_InitialPosition.x;
                updatedPosition.y += (evt.position.y - m_LastPosition.y) * m_ScreenToUnits;
                // The clamp assumes the bottom-left marker sits below the top-right one on this
                // axis.
                updatedPosition.y = Mathf.Clamp(updatedPosition.y, m_BottomLeftPosition.transform.localPosition.y, m_TopRightPosition.transform.localPosition.y);
            }
            else
            {
                updatedPosition.y = m_InitialPosition.y;
                updatedPosition.x += (evt.position.x - m_LastPosition.x) * m_ScreenToUnits;
                updatedPosition.x = Mathf.Clamp(updatedPosition.x, m_BottomLeftPosition.transform.localPosition.x, m_TopRightPosition.transform.localPosition.x);
            }
            gameObject.transform.localPosition = updatedPosition;
            m_LastPosition = evt.position;

            NotifyObservers(m_TouchableCtrl.m_TouchComponentState);
        }
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        NotifyObservers(m_TouchableCtrl.m_TouchComponentState);
    }

    #endregion	//	Public Functions
}
