using UnityEngine;
/// <summary>
/// Moves the owner's transform with one finger along the chosen axes, keeping the grabbed point
/// under the finger.
/// </summary>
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
		this.m_DraggableObj = owner;
		this.m_TouchHandler.m_swallowsTouches = true;
		RegisterTouchComponent(TouchHandler.Priority.Medium);
		// The camera defaults to Camera.main, and the two-argument constructor replaces it.
		this.m_AssignedCamera = Camera.main;
	}
	public DraggableComponent(ITouchable owner, Camera ownerCamera) : this(owner)
	{
		this.m_AssignedCamera = ownerCamera;
	}
	public DraggableComponent.eDragAxis Axis
	{
		get
		{
			return this.m_Axis;
		}
		set
		{
			this.m_Axis = value;
		}
	}
	~DraggableComponent()
	{
		this.m_DraggableObj = null;
		this.m_AssignedCamera = null;
	}
	public bool FingerBegin(TouchEvent evt)
	{
		// A new finger is refused while the handler already holds a claimed touch, so only one
		// finger drags.
		if (this.m_TouchHandler.m_claimedTouches.Count != 0)
		{
			return false;
		}
		if (this.m_DraggableObj.OnTouchBegan(evt))
		{
			// The object's screen depth is kept so that the finger is projected to that same depth
			// on begin and on every move.
			this.screenPoint = this.m_AssignedCamera.WorldToScreenPoint(this.m_Owner.transform.position);
			this.offSet = this.m_Owner.transform.position;
			Vector3 fingerWorldPoint = this.m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, this.screenPoint.z));
			if (this.m_Axis == DraggableComponent.eDragAxis.ALL_AXIS)
			{
				// The offset is the object position minus the finger's world point on the dragged
				// axes, while other axes keep the object's absolute coordinate. Example: object
				// x=5 and finger x=3 give offSet.x=2, and a finger at x=4 then puts the object at
				// x=6.
				this.offSet -= fingerWorldPoint;
			}
			else
			{
				switch (this.m_Axis)
				{
				case DraggableComponent.eDragAxis.X_AXIS:
					this.offSet.x = this.offSet.x - fingerWorldPoint.x;
					break;
				case DraggableComponent.eDragAxis.Y_AXIS:
					this.offSet.y = this.offSet.y - fingerWorldPoint.y;
					break;
				case DraggableComponent.eDragAxis.Z_AXIS:
					this.offSet.z = this.offSet.z - fingerWorldPoint.z;
					break;
				case DraggableComponent.eDragAxis.XY_AXIS:
					this.offSet.x = this.offSet.x - fingerWorldPoint.x;
					this.offSet.y = this.offSet.y - fingerWorldPoint.y;
					break;
				case DraggableComponent.eDragAxis.XZ_AXIS:
					this.offSet.x = this.offSet.x - fingerWorldPoint.x;
					this.offSet.z = this.offSet.z - fingerWorldPoint.z;
					break;
				case DraggableComponent.eDragAxis.YZ_AXIS:
					this.offSet.y = this.offSet.y - fingerWorldPoint.y;
					this.offSet.z = this.offSet.z - fingerWorldPoint.z;
					break;
				}
			}
			return true;
		}
		return false;
	}
	public void FingerMove(TouchEvent evt)
	{
		Vector3 position = new Vector3(evt.position.x, evt.position.y, this.screenPoint.z);
		Vector3 newPosition = this.offSet;
		Vector3 fingerWorldPoint = this.m_AssignedCamera.ScreenToWorldPoint(position);
		// Dragged axes add the finger point back onto the offset. The other axes take the stored
		// coordinate, so they stay at their FingerBegin value.
		if (this.m_Axis == DraggableComponent.eDragAxis.ALL_AXIS)
		{
			newPosition += fingerWorldPoint;
		}
		else
		{
			switch (this.m_Axis)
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
		this.m_Owner.transform.position = newPosition;
		this.m_DraggableObj.OnTouchMoved(evt);
	}
	public void FingerEnd(TouchEvent evt)
	{
		this.m_DraggableObj.OnTouchEnded(evt);
	}
	public void FingerCancel(TouchEvent evt)
	{
		// A cancelled touch is reported to the owner as an ended one.
		this.m_DraggableObj.OnTouchEnded(evt);
	}
	public Camera m_AssignedCamera;
	protected ITouchable m_DraggableObj;
	private DraggableComponent.eDragAxis m_Axis = DraggableComponent.eDragAxis.ALL_AXIS;
	private Vector3 offSet;
	private Vector3 screenPoint;
}
