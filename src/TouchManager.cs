/*
 * Routes screen input to TouchHandler objects registered per GameObject. Each frame, Update turns
 * either the mouse or up to MaxTouchesCount device touches into TouchEvent values and passes each
 * one to HandleTouchEvent. HandleTouchEvent fires the global OnTouch events, raycasts through
 * every usable camera when a finger begins, and offers the touch to the hit handlers in sorted
 * order until one that swallows touches claims it. A claimed finger is recorded in the handler's
 * m_claimedTouches, and that handler joins m_ActiveTouchHandlers, which then receives the moved,
 * ended and canceled calls for the finger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchManager : SingletonComponent<TouchManager>
{
	private const string DEBUDGE_TAG = "TOUCHMANAGER";

	private Vector3 m_PreviousMousePosition = default(Vector3);

	private float m_PreviousTouchTimestamp = 0f;

	private int m_DefaultMouseId = 0;

	private List<TouchHandler> m_TouchHandlers = new List<TouchHandler>();

	/// <summary>
	/// Keyed by each handler's delegate Owner, so a hit collider counts only when its own
	/// GameObject is a registered owner.
	/// </summary>
	private Dictionary<GameObject, TouchHandler> m_GameObjectTouchHandlerMap = new Dictionary<GameObject, TouchHandler>();

	private List<TouchHandler> m_ActiveTouchHandlers = new List<TouchHandler>();

	/// <summary>
	/// Removals queued by RemoveTouchHandler; UpdateTouchInput applies them after all of the
	/// frame's events are handled.
	/// </summary>
	private List<TouchHandler> m_ActiveTouchHandlersToRemove = new List<TouchHandler>();

	/// <summary>
	/// When this list is empty, every handler may claim new touches; when it is non-empty, only the
	/// handlers listed here can.
	/// </summary>
	private List<TouchHandler> m_AllowedTouchHandlers = new List<TouchHandler>();

	/// <summary>
	/// Latest hit list for each fingerId, replaced on Began and recomputed on Moved, and read back
	/// through GetRaycastHitsList.
	/// </summary>
	private Dictionary<int, List<sTouchHit>> m_PreviousTouchHits = new Dictionary<int, List<sTouchHit>>();

	[SerializeField]
	private List<Camera> m_Cameras = new List<Camera>();

	/// <summary>
	/// Shares the same list object as the entry for the most recent Began event, whichever finger
	/// that was.
	/// </summary>
	private List<sTouchHit> m_TouchHits = new List<sTouchHit>();

	private bool m_IsHandlingTouches = true;

	private int m_MaxTouchesCount = 5;

	public bool IsHandlingTouches
	{
		get
		{
			return m_IsHandlingTouches;
		}
		set
		{
			SetIsHandlingTouches(value);
		}
	}

	/// <summary>
	/// Caps how many device touches are read per frame; the mouse path produces one event per
	/// frame.
	/// </summary>
	public int MaxTouchesCount
	{
		get
		{
			return m_MaxTouchesCount;
		}
		set
		{
			m_MaxTouchesCount = value;
		}
	}

	public event Action<TouchEvent> OnTouchBegan;

	public event Action<TouchEvent> OnTouchMoved;

	public event Action<TouchEvent> OnTouchEnded;

	private void Update()
	{
		// IsAppleTV returns false, so input is read every frame while handling is on.
		if (m_IsHandlingTouches && !IsAppleTV())
		{
			UpdateTouchInput();
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
		// Falls back to Camera.main only when no cameras were assigned in the inspector.
		if (m_Cameras.Count == 0)
		{
			m_Cameras.Add(Camera.main);
		}
	}

	public override void Clear()
	{
		base.Clear();
		ClearTouchManager();
	}

	public void AddTouchHandler(TouchHandler touchHandler)
	{
		// Rejects a handler that is already registered, or one whose owner already has a handler,
		// so the owner map stays one-to-one.
		if (m_TouchHandlers.Contains(touchHandler) || m_GameObjectTouchHandlerMap.ContainsKey(touchHandler.m_delegate.Owner))
		{
			Debudge.LogWarning(DEBUDGE_TAG, "Didn't add touch handler on gameobject " + touchHandler.m_delegate.Owner.name + " since it was already registered!");
			return;
		}
		m_TouchHandlers.Add(touchHandler);
		m_GameObjectTouchHandlerMap.Add(touchHandler.m_delegate.Owner, touchHandler);
	}

	public void RemoveTouchHandler(TouchHandler touchHandler)
	{
		if (m_TouchHandlers.Contains(touchHandler))
		{
			m_TouchHandlers.Remove(touchHandler);
		}
		if (touchHandler.m_delegate != null && m_GameObjectTouchHandlerMap.ContainsKey(touchHandler.m_delegate.Owner))
		{
			m_GameObjectTouchHandlerMap.Remove(touchHandler.m_delegate.Owner);
		}
		// An active handler is not taken out of m_ActiveTouchHandlers here, because
		// HandleTouchEvent may be walking that list when a handler callback removes itself; the
		// queued entry is applied at the end of UpdateTouchInput.
		if (m_ActiveTouchHandlers.Contains(touchHandler) && !m_ActiveTouchHandlersToRemove.Contains(touchHandler))
		{
			m_ActiveTouchHandlersToRemove.Add(touchHandler);
		}
	}

	public void AddCamera(Camera camera)
	{
		if (!m_Cameras.Contains(camera))
		{
			m_Cameras.Add(camera);
		}
	}

	public void CancelAllTouches()
	{
		for (int i = 0; i < m_TouchHandlers.Count; i++)
		{
			TouchHandler touchHandler = m_TouchHandlers[i];
			if (touchHandler != null)
			{
				touchHandler.CancelAllTouches();
			}
		}
	}

	public List<sTouchHit> GetRaycastHitsList(int fingerId)
	{
		// Uses the dictionary indexer, so asking for a finger that never began throws
		// KeyNotFoundException.
		return m_PreviousTouchHits[fingerId];
	}

	public bool HasCamera(Camera camera)
	{
		return m_Cameras.Contains(camera);
	}

	public void RemoveCamera(Camera cameraToRemove)
	{
		m_Cameras.Remove(cameraToRemove);
	}

	public void AddToAllowableTouches(TouchHandler touchHandler)
	{
		if (!m_AllowedTouchHandlers.Contains(touchHandler))
		{
			m_AllowedTouchHandlers.Add(touchHandler);
		}
	}

	public void AddToAllowableTouches(List<TouchHandler> touchHandlers)
	{
		for (int i = 0; i < touchHandlers.Count; i++)
		{
			AddToAllowableTouches(touchHandlers[i]);
		}
	}

	public void RemoveFromAllowableTouches(TouchHandler touchHandler)
	{
		if (m_AllowedTouchHandlers.Contains(touchHandler))
		{
			m_AllowedTouchHandlers.Remove(touchHandler);
		}
	}

	public void RemoveFromAllowableTouches(List<TouchHandler> touchHandlers)
	{
		for (int i = 0; i < touchHandlers.Count; i++)
		{
			RemoveFromAllowableTouches(touchHandlers[i]);
		}
	}

	public void ClearAllowableTouches()
	{
		m_AllowedTouchHandlers.Clear();
	}

	/// <summary>
	/// Casts rays for a camera that renders into a texture by mapping the screen position onto that
	/// camera's orthographic view. Example: on a 1920x1080 screen, input (1440, 540) gives an
	/// offset of (0.25, 0); with orthographicSize 5 the view is 10 high and about 17.78 wide, so
	/// the ray starts about 4.44 units to the camera's right and runs along its forward axis.
	/// </summary>
	protected RaycastHit[] SimulateRenderTextureRaycastAll(Camera camera, Vector3 inputPosition)
	{
		if (camera.orthographic)
		{
			Vector3 viewportOffset = new Vector3(inputPosition.x / Screen.width - 0.5f, inputPosition.y / Screen.height - 0.5f, 0f);
			float viewHeight = camera.orthographicSize * 2f;
			float viewWidth = viewHeight * ((float)Screen.width / Screen.height);
			Vector3 localPoint = new Vector3(viewportOffset.x * viewWidth, viewportOffset.y * viewHeight, 0f);
			Vector3 origin = camera.transform.TransformPoint(localPoint);
			return Physics.RaycastAll(origin, camera.transform.forward, float.PositiveInfinity);
		}
		// Perspective texture cameras get no hits; GetTouchHits does not call this method for
		// them.
		Debug.LogWarning("RenderTexture RaycastAll() is currently unsupported when using perspective cameras.");
		return new RaycastHit[0];
	}

	protected void UpdateTouchInput(Func<TouchEvent, TouchEvent> touchEventModifier = null)
	{
		// Editor and desktop players synthesize one mouse event per frame; other platforms read
		// device touches, capped by m_MaxTouchesCount.
		if (IsEditorOrDesktop())
		{
			HandleTouchEvent(GetMouseTouchEvent(touchEventModifier));
		}
		else
		{
			int touchCount = Mathf.Min(Input.touchCount, m_MaxTouchesCount);
			for (int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				HandleTouchEvent(TouchToTouchEvent(touch, touchEventModifier));
			}
		}
		// Deferred removals run only after every event of the frame has been dispatched.
		for (int j = 0; j < m_ActiveTouchHandlersToRemove.Count; j++)
		{
			if (m_ActiveTouchHandlers.Contains(m_ActiveTouchHandlersToRemove[j]))
			{
				m_ActiveTouchHandlers.Remove(m_ActiveTouchHandlersToRemove[j]);
			}
		}
		m_ActiveTouchHandlersToRemove.Clear();
	}

	/// <summary>
	/// Cameras, the allowed list and the per-finger hit lists are left as they are.
	/// </summary>
	private void ClearTouchManager()
	{
		m_TouchHandlers.Clear();
		m_GameObjectTouchHandlerMap.Clear();
		m_TouchHits.Clear();
		m_ActiveTouchHandlers.Clear();
		m_ActiveTouchHandlersToRemove.Clear();
	}

	private void Collider2DToTouchHits(TouchEvent touchEvent, Collider2D[] collider2Ds, Camera camera, List<sTouchHit> touchHits)
	{
		foreach (Collider2D hitCollider in collider2Ds)
		{
			if (m_GameObjectTouchHandlerMap.ContainsKey(hitCollider.gameObject))
			{
				TouchHandler touchHandler = m_GameObjectTouchHandlerMap[hitCollider.gameObject];
				touchHits.Add(new sTouchHit(touchEvent.fingerId, touchHandler.priority, hitCollider, camera));
			}
		}
	}

	private TouchEvent GetMouseTouchEvent(Func<TouchEvent, TouchEvent> modifier = null)
	{
		TouchEvent result = default(TouchEvent);
		// Deltas are measured against values stored at the end of the previous call, so the first
		// call measures from the zero position and from time zero.
		result.deltaPosition = Input.mousePosition - m_PreviousMousePosition;
		result.deltaTime = Time.realtimeSinceStartup - m_PreviousTouchTimestamp;
		result.fingerId = m_DefaultMouseId;
		// The phase must be read before m_PreviousMousePosition is overwritten below, because
		// Moved versus Stationary is decided by comparing against it.
		result.phase = GetMouseTouchPhase();
		result.position = Input.mousePosition;
		result.tapCount = 1;
		if (modifier != null)
		{
			result = modifier(result);
		}
		// The stored time and position come from raw input, not from the event after the modifier
		// has run.
		m_PreviousTouchTimestamp = Time.realtimeSinceStartup;
		m_PreviousMousePosition = Input.mousePosition;
		return result;
	}

	private TouchPhase GetMouseTouchPhase()
	{
		if (Input.GetMouseButtonDown(m_DefaultMouseId))
		{
			return TouchPhase.Began;
		}
		if (Input.GetMouseButtonUp(m_DefaultMouseId))
		{
			return TouchPhase.Ended;
		}
		if (Input.GetMouseButton(m_DefaultMouseId))
		{
			return (Input.mousePosition != m_PreviousMousePosition) ? TouchPhase.Moved : TouchPhase.Stationary;
		}
		// With no button held, the mouse reports Canceled every frame; this reaches only a handler
		// still holding finger m_DefaultMouseId.
		return TouchPhase.Canceled;
	}

	private List<sTouchHit> GetTouchHits(TouchEvent touchEvent)
	{
		// Collects hits from every non-null, active camera in list order, then sorts the combined
		// list by sTouchHit's own ordering, which decides which handlers are offered a new touch
		// first.
		List<sTouchHit> touchHits = new List<sTouchHit>();
		for (int i = 0; i < m_Cameras.Count; i++)
		{
			Camera camera = m_Cameras[i];
			if (camera == null || !camera.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (camera.targetTexture == null)
			{
				// Cameras drawing to the screen test both 3D colliders along the ray and 2D
				// colliders under the point, each limited to the camera's culling mask.
				Ray ray = camera.ScreenPointToRay(touchEvent.position);
				RaycastHit[] raycastHits = Physics.RaycastAll(ray, float.PositiveInfinity, camera.cullingMask);
				RaycastToTouchHits(touchEvent, raycastHits, touchHits);
				Vector3 position = camera.ScreenToWorldPoint(touchEvent.position);
				Collider2D[] collider2Ds = Physics2D.OverlapPointAll(position, camera.cullingMask);
				Collider2DToTouchHits(touchEvent, collider2Ds, camera, touchHits);
			}
			else if (camera.orthographic)
			{
				// Texture cameras are handled only when orthographic; perspective ones add
				// nothing.
				RaycastHit[] raycastHits = SimulateRenderTextureRaycastAll(camera, touchEvent.position);
				RaycastToTouchHits(touchEvent, raycastHits, touchHits);
			}
		}
		touchHits.Sort();
		return touchHits;
	}

	private void HandleEvents(TouchEvent touchEvent)
	{
		// Global listeners hear Began, Moved and Ended before any handler does; Stationary and
		// Canceled raise no global event.
		if (touchEvent.phase == TouchPhase.Began && this.OnTouchBegan != null)
		{
			this.OnTouchBegan(touchEvent);
		}
		else if (touchEvent.phase == TouchPhase.Moved && this.OnTouchMoved != null)
		{
			this.OnTouchMoved(touchEvent);
		}
		else if (touchEvent.phase == TouchPhase.Ended && this.OnTouchEnded != null)
		{
			this.OnTouchEnded(touchEvent);
		}
	}

	private void HandleTouchEvent(TouchEvent touchEvent)
	{
		HandleEvents(touchEvent);
		if (touchEvent.phase == TouchPhase.Began)
		{
			// Only Began runs the hit test that decides who may claim this finger; later phases go
			// only to handlers that already hold it.
			m_PreviousTouchHits[touchEvent.fingerId] = GetTouchHits(touchEvent);
			m_TouchHits = m_PreviousTouchHits[touchEvent.fingerId];
		}
		for (int i = 0; i < m_TouchHits.Count; i++)
		{
			sTouchHit touchHit = m_TouchHits[i];
			if (touchHit.ColliderTransform == null || !m_GameObjectTouchHandlerMap.ContainsKey(touchHit.ColliderTransform.gameObject))
			{
				continue;
			}
			TouchHandler touchHandler = m_GameObjectTouchHandlerMap[touchHit.ColliderTransform.gameObject];
			// A hit is skipped when an allowed list exists without this handler, when the phase is
			// not Began, or when the handler already holds this finger.
			if (m_AllowedTouchHandlers.Count > 0 && !m_AllowedTouchHandlers.Contains(touchHandler) || touchEvent.phase != TouchPhase.Began || touchHandler.m_claimedTouches.ContainsKey(touchEvent.fingerId))
			{
				continue;
			}
			// TouchBegan returning true claims the finger; a handler that swallows touches stops
			// lower-ordered hits from being offered it.
			if (touchHandler.TouchBegan(touchEvent))
			{
				touchHandler.m_claimedTouches.Add(touchEvent.fingerId, touchEvent);
				if (!m_ActiveTouchHandlers.Contains(touchHandler))
				{
					m_ActiveTouchHandlers.Add(touchHandler);
				}
				if (touchHandler.m_swallowsTouches)
				{
					break;
				}
			}
		}
		// Walks backwards because Ended and Canceled remove handlers from this list inside the
		// loop.
		for (int i = m_ActiveTouchHandlers.Count - 1; i >= 0; i--)
		{
			TouchHandler activeHandler = m_ActiveTouchHandlers[i];
			if (!activeHandler.m_claimedTouches.ContainsKey(touchEvent.fingerId))
			{
				continue;
			}
			if (touchEvent.phase == TouchPhase.Moved)
			{
				// The finger's hit list is rebuilt once for each active handler holding it.
				m_PreviousTouchHits[touchEvent.fingerId] = GetTouchHits(touchEvent);
				activeHandler.TouchMoved(touchEvent);
			}
			else if (touchEvent.phase == TouchPhase.Ended)
			{
				activeHandler.TouchEnded(touchEvent);
				if (activeHandler != null)
				{
					// The handler leaves the active list only when its last claimed finger is
					// released.
					activeHandler.m_claimedTouches.Remove(touchEvent.fingerId);
					if (activeHandler.m_claimedTouches.Count == 0)
					{
						m_ActiveTouchHandlers.Remove(activeHandler);
					}
				}
			}
			else if (touchEvent.phase == TouchPhase.Canceled)
			{
				activeHandler.TouchCanceled(touchEvent);
				if (activeHandler != null)
				{
					activeHandler.m_claimedTouches.Remove(touchEvent.fingerId);
					if (activeHandler.m_claimedTouches.Count == 0)
					{
						m_ActiveTouchHandlers.Remove(activeHandler);
					}
				}
			}
		}
	}

	private bool IsAppleTV()
	{
		return false;
	}

	private void RaycastToTouchHits(TouchEvent touchEvent, RaycastHit[] raycastHits, List<sTouchHit> touchHits)
	{
		foreach (RaycastHit raycastHit in raycastHits)
		{
			if (m_GameObjectTouchHandlerMap.ContainsKey(raycastHit.collider.gameObject))
			{
				TouchHandler touchHandler = m_GameObjectTouchHandlerMap[raycastHit.collider.gameObject];
				touchHits.Add(new sTouchHit(touchEvent.fingerId, touchHandler.priority, raycastHit));
			}
		}
	}

	private bool IsUsingUnityRemote()
	{
		// Touches arriving while in the editor switch UpdateTouchInput to the device-touch path.
		return Application.isEditor && Input.touchCount != 0;
	}

	private void SetIsHandlingTouches(bool isHandlingTouches)
	{
		// Claimed touches are cancelled only when handling turns from on to off; any other change
		// just stores the value.
		if (!isHandlingTouches && m_IsHandlingTouches)
		{
			CancelAllTouches();
		}
		m_IsHandlingTouches = isHandlingTouches;
	}

	private TouchEvent TouchToTouchEvent(Touch touch, Func<TouchEvent, TouchEvent> modifier = null)
	{
		TouchEvent result = default(TouchEvent);
		result.deltaPosition = touch.deltaPosition;
		result.deltaTime = touch.deltaTime;
		result.fingerId = touch.fingerId;
		result.phase = touch.phase;
		result.position = touch.position;
		result.tapCount = touch.tapCount;
		if (modifier != null)
		{
			result = modifier(result);
		}
		return result;
	}

	private bool IsEditorOrDesktop()
	{
		return (Application.isEditor && !IsUsingUnityRemote()) || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer;
	}
}
