/*
 * Moves its owner's transform to follow a dragged finger, limited to the world axes chosen through
 * Axis. FingerBegin accepts a touch only when no touch is already claimed and the owner's
 * OnTouchBegan agrees. It then records the owner's screen depth and the offset between the owner
 * and the finger's world point on the active axes. FingerMove projects the finger at that same
 * depth and adds the offset back, so the grab point stays fixed. A camera given to the constructor
 * replaces Camera.main.
 */
using UnityEngine;
public class DraggableComponent : BaseTouchComponent, ITouchHandler
{
	public enum eDragAxis
	{
		X_AXIS,
		Y_AXIS,
		Z_AXIS,
		XY_AXIS,
		XZ_AXIS,
		YZ_AXIS,
		ALL_AXIS
	}
	public DraggableComponent(ITouchable owner) : base(owner)
	{
		m_DraggableObj = owner;
		m_TouchHandler.m_swallowsTouches = true;
		RegisterTouchComponent(TouchHandler.Priority.Medium);
		m_AssignedCamera = Camera.main;
	}
	public DraggableComponent(ITouchable owner, Camera ownerCamera) : this(owner)
	{
		m_AssignedCamera = ownerCamera;
	}
	public DraggableComponent.eDragAxis Axis
	{
		get
		{
			return m_Axis;
		}
		set
		{
			m_Axis = value;
		}
	}
	~DraggableComponent()
	{
		m_DraggableObj = null;
		m_AssignedCamera = null;
	}
	public bool FingerBegin(TouchEvent evt)
	{
		if (m_TouchHandler.m_claimedTouches.Count != 0)
		{
			return false;
		}
		if (m_DraggableObj.OnTouchBegan(evt))
		{
			// The z component is the owner's depth from the camera. FingerMove reuses it so the
			// finger is projected onto the same depth and the object does not jump toward or away
			// from the camera.
			screenPoint = m_AssignedCamera.WorldToScreenPoint(m_Owner.transform.position);
			// Axes that are not dragged keep the owner's own coordinates. Example with X_AXIS:
			// owner at (2,0,5) and finger at x 1.5 give an offset of (0.5,0,5); a later finger x
			// of 3 moves the owner to (3.5,0,5).
			offSet = m_Owner.transform.position;
			Vector3 fingerWorldPoint = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, screenPoint.z));
			if (m_Axis == DraggableComponent.eDragAxis.ALL_AXIS)
			{
				offSet -= fingerWorldPoint;
			}
			else
			{
				switch (m_Axis)
				{
				case DraggableComponent.eDragAxis.X_AXIS:
					offSet.x = offSet.x - fingerWorldPoint.x;
					break;
				case DraggableComponent.eDragAxis.Y_AXIS:
					offSet.y = offSet.y - fingerWorldPoint.y;
					break;
				case DraggableComponent.eDragAxis.Z_AXIS:
					offSet.z = offSet.z - fingerWorldPoint.z;
					break;
				case DraggableComponent.eDragAxis.XY_AXIS:
					offSet.x = offSet.x - fingerWorldPoint.x;
					offSet.y = offSet.y - fingerWorldPoint.y;
					break;
				case DraggableComponent.eDragAxis.XZ_AXIS:
					offSet.x = offSet.x - fingerWorldPoint.x;
					offSet.z = offSet.z - fingerWorldPoint.z;
					break;
				case DraggableComponent.eDragAxis.YZ_AXIS:
					offSet.y = offSet.y - fingerWorldPoint.y;
					offSet.z = offSet.z - fingerWorldPoint.z;
					break;
				}
			}
			return true;
		}
		return false;
	}
	public void FingerMove(TouchEvent evt)
	{
		// Depends on screenPoint and offSet from a FingerBegin that succeeded; the owner's
		// position is set before OnTouchMoved is called.
		Vector3 position = new Vector3(evt.position.x, evt.position.y, screenPoint.z);
		Vector3 newPosition = offSet;
		Vector3 fingerWorldPoint = m_AssignedCamera.ScreenToWorldPoint(position);
		if (m_Axis == DraggableComponent.eDragAxis.ALL_AXIS)
		{
			newPosition += fingerWorldPoint;
		}
		else
		{
			switch (m_Axis)
			{
			case DraggableComponent.eDragAxis.X_AXIS:
				newPosition.x += fingerWorldPoint.x;
				break;
			case DraggableComponent.eDragAxis.Y_AXIS:
				newPosition.y += fingerWorldPoint.y;
				break;
			case DraggableComponent.eDragAxis.Z_AXIS:
				newPosition.z += fingerWorldPoint.z;
				break;
			case DraggableComponent.eDragAxis.XY_AXIS:
				newPosition.x += fingerWorldPoint.x;
				newPosition.y += fingerWorldPoint.y;
				break;
			case DraggableComponent.eDragAxis.XZ_AXIS:
				newPosition.x += fingerWorldPoint.x;
				newPosition.z += fingerWorldPoint.z;
				break;
			case DraggableComponent.eDragAxis.YZ_AXIS:
				newPosition.y += fingerWorldPoint.y;
				newPosition.z += fingerWorldPoint.z;
				break;
			}
		}
		m_Owner.transform.position = newPosition;
		m_DraggableObj.OnTouchMoved(evt);
	}
	public void FingerEnd(TouchEvent evt)
	{
		m_DraggableObj.OnTouchEnded(evt);
	}
	/// <summary>
	/// A cancelled touch is reported to the owner exactly like an ended one.
	/// </summary>
	public void FingerCancel(TouchEvent evt)
	{
		m_DraggableObj.OnTouchEnded(evt);
	}
	public Camera m_AssignedCamera;
	protected ITouchable m_DraggableObj;
	/// <summary>
	/// Defaults to free movement on all three axes.
	/// </summary>
	private DraggableComponent.eDragAxis m_Axis = DraggableComponent.eDragAxis.ALL_AXIS;
	private Vector3 offSet;
	private Vector3 screenPoint;
}
