/*
 * Makes a scrollable list item touchable by registering a TouchableComponent in Start. It tracks
 * each touch through a state and sub-state, reporting every begin and end to its observers. The
 * scroll controller assigned to it is one of those observers. When DetectButtons is on, it also
 * forwards state changes from the UIButtons inside its ScrollDataItem's displayed object, and
 * cancels a button when the matching touch check fails. Those checks refuse touches while the item
 * is animating or the scroll controller has moved. Moves also require the item to be unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemContainer : SubjectObserver, ITouchable
{
	public enum TouchStates
	{
		TouchStart = 0,
		TouchMove = 1,
		TouchEnd = 2,
		TouchFail = 3
	}

	public enum TouchSubStates
	{
		TouchFail = 0,
		TouchTap = 1,
		TouchDrag = 2
	}

	/// <summary>
	/// Set to TouchEnd only while observers are notified in OnTouchEnded. ResetTouchStates then
	/// leaves it at TouchFail between touches, which still lets the next OnTouchBegan through.
	/// </summary>
	protected TouchStates m_TouchState = TouchStates.TouchEnd;

	protected Vector3 m_CurrentTouchedPosition = Vector3.zero;

	private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;

	/// <summary>
	/// Read only when the touch component is registered in Start, so setting it afterwards does not
	/// reach the existing handler.
	/// </summary>
	private bool m_HandleMultipleTouch = true;

	public AudioClip m_SFXTouchBegin;

	public AudioClip m_SFXTouchEnded;

	public AudioClip m_SFXTap;

	[SerializeField]
	protected ScrollDataItem m_ScrollDataItem;

	[SerializeField]
	private GameObject m_Item;

	public bool m_IsVertical;

	protected Camera m_AssignedCamera;

	protected TouchableComponent m_TouchableComponent;

	protected Vector3 m_OffSet;

	protected Vector3 m_ScreenPoint;

	protected Vector3 m_LastTouchedPosition;

	public string m_ItemId;

	protected bool m_DetectButtons;

	protected TouchSubStates m_TouchSubState;

	protected BaseItemController m_ScrollController;

	protected bool m_IsAnimating;

	public Vector3 CurrentTouchedPosition
	{
		get
		{
			return m_CurrentTouchedPosition;
		}
	}

	/// <summary>
	/// Before Start the value is only stored and used by the registration in Start. Afterwards it
	/// re-registers the existing component with the new priority.
	/// </summary>
	public TouchHandler.Priority TouchPriority
	{
		set
		{
			m_TouchPriority = value;
			if (m_TouchableComponent != null)
			{
				m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
			}
		}
	}

	public bool HandleMultipleTouch
	{
		set
		{
			m_HandleMultipleTouch = value;
		}
	}

	public ScrollDataItem ScrollDataItem
	{
		get
		{
			return m_ScrollDataItem;
		}
		// OnScrollDataItemChanged runs only for a non-null new value, and OnItemChanged sees the
		// old and new items; both run before the field changes. The button list is rebuilt even
		// when the same item is assigned again. Every previous subject is unregistered and every
		// UIButton under m_ToBeDisplayed, including inactive ones, is collected. The (bool) casts
		// use Unity's null check, so destroyed objects count as absent.
		set
		{
			if (m_ScrollDataItem != value && value != null)
			{
				OnScrollDataItemChanged(value);
			}
			if (m_ScrollDataItem != value)
			{
				OnItemChanged(m_ScrollDataItem, value);
				m_ScrollDataItem = value;
			}
			foreach (Subject subject in m_SubjectsList)
			{
				subject.UnregisterObserver(this);
			}
			m_SubjectsList.Clear();
			if ((bool)m_ScrollDataItem && (bool)m_ScrollDataItem.m_ToBeDisplayed)
			{
				UIButton[] buttons = m_ScrollDataItem.m_ToBeDisplayed.GetComponentsInChildren<UIButton>(true);
				foreach (UIButton button in buttons)
				{
					button.UnregisterObserver(this);
					m_SubjectsList.Add(button);
				}
			}
			RegisterSubjectsList();
		}
	}

	public GameObject Item
	{
		get
		{
			return m_Item;
		}
		set
		{
			m_Item = value;
		}
	}

	public bool DetectButtons
	{
		get
		{
			return m_DetectButtons;
		}
		// The handler's m_swallowsTouches is kept as the inverse of this flag here and in
		// RegisterTouchComponent. When the flag is off, OnNotify ignores all buttons.
		set
		{
			m_DetectButtons = value;
			if (m_TouchableComponent != null)
			{
				m_TouchableComponent.getTouchHandler().m_swallowsTouches = !m_DetectButtons;
			}
		}
	}

	public TouchStates TouchState
	{
		get
		{
			return m_TouchState;
		}
	}

	public TouchSubStates TouchSubState
	{
		get
		{
			return m_TouchSubState;
		}
	}

	public BaseItemController ScrollController
	{
		get
		{
			return m_ScrollController;
		}
		// Moves the observer registration from the old controller to the new one, so only the
		// current controller receives NotifyObservers calls.
		set
		{
			if (m_ScrollController != null)
			{
				UnregisterObserver(m_ScrollController);
			}
			m_ScrollController = value;
			if (m_ScrollController != null)
			{
				RegisterObserver(m_ScrollController);
			}
		}
	}

	public bool IsAnimating
	{
		get
		{
			return m_IsAnimating;
		}
		set
		{
			m_IsAnimating = value;
		}
	}

	public void AssignItemAsScrollDataItemChild()
	{
		if (ScrollDataItem != null && Item != null)
		{
			Item.transform.parent = ScrollDataItem.transform;
		}
	}

	/// <summary>
	/// Falls back to the GUI camera when none is assigned. The touch component exists only after
	/// this runs.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		if (m_AssignedCamera == null)
		{
			m_AssignedCamera = CameraManager.Instance.GUICamera;
		}
		RegisterTouchComponent();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		StopAllCoroutines();
		if (m_ScrollController != null)
		{
			UnregisterObserver(m_ScrollController);
		}
		m_ScrollController = null;
		UnregisterTouchComponent();
		m_SFXTouchBegin = null;
		m_SFXTouchEnded = null;
		m_SFXTap = null;
		m_AssignedCamera = null;
		m_TouchableComponent = null;
		m_ScrollDataItem = null;
		m_Item = null;
		m_ScrollController = null;
	}

	/// <summary>
	/// Each button state is gated by its own check: ButtonDown by CanTouchStart, ButtonFire by
	/// CanTouchEnd and ButtonUp by CanTouchMove. A failed check cancels the button instead of
	/// forwarding it. ButtonCancel is always forwarded. The state is read from the button, while
	/// aArgs only has to be a ButtonState.
	/// </summary>
	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		if (!m_DetectButtons || !(aSubject is UIButton) || !(aArgs is ButtonComponent.ButtonState))
		{
			return;
		}
		UIButton button = aSubject as UIButton;
		if (button.State == ButtonComponent.ButtonState.ButtonDown)
		{
			if (!CanTouchStart())
			{
				button.CancelButton();
			}
			else
			{
				NotifyObservers(button);
			}
		}
		else if (button.State == ButtonComponent.ButtonState.ButtonFire)
		{
			if (!CanTouchEnd())
			{
				button.CancelButton();
			}
			else
			{
				NotifyObservers(button);
			}
		}
		else if (button.State == ButtonComponent.ButtonState.ButtonUp)
		{
			if (!CanTouchMove())
			{
				button.CancelButton();
			}
			else
			{
				NotifyObservers(button);
			}
		}
		else if (button.State == ButtonComponent.ButtonState.ButtonCancel)
		{
			NotifyObservers(button);
		}
	}

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		// Returns false while a touch is already in TouchStart, so a second begin cannot restart
		// the tracked touch.
		if (!CanTouchStart() || m_TouchState == TouchStates.TouchStart)
		{
			return false;
		}
		m_TouchState = TouchStates.TouchStart;
		m_LastTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		m_ScreenPoint = m_AssignedCamera.WorldToScreenPoint(transform.position);
		// m_OffSet is the vector from the touch point, projected at the object's own screen depth,
		// to the object's position.
		m_OffSet = transform.position - m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z));
		m_CurrentTouchedPosition = m_LastTouchedPosition;
		NotifyObservers(null);
		return true;
	}

	/// <summary>
	/// Only the current position is updated here; the touch state is left unchanged.
	/// </summary>
	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (CanTouchMove())
		{
			m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (m_AssignedCamera != null)
		{
			m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		}
		// The tap check must run before the state is changed below, because IsTapping requires
		// TouchStart.
		if (CanTouchEnd())
		{
			CheckEndTapAction(evt);
		}
		m_TouchState = TouchStates.TouchEnd;
		// A cancelled touch overrides a tap set just above, so observers see TouchFail.
		if (evt.phase == TouchPhase.Canceled)
		{
			m_TouchSubState = TouchSubStates.TouchFail;
		}
		NotifyObservers(null);
		ResetTouchStates();
	}

	protected virtual void CheckEndTapAction(TouchEvent evt)
	{
		// Scans the raycast hits of every claimed finger. If any finger other than the ending one
		// hits this object, the method returns without a tap, whatever the iteration order.
		// Example: fingers 0 and 1 both on the item and finger 0 ends, so finger 1's hit blocks
		// the tap.
		if (m_TouchableComponent != null && m_TouchableComponent.getTouchHandler() != null && m_TouchableComponent.getTouchHandler().m_claimedTouches != null && IsTapping())
		{
			bool isTapped = false;
			foreach (KeyValuePair<int, TouchEvent> claimedTouch in m_TouchableComponent.getTouchHandler().m_claimedTouches)
			{
				if (claimedTouch.Equals(null) || claimedTouch.Value.Equals(null))
				{
					continue;
				}
				TouchEvent claimedEvent = claimedTouch.Value;
				foreach (sTouchHit touchHit in SingletonComponent<TouchManager>.Instance.GetRaycastHitsList(claimedEvent.fingerId))
				{
					if (touchHit.ColliderTransform == null || touchHit.ColliderTransform.gameObject != gameObject)
					{
						continue;
					}
					if (evt.fingerId != claimedEvent.fingerId)
					{
						return;
					}
					isTapped = true;
				}
			}
			if (isTapped)
			{
				PlayTapSFX();
				m_TouchSubState = TouchSubStates.TouchTap;
			}
		}
	}

	protected virtual void PlayTapSFX()
	{
		AudioManager.Instance.PlaySFX(m_SFXTap);
	}

	protected virtual void ResetTouchStates()
	{
		m_TouchState = TouchStates.TouchFail;
		m_TouchSubState = TouchSubStates.TouchFail;
	}

	protected virtual void OnItemChanged(ScrollDataItem oldItem, ScrollDataItem newItem)
	{
	}

	protected virtual void OnScrollDataItemChanged(ScrollDataItem dataItem)
	{
	}

	private bool CanTouchStart()
	{
		if (!m_IsAnimating && m_TouchState != TouchStates.TouchMove)
		{
			return m_ScrollController == null || !m_ScrollController.IsItemControllerMoved;
		}
		return false;
	}

	/// <summary>
	/// When no ScrollItemAssetManager instance exists, the unlock requirement is skipped.
	/// </summary>
	private bool CanTouchMove()
	{
		if (!m_IsAnimating && ((ScrollItemAssetManager.Instance == null) || ScrollItemAssetManager.Instance.IsUnlocked(m_ItemId)) && (m_ScrollController == null || !m_ScrollController.IsItemControllerMoved))
		{
			return true;
		}
		return false;
	}

	private bool CanTouchEnd()
	{
		if (!m_IsAnimating)
		{
			return m_ScrollController == null || !m_ScrollController.IsItemControllerMoved;
		}
		return false;
	}

	/// <summary>
	/// True only between a begin and the first sub-state change, so one touch yields at most one
	/// tap.
	/// </summary>
	private bool IsTapping()
	{
		return m_TouchState == TouchStates.TouchStart && m_TouchSubState == TouchSubStates.TouchFail;
	}

	/// <summary>
	/// Creates a new component on each call, so this must run only once, as Start does.
	/// </summary>
	private void RegisterTouchComponent()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = !m_DetectButtons;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouch;
	}

	private void UnregisterTouchComponent()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
}
