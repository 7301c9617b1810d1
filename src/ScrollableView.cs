/*
 * Scrolls a child object along one axis inside this object's box collider, driven by touch drags
 * and by a decelerating glide after release. Start registers a touch handler that lets touches
 * pass through, caches the scrolling object's bounds, aligns it to the top or left edge, and gives
 * every renderer under it a clip shader bounded by the view's edges. Touch callbacks and Update
 * move the content through MoveWithDelta, which clamps it back inside the view and notifies
 * observers. Update also calls Refresh, which recomputes bounds and clip edges whenever the view
 * moves or the content's collider changes size or offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollableView : Subject, ITouchable
{
	public GameObject m_ScrollingObject;

	/// <summary>
	/// The handler registered with this priority does not swallow touches, so views under this one
	/// still receive them.
	/// </summary>
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;

	public bool m_IsClipBoxToScreen;

	public bool m_IsVertical = true;

	public bool m_HandleMultiTouches = true;

	public Transform m_ParentRoot;

	public string m_VerticalClipShader = "TelraTia/Clip Height Alpha";

	public string m_HorizontalClipShader = "TelraTia/Clip Width Alpha";

	public string m_VerticalTextClipShader = "TelraTia/Clipped Height 3D Text Shader";

	public string m_HoriontalTextClipShader = "TelraTia/Clipped Width 3D Text Shader";

	public List<UIButton> m_ButtonsToCancelOnMove = new List<UIButton>();

	protected TouchableComponent m_TouchableComponent;

	private BoxCollider m_BoxCollider;

	/// <summary>
	/// World-space extents of the scrolling object's box collider, re-read every frame in Update.
	/// </summary>
	private Vector3 m_ScrollingObjectHalfSize;

	/// <summary>
	/// Offset of the scrolling object's collider center from its transform position, so edges are
	/// position + offset ± half size.
	/// </summary>
	private Vector3 m_ScrollingObjectBoundCenter;

	private Vector2 m_LastTouchPosition;

	private float m_LastTouchTime;

	private bool m_IsDragging;

	private float m_DragSpeed;

	private bool m_IsAutoMoving;

	/// <summary>
	/// View position at the last clip update; Update compares against it to detect that the view
	/// itself was moved.
	/// </summary>
	private Vector3 m_LastPosition;

	private const float kMaxSpeed = 300f;

	private const float kAutoMoveSpeedTrigger = 50f;

	private const float kMouvementTrigger = 10f;

	/// <summary>
	/// Used squared in Update, giving a deceleration of 400 units per second per second.
	/// </summary>
	private const float kAcceleration = 20f;

	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultiTouches;
		// Null when the collider is not a BoxCollider, in which case Refresh and both snaps do
		// nothing.
		m_BoxCollider = GetComponent<Collider>() as BoxCollider;
		UpdateBoundingBox();
		// Needs the bounds from UpdateBoundingBox first, since the snap offsets come from the
		// cached half size and center.
		SnapTopOrLeft();
		Shader clipShader = Shader.Find((!m_IsVertical) ? m_HorizontalClipShader : m_VerticalClipShader);
		Shader clipTextShader = Shader.Find((!m_IsVertical) ? m_HoriontalTextClipShader : m_VerticalTextClipShader);
		float scrollViewTopOrLeft = GetScrollViewTopOrLeft();
		float scrollViewBottomOrRight = GetScrollViewBottomOrRight();
		UpdateClipingShader(m_ScrollingObject.transform, scrollViewTopOrLeft, scrollViewBottomOrRight, clipShader, clipTextShader);
		m_LastPosition = transform.position;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}

	protected virtual void Update()
	{
		if (m_IsAutoMoving)
		{
			float previousDragSpeed = m_DragSpeed;
			// Pushes the speed toward zero by 400 × deltaTime. For example, a glide of 300 loses
			// about 6.7 per frame at 60 fps and stops after 0.75 s.
			m_DragSpeed += (!(m_DragSpeed >= 0f) ? 1 : -1) * kAcceleration * kAcceleration * Time.deltaTime;
			// A sign change means this frame overshot zero, so the glide ends instead of
			// reversing.
			if (m_DragSpeed * previousDragSpeed < 0f)
			{
				m_IsAutoMoving = false;
				m_DragSpeed = 0f;
			}
			else
			{
				MoveWithDelta(Time.deltaTime * m_DragSpeed);
			}
		}
		if (transform.position != m_LastPosition)
		{
			Refresh();
		}
		Vector3 previousHalfSize = m_ScrollingObjectHalfSize;
		Vector3 previousBoundCenter = m_ScrollingObjectBoundCenter;
		m_ScrollingObjectHalfSize = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.extents;
		m_ScrollingObjectBoundCenter = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.center - m_ScrollingObject.transform.position;
		// The content changed size or offset, so the clip edges are updated and a zero move
		// re-clamps it inside the view.
		if (m_ScrollingObjectHalfSize != previousHalfSize || m_ScrollingObjectBoundCenter != previousBoundCenter)
		{
			Refresh();
			MoveWithDelta(0f);
		}
	}

	public virtual void Refresh()
	{
		if (m_BoxCollider != null)
		{
			UpdateBoundingBox();
			float scrollViewTopOrLeft = GetScrollViewTopOrLeft();
			float scrollViewBottomOrRight = GetScrollViewBottomOrRight();
			Shader clipShader = Shader.Find((!m_IsVertical) ? m_HorizontalClipShader : m_VerticalClipShader);
			Shader clipTextShader = Shader.Find((!m_IsVertical) ? m_HoriontalTextClipShader : m_VerticalTextClipShader);
			UpdateClipingShader(m_ScrollingObject.transform, scrollViewTopOrLeft, scrollViewBottomOrRight, clipShader, clipTextShader);
			m_LastPosition = transform.position;
		}
	}

	protected virtual void UpdateBoundingBox()
	{
		if (m_IsClipBoxToScreen)
		{
			ClipBoxToScreen();
		}
		m_ScrollingObjectHalfSize = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.extents;
		m_ScrollingObjectBoundCenter = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.center - m_ScrollingObject.transform.position;
	}

	protected virtual void ClipBoxToScreen()
	{
		Vector3 boxCenter = transform.position;
		if (m_ParentRoot != null)
		{
			boxCenter -= m_ParentRoot.position;
		}
		// The box center is measured relative to m_ParentRoot when set, so the screen limits are
		// taken as that root's local frame.
		boxCenter += m_BoxCollider.center;
		Vector3 overshoot = Vector3.zero;
		// The GUI camera is orthographic, so the visible half-height is orthographicSize and the
		// half-width is that times aspect. Only one side per axis is corrected, chosen by the
		// else-if.
		if (boxCenter.y - m_BoxCollider.size.y / 2f < -CameraManager.Instance.GUICamera.orthographicSize)
		{
			overshoot.y = boxCenter.y - m_BoxCollider.size.y / 2f + CameraManager.Instance.GUICamera.orthographicSize;
		}
		else if (boxCenter.y + m_BoxCollider.size.y / 2f > CameraManager.Instance.GUICamera.orthographicSize)
		{
			overshoot.y = boxCenter.y + m_BoxCollider.size.y / 2f - CameraManager.Instance.GUICamera.orthographicSize;
		}
		float halfWidth = CameraManager.Instance.GUICamera.orthographicSize * CameraManager.Instance.GUICamera.aspect;
		if (boxCenter.x - m_BoxCollider.size.x / 2f < -halfWidth)
		{
			overshoot.x = boxCenter.x - m_BoxCollider.size.x / 2f + halfWidth;
		}
		else if (boxCenter.x + m_BoxCollider.size.x / 2f > halfWidth)
		{
			overshoot.x = boxCenter.x + m_BoxCollider.size.x / 2f - halfWidth;
		}
		if (overshoot.x != 0f || overshoot.y != 0f)
		{
			// Shrinks the box by the overshoot on one side and shifts its center by half, keeping
			// the other edge fixed. For example, with size.y 10 at center 1 and orthographicSize
			// 5, the top overshoots by 1, giving size 9 at center 0.5 with the top at 5.
			m_BoxCollider.center -= overshoot / 2f;
			m_BoxCollider.size -= new Vector3(Mathf.Abs(overshoot.x), Mathf.Abs(overshoot.y), 0f);
		}
	}

	protected virtual void UpdateClipingShader(Transform parent, float clipPosTopOrLeft, float clipPosBottomOrRight, Shader clipShader = null, Shader clipTextShader = null)
	{
		if (parent.GetComponent<Renderer>() != null)
		{
			if (parent.GetComponent<TextMesh>() != null && clipTextShader != null)
			{
				parent.GetComponent<Renderer>().material.shader = clipTextShader;
			}
			else if (clipShader != null)
			{
				parent.GetComponent<Renderer>().material.shader = clipShader;
			}
			// Both horizontal and vertical shaders receive the edges as _PositionTop and
			// _PositionBottom, holding left and right on the horizontal axis. Unity's
			// Renderer.material gives each renderer its own material instance.
			parent.GetComponent<Renderer>().material.SetFloat("_PositionTop", clipPosTopOrLeft);
			parent.GetComponent<Renderer>().material.SetFloat("_PositionBottom", clipPosBottomOrRight);
		}
		// Recurses over the whole hierarchy, so every descendant renderer is clipped, including
		// text meshes.
		foreach (Transform child in parent)
		{
			UpdateClipingShader(child, clipPosTopOrLeft, clipPosBottomOrRight, clipShader, clipTextShader);
		}
	}

	protected void SnapTopOrLeft()
	{
		if (m_BoxCollider != null)
		{
			m_IsAutoMoving = false;
			Vector3 position = m_ScrollingObject.transform.position;
			// On the scroll axis this lines up the content's leading edge with the view's edge. On
			// the other axis the content takes the view's own position. For example, with the view
			// at y 0, box extents 5 and content half size 10, the content goes to y −5, putting
			// its top at 5.
			position.x = transform.position.x + ((!m_IsVertical) ? (m_BoxCollider.center.x - m_BoxCollider.bounds.extents.x + m_ScrollingObjectHalfSize.x - m_ScrollingObjectBoundCenter.x) : 0f);
			position.y = transform.position.y + ((!m_IsVertical) ? 0f : (m_BoxCollider.center.y + m_BoxCollider.bounds.extents.y - m_ScrollingObjectBoundCenter.y - m_ScrollingObjectHalfSize.y));
			m_ScrollingObject.transform.position = position;
		}
	}

	protected void SnapBottomOrRight()
	{
		if (m_BoxCollider != null)
		{
			m_IsAutoMoving = false;
			Vector3 position = m_ScrollingObject.transform.position;
			position.x = transform.position.x + ((!m_IsVertical) ? (m_BoxCollider.center.x + m_BoxCollider.bounds.extents.x - m_ScrollingObjectHalfSize.x - m_ScrollingObjectBoundCenter.x) : 0f);
			position.y = transform.position.y + ((!m_IsVertical) ? 0f : (m_BoxCollider.center.y - m_BoxCollider.bounds.extents.y + m_ScrollingObjectHalfSize.y - m_ScrollingObjectBoundCenter.y));
			m_ScrollingObject.transform.position = position;
		}
	}

	protected float GetScrollingObjectTopOrLeft()
	{
		float result;
		// Top is the larger y on the vertical axis, while left is the smaller x on the horizontal
		// one, so the comparison direction flips between axes in MoveWithDelta.
		if (m_IsVertical)
		{
			result = m_ScrollingObject.transform.position.y + m_ScrollingObjectHalfSize.y + m_ScrollingObjectBoundCenter.y;
		}
		else
		{
			result = m_ScrollingObject.transform.position.x - m_ScrollingObjectHalfSize.x + m_ScrollingObjectBoundCenter.x;
		}
		return result;
	}

	protected float GetScrollingObjectBottomOrRight()
	{
		float result;
		if (m_IsVertical)
		{
			result = m_ScrollingObject.transform.position.y - m_ScrollingObjectHalfSize.y + m_ScrollingObjectBoundCenter.y;
		}
		else
		{
			result = m_ScrollingObject.transform.position.x + m_ScrollingObjectHalfSize.x + m_ScrollingObjectBoundCenter.x;
		}
		return result;
	}

	protected float GetScrollViewTopOrLeft()
	{
		float result;
		if (m_IsVertical)
		{
			result = transform.position.y + m_BoxCollider.center.y + m_BoxCollider.bounds.extents.y;
		}
		else
		{
			result = transform.position.x + m_BoxCollider.center.x - m_BoxCollider.bounds.extents.x;
		}
		return result;
	}

	protected float GetScrollViewBottomOrRight()
	{
		float result;
		if (m_IsVertical)
		{
			result = transform.position.y + m_BoxCollider.center.y - m_BoxCollider.bounds.extents.y;
		}
		else
		{
			result = transform.position.x + m_BoxCollider.center.x + m_BoxCollider.bounds.extents.x;
		}
		return result;
	}

	protected void MoveWithDelta(float delta)
	{
		Vector3 position = m_ScrollingObject.transform.position;
		if (m_IsVertical)
		{
			position.y += delta;
		}
		else
		{
			position.x += delta;
		}
		m_ScrollingObject.transform.position = position;
		// Only one snap runs. Content smaller than the view fails the first test in both axes
		// after any move, so it stays pinned to the top or left edge.
		if ((m_IsVertical && GetScrollingObjectTopOrLeft() < GetScrollViewTopOrLeft()) || (!m_IsVertical && GetScrollingObjectTopOrLeft() > GetScrollViewTopOrLeft()))
		{
			SnapTopOrLeft();
		}
		else if ((m_IsVertical && GetScrollingObjectBottomOrRight() > GetScrollViewBottomOrRight()) || (!m_IsVertical && GetScrollingObjectBottomOrRight() < GetScrollViewBottomOrRight()))
		{
			SnapBottomOrRight();
		}
		// Observers are notified even for a zero delta, as when Update re-clamps after a bounds
		// change.
		NotifyObservers(TouchPhase.Moved);
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		m_LastTouchPosition = evt.position;
		m_IsDragging = false;
		// A new touch stops any glide immediately.
		m_IsAutoMoving = false;
		m_DragSpeed = 0f;
		NotifyObservers(TouchPhase.Began);
		// Returns true only when the content is larger than the view along the scroll axis, so
		// there is something to scroll.
		return !m_IsVertical ? (m_ScrollingObjectHalfSize.x > m_BoxCollider.bounds.extents.x) : (m_ScrollingObjectHalfSize.y > m_BoxCollider.bounds.extents.y);
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		float delta;
		if (m_IsVertical)
		{
			delta = evt.position.y - m_LastTouchPosition.y;
		}
		else
		{
			delta = evt.position.x - m_LastTouchPosition.x;
		}
		if (HardwareManager.Instance.IsRunning4xResolution())
		{
			// The delta is halved at 4x resolution so the same finger motion scrolls the same
			// distance.
			delta /= 2f;
		}
		if (m_IsDragging)
		{
			// Speed is pixels per second since the previous move. It is clamped to ±300 and kept
			// for the glide that starts when the touch ends.
			m_DragSpeed = delta / (Time.time - m_LastTouchTime);
			if (Mathf.Abs(m_DragSpeed) > kMaxSpeed)
			{
				if (m_DragSpeed > kMaxSpeed)
				{
					m_DragSpeed = kMaxSpeed;
				}
				else
				{
					m_DragSpeed = -kMaxSpeed;
				}
			}
			m_LastTouchPosition = evt.position;
			m_LastTouchTime = Time.time;
			MoveWithDelta(delta);
		}
		else if (Mathf.Abs(delta) > kMouvementTrigger)
		{
			m_IsDragging = true;
			m_LastTouchPosition = evt.position;
			m_LastTouchTime = Time.time;
			m_DragSpeed = 0f;
			// Once the touch turns into a scroll, enabled buttons listed here are cancelled so
			// releasing the finger does not also press them.
			for (int i = 0; i < m_ButtonsToCancelOnMove.Count; i++)
			{
				if (m_ButtonsToCancelOnMove[i].m_IsEnabled)
				{
					m_ButtonsToCancelOnMove[i].CancelButton();
				}
			}
		}
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		// A glide starts only above 50. For example, a release speed of 120 decelerating at 400
		// per second glides for 0.3 s, covering about 18 units.
		if (Mathf.Abs(m_DragSpeed) > kAutoMoveSpeedTrigger)
		{
			m_IsAutoMoving = true;
		}
		m_IsDragging = false;
		NotifyObservers(TouchPhase.Ended);
	}
}
