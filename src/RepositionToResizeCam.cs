/*
 * Keeps a transform's local position in step with the visible area of an orthographic GUI camera.
 * Setup stores the start local position and the camera's size in world units. Update calls Refresh
 * each frame, which recomputes that size, can shrink it by the safe-area insets, and calls
 * Reposition only when the size has changed or a refresh is forced.
 */
using UnityEngine;

public class RepositionToResizeCam : MonoBehaviour
{
	public enum eAxis
	{
		X_AND_Y,
		X_ONLY,
		Y_ONLY
	}

	public Camera m_Camera;

	public eAxis m_RepositionAxis;

	public Vector2 m_DefaultSize = new Vector2(1024f, 768f);

	public float m_TweakOffset;

	public bool m_UseAbsolutePosition;

	protected Vector3 m_StartPosition;

	protected float m_ScreenHeight;

	protected float m_ScreenWidth;

	public bool m_RespectSafeArea = false;

	protected float m_SafeAreaRatioX = 1f;

	protected float m_SafeAreaRatioY = 1f;

	private void Awake()
	{
		Setup();
		if ( m_RespectSafeArea ) {
			RefreshSafeArea();
		}
		Reposition();
	}

	protected void RefreshSafeArea() {
		float insetX = Utils.GetSafeAreaInsetX();
		float insetY = Utils.GetSafeAreaInsetY();
		float ratioX = insetX / Screen.width;
		float ratioY = insetY / Screen.height;

		// The inset is taken off both sides, so an inset of 50 on a 1000-pixel width gives a ratio
		// of 0.9.
		m_SafeAreaRatioX = 1 - ratioX*2;	// we need to tak off Left & Right
		m_SafeAreaRatioY = 1 - ratioY*2;	// we need to tak off Top & Bottom
	}

	[ContextMenu("Force Refresh")]
	private void ForceRefresh()
	{
		Refresh(true);
	}

	public virtual void Refresh(bool forceReposition = false)
	{
		if (m_Camera == null)
		{
			Setup();
		}

		float newScreenHeight = m_Camera.orthographicSize * 2f;
		float newScreenWidth = newScreenHeight * m_Camera.aspect;
		if ( m_RespectSafeArea ) {
			RefreshSafeArea();
			newScreenHeight *= m_SafeAreaRatioY;
			newScreenWidth *= m_SafeAreaRatioX;
		}
		// This is an exact float comparison, so any change in orthographic size or aspect moves
		// the element.
		if (forceReposition || newScreenHeight != m_ScreenHeight || newScreenWidth != m_ScreenWidth)
		{
			m_ScreenHeight = newScreenHeight;
			m_ScreenWidth = newScreenWidth;
			Reposition();
		}
	}

	protected virtual void Setup()
	{
		if (m_Camera == null)
		{
			m_Camera = CameraManager.Instance.GUICamera;
		}
		m_ScreenHeight = m_Camera.orthographicSize * 2f;
		m_ScreenWidth = m_ScreenHeight * m_Camera.aspect;
		m_StartPosition = transform.localPosition;
	}

	private void Update()
	{
		Refresh(false);
	}

	protected void Reposition()
	{
		Reposition(m_ScreenWidth, m_ScreenHeight);
	}

	protected void Reposition(float screenWidth, float screenHeight)
	{
		transform.localPosition = GetNewPosition(screenWidth, screenHeight);
	}

	protected Vector3 GetNewPosition(float screenWidth, float screenHeight)
	{
		Vector3 offset = Vector3.zero;
		if (m_UseAbsolutePosition)
		{
			if (m_RepositionAxis != eAxis.Y_ONLY)
			{
				// In absolute mode the element moves by half the extra size, away from the centre;
				// a width of 1200 against 1024 gives 88, negated when the start x is negative.
				offset.x = (screenWidth - m_DefaultSize.x) / 2f;
				if (m_StartPosition.x < 0f)
				{
					offset.x *= -1f;
				}
			}
			if (m_RepositionAxis != eAxis.X_ONLY)
			{
				offset.y = (screenHeight - m_DefaultSize.y) / 2f;
				if (m_StartPosition.y < 0f)
				{
					offset.y *= -1f;
				}
			}
		}
		else
		{
			float newScaleX = screenWidth / m_DefaultSize.x;
			float newScaleY = screenHeight / m_DefaultSize.y;
			if (m_RepositionAxis != eAxis.Y_ONLY)
			{
				// In proportional mode, a start x of 100 with a width ratio of 1.25 gives an
				// offset of 25, which places the element at 125.
				offset.x = (m_StartPosition.x + m_TweakOffset) * (newScaleX - 1f);
			}
			if (m_RepositionAxis != eAxis.X_ONLY)
			{
				offset.y = (m_StartPosition.y + m_TweakOffset) * (newScaleY - 1f);
			}
		}
		return m_StartPosition + offset;
	}
}
