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

	public RepositionToResizeCam.eAxis m_RepositionAxis;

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
		this.Setup();
		if ( m_RespectSafeArea ) {
			this.RefreshSafeArea();
		}
		this.Reposition();
	}

	/// <summary>
	/// Turns safe-area insets into the fraction of the screen left usable, e.g. an inset of 50 on a
	/// 1000-pixel width gives ratio 0.9.
	/// </summary>
	protected void RefreshSafeArea() {
		float insetX = Utils.GetSafeAreaInsetX();
		float insetY = Utils.GetSafeAreaInsetY();
		float ratioX = (insetX / (float)Screen.width);
		float ratioY = (insetY / (float)Screen.height);

		// The inset is doubled on the assumption that it is symmetric on both sides.
		m_SafeAreaRatioX = 1 - ratioX*2;	// we need to tak off Left & Right
		m_SafeAreaRatioY = 1 - ratioY*2;	// we need to tak off Top & Bottom
	}

	[ContextMenu("Force Refresh")]
	private void ForceRefresh()
	{
		this.Refresh(true);
	}

	public virtual void Refresh(bool forceReposition = false)
	{
		if (this.m_Camera == null)
		{
			this.Setup();
		}

		// Visible size is taken from the orthographic camera in world units, not from pixels.
		float newScreenHeight = this.m_Camera.orthographicSize * 2f;
		float newScreenWidth = newScreenHeight * this.m_Camera.aspect;
		if ( m_RespectSafeArea ) {
			RefreshSafeArea();
			newScreenHeight *= m_SafeAreaRatioY;
			newScreenWidth *= m_SafeAreaRatioX;
		}
		// Repositions only when the size changes, so Update costs little on a steady screen.
		if (forceReposition || newScreenHeight != this.m_ScreenHeight || newScreenWidth != this.m_ScreenWidth)
		{
			this.m_ScreenHeight = newScreenHeight;
			this.m_ScreenWidth = newScreenWidth;
			this.Reposition();
		}
	}

	protected virtual void Setup()
	{
		if (this.m_Camera == null)
		{
			this.m_Camera = CameraManager.Instance.GUICamera;
		}
		this.m_ScreenHeight = this.m_Camera.orthographicSize * 2f;
		this.m_ScreenWidth = this.m_ScreenHeight * this.m_Camera.aspect;
		// The start position is captured once and treated as the layout for m_DefaultSize; moving
		// the object later is overwritten.
		this.m_StartPosition = base.transform.localPosition;
	}

	private void Update()
	{
		this.Refresh(false);
	}

	protected void Reposition()
	{
		this.Reposition(this.m_ScreenWidth, this.m_ScreenHeight);
	}

	protected void Reposition(float screenWidth, float screenHeight)
	{
		base.transform.localPosition = this.GetNewPosition(screenWidth, screenHeight);
	}

	protected Vector3 GetNewPosition(float screenWidth, float screenHeight)
	{
		Vector3 offset = Vector3.zero;
		if (this.m_UseAbsolutePosition)
		{
			if (this.m_RepositionAxis != RepositionToResizeCam.eAxis.Y_ONLY)
			{
				// Absolute mode shifts by half the size difference toward the side the object
				// starts on, e.g. width 1224 vs default 1024 moves x by 100 away from centre.
				offset.x = (screenWidth - this.m_DefaultSize.x) / 2f;
				if (this.m_StartPosition.x < 0f)
				{
					offset.x *= -1f;
				}
			}
			if (this.m_RepositionAxis != RepositionToResizeCam.eAxis.X_ONLY)
			{
				offset.y = (screenHeight - this.m_DefaultSize.y) / 2f;
				if (this.m_StartPosition.y < 0f)
				{
					offset.y *= -1f;
				}
			}
		}
		else
		{
			float newScaleX = screenWidth / this.m_DefaultSize.x;
			float newScaleY = screenHeight / this.m_DefaultSize.y;
			if (this.m_RepositionAxis != RepositionToResizeCam.eAxis.Y_ONLY)
			{
				// Relative mode scales the distance from centre, e.g. start x 300 at 1.2 times
				// width adds 60.
				offset.x = (this.m_StartPosition.x + this.m_TweakOffset) * (newScaleX - 1f);
			}
			if (this.m_RepositionAxis != RepositionToResizeCam.eAxis.X_ONLY)
			{
				offset.y = (this.m_StartPosition.y + this.m_TweakOffset) * (newScaleY - 1f);
			}
		}
		return this.m_StartPosition + offset;
	}
}
