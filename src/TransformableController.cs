/*
 * Lets a touched object be dragged with one finger and pinch-scaled and twisted with two. It
 * registers with the touch system and tells observers about touch start, move and end. Fingers
 * come from one static FingerController shared by all instances, and a static flag lets only one
 * instance hold a touch at a time. The flag is claimed in OnTouchBegan and freed by Reset. While a
 * first finger is held, Update polls for a second; on arrival, its distance, angle, current ratio
 * and z rotation become the baseline that later frames scale and rotate against. An optional
 * m_DraggableObject receives the same touch calls.
 */
using TelraTia.Extensions;
using UnityEngine;

public class TransformableController : Subject, ITouchable
{
	public enum TouchStates
	{
		TouchStart,
		TouchMove,
		TouchEnd,
		TouchFail
	}

	public enum TransformType
	{
		Draggable,
		Rotatable,
		Scalable,
		All,
		None
	}

	/// <summary>
	/// Receives forwarded began, moved and ended calls; its OnTouchBegan result decides whether the
	/// touch is accepted.
	/// </summary>
	public ITouchable m_DraggableObject;

	public AudioClip m_SFXTouchBegin;

	public AudioClip m_SFXTouchEnd;

	public float m_MinScaleRatio = 0.5f;

	public float m_MaxScaleRatio = 2f;

	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;

	public bool m_SwallowsTouches = true;

	public bool m_HandleMultipleTouch = true;

	public TransformType m_Type = TransformType.All;

	public bool m_IsEnabled = true;

	/// <summary>
	/// When set, Awake captures the starting scale that every ratio multiplies; otherwise the
	/// starting scale stays Vector3.one.
	/// </summary>
	public bool m_UseLocalScaleAtStart = true;

	/// <summary>
	/// Picks lossy instead of local scale both when capturing in Awake and when writing in
	/// SetTransformableScale.
	/// </summary>
	public bool m_UseLossyScale;

	/// <summary>
	/// XY offset from the touch point to the object at touch start, added back while dragging so
	/// the object keeps its grip point instead of jumping under the finger.
	/// </summary>
	protected Vector3 m_Offset = Vector3.zero;

	protected Vector3 m_CurrentTouchedPosition = Vector3.zero;

	/// <summary>
	/// Raw pinch ratio before clamping, kept so callers can see how far past the limits the pinch
	/// went.
	/// </summary>
	protected float m_UnclampedScaleRatio = 1f;

	protected float m_CurrentScaleRatio = 1f;

	protected Camera m_Camera;

	/// <summary>
	/// Ratio at the moment the second finger arrived; the pinch factor multiplies it so scaling
	/// continues from the current size.
	/// </summary>
	private float m_InitialScaleRatio = 1f;

	protected Vector3 m_StartingLocalScale = Vector3.one;

	private TouchableComponent m_TouchComponent;

	protected FingerComponent m_FirstFinger;

	protected FingerComponent m_SecondFinger;

	private float m_InitialDistance;

	private float m_InitialTheta;

	/// <summary>
	/// Object z rotation when the second finger arrived; the twist angle is added to it.
	/// </summary>
	private float m_OnSecondFingerRotation;

	private static FingerController m_FingerController;

	/// <summary>
	/// True while any instance holds a touch; OnTouchBegan on every instance refuses while it is
	/// set.
	/// </summary>
	private static bool m_FingerControllerTaken;

	/// <summary>
	/// Records that this instance set the shared flag, so only the holder clears it in Reset.
	/// </summary>
	private bool m_HoldsFingerController;

	public Vector3 CurrentTouchedPosition
	{
		get
		{
			return m_CurrentTouchedPosition;
		}
	}

	public float CurrentScaleRatio
	{
		get
		{
			return m_CurrentScaleRatio;
		}
		set
		{
			m_CurrentScaleRatio = value;
		}
	}

	public float UnclampedScaleRatio
	{
		get
		{
			return m_UnclampedScaleRatio;
		}
	}

	public TouchableComponent TouchComponent
	{
		get
		{
			return m_TouchComponent;
		}
	}

	protected virtual void Awake()
	{
		if (m_UseLocalScaleAtStart)
		{
			m_StartingLocalScale = ((!m_UseLossyScale) ? transform.localScale : transform.lossyScale);
		}
	}

	protected virtual void Start()
	{
		m_TouchComponent = new TouchableComponent(this, true);
		m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouch;
		m_Camera = CameraManager.Instance.MainCamera;
		CreateFingerController();
		// Starts with no claimed touches and no held fingers.
		ClearTouches();
	}

	protected virtual void Update()
	{
		if (m_FirstFinger == null || !m_IsEnabled)
		{
			return;
		}
		CheckForSecondFinger();
		if (!IsTransformable() || m_SecondFinger == null)
		{
			return;
		}
		// Example: baseline distance 100, current 150, baseline ratio 1.2 gives 1.8; at 250 it
		// gives 3.0, stored as unclamped and clamped to 2.
		float scaleRatio = (m_FirstFinger.Position - m_SecondFinger.Position).magnitude / m_InitialDistance * m_InitialScaleRatio;
		// The ratio is tracked for every type except None but applied to the transform only when
		// scalable.
		SetClampedScaleRatio(scaleRatio);
		if (IsScalable())
		{
			SetTransformableScale();
		}
		// Rotation is updated only on frames where either finger reports movement.
		if (m_FirstFinger.IsMoving(false) || m_SecondFinger.IsMoving(false))
		{
			if (IsRotatable())
			{
				Vector3 fingersDirection = (m_SecondFinger.Position - m_FirstFinger.Position).normalized;
				// 57.29578 converts radians to degrees.
				float theta = Mathf.Atan2(fingersDirection.y, fingersDirection.x) * 57.29578f;
				// DeltaAngle gives the shortest signed difference, so going from 170 to -170 is a
				// 20 degree twist rather than -340.
				float twist = Mathf.DeltaAngle(m_InitialTheta, theta);
				// Only z changes; the existing x and y angles are kept.
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, m_OnSecondFingerRotation + twist);
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// A touch held at destruction gives back its second finger and the shared claim.
		Reset();
		if (m_TouchComponent != null)
		{
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent = null;
		}
	}

	public void UpdateTouchHandlerProperties()
	{
		if (m_TouchComponent != null)
		{
			// Re-registering applies a changed m_TouchPriority, and the swallow and multi-touch
			// flags are then copied onto the handler again.
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
			m_TouchComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
			m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouch;
		}
	}

	public bool IsUsingTwoFingers()
	{
		return m_SecondFinger != null;
	}

	public void ClearTouches()
	{
		if (m_TouchComponent != null)
		{
			m_TouchComponent.getTouchHandler().m_claimedTouches.Clear();
			Reset();
		}
	}

	public void SetClampedScaleRatio(float unclampedRatio)
	{
		m_UnclampedScaleRatio = unclampedRatio;
		// Example: 0.3 with limits 0.5 and 2 stores 0.3 as unclamped and 0.5 as current.
		m_CurrentScaleRatio = Mathf.Clamp(m_UnclampedScaleRatio, m_MinScaleRatio, m_MaxScaleRatio);
	}

	public void SetTransformableScale()
	{
		if (m_UseLossyScale)
		{
			transform.SetLossyScale(new Vector3(m_StartingLocalScale.x * m_CurrentScaleRatio, m_StartingLocalScale.y * m_CurrentScaleRatio, m_StartingLocalScale.z * m_CurrentScaleRatio));
		}
		else
		{
			// Each axis of the starting scale is multiplied by the same clamped ratio, keeping
			// proportions.
			transform.localScale = new Vector3(m_StartingLocalScale.x * m_CurrentScaleRatio, m_StartingLocalScale.y * m_CurrentScaleRatio, m_StartingLocalScale.z * m_CurrentScaleRatio);
		}
	}

	public void SetTransformableScale(float unclampedRatio)
	{
		SetClampedScaleRatio(unclampedRatio);
		SetTransformableScale();
	}

	protected virtual bool IsRotatable()
	{
		return m_Type == TransformType.Rotatable || m_Type == TransformType.All;
	}

	protected virtual bool IsScalable()
	{
		return m_Type == TransformType.Scalable || m_Type == TransformType.All;
	}

	protected virtual bool IsDraggable()
	{
		return m_Type == TransformType.Draggable || m_Type == TransformType.All;
	}

	/// <summary>
	/// Update uses this to skip all two-finger work, and None also fails the three checks above.
	/// </summary>
	protected virtual bool IsTransformable()
	{
		return m_Type != TransformType.None;
	}

	/// <summary>
	/// Returns the second finger to the shared pool and, when this instance holds the shared claim,
	/// frees it so another instance can take a touch.
	/// </summary>
	private void Reset()
	{
		if (m_SecondFinger != null)
		{
			m_FingerController.SetFingerAvailable(m_SecondFinger);
			m_SecondFinger = null;
		}
		m_FirstFinger = null;
		if (m_HoldsFingerController)
		{
			m_FingerControllerTaken = false;
			m_HoldsFingerController = false;
		}
	}

	private void CheckForSecondFinger()
	{
		// A second finger is taken only while a first is held and the shared controller reports
		// one free.
		if (m_FirstFinger == null || m_FingerController == null || !m_FingerController.FingerIsAvailable)
		{
			return;
		}
		// May come back null, in which case no pinch baseline is recorded.
		m_SecondFinger = m_FingerController.GetAvailableFinger();
		if (m_SecondFinger != null)
		{
			// When this finger lifts, OnFingerEnded returns it to the pool so a later finger can
			// start a new pinch.
			m_SecondFinger.SetOnFingerEnded(OnFingerEnded);
			m_SecondFinger.InitPosition();
			m_InitialDistance = (m_FirstFinger.Position - m_SecondFinger.Position).magnitude;
			m_InitialScaleRatio = m_CurrentScaleRatio;
			m_OnSecondFingerRotation = transform.localEulerAngles.z;
			Vector3 fingersDirection = (m_SecondFinger.Position - m_FirstFinger.Position).normalized;
			m_InitialTheta = Mathf.Atan2(fingersDirection.y, fingersDirection.x) * 57.29578f;
		}
	}

	private void OnFingerEnded()
	{
		m_FingerController.SetFingerAvailable(m_SecondFinger);
		m_SecondFinger = null;
	}

	public bool IsTryingToScale()
	{
		return m_FirstFinger != null && m_SecondFinger != null;
	}

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		// Refuses a second touch on the same instance, a disabled instance, or any touch while
		// another instance holds the shared claim.
		if (m_FirstFinger != null || !m_IsEnabled || m_FingerControllerTaken)
		{
			return false;
		}
		m_CurrentTouchedPosition = m_Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		// Only XY is stored, so dragging never alters the object's z.
		m_Offset = new Vector3(transform.position.x, transform.position.y, 0f) - new Vector3(m_CurrentTouchedPosition.x, m_CurrentTouchedPosition.y, 0f);
		if (m_FingerController == null)
		{
			CreateFingerController();
		}
		// Taken once the controller exists, since creating it frees the claim.
		m_FingerControllerTaken = true;
		m_HoldsFingerController = true;
		// Fingers are refreshed before looking up the one matching this touch's fingerId.
		m_FingerController.UpdateFingers();
		m_FirstFinger = m_FingerController.GetFinger(evt.fingerId);
		if (m_FirstFinger != null)
		{
			m_FirstFinger.InitPosition();
			// If another finger is already down, the pinch baseline is set up immediately.
			CheckForSecondFinger();
		}
		bool accepted = true;
		if (m_DraggableObject != null)
		{
			accepted = m_DraggableObject.OnTouchBegan(evt);
		}
		// A rejected touch releases the fingers and claim, but the begin sound and TouchStart
		// notification still go out.
		if (!accepted)
		{
			Reset();
		}
		AudioManager.Instance.PlaySFX(m_SFXTouchBegin);
		NotifyObservers(TouchStates.TouchStart);
		return accepted;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (!m_IsEnabled)
		{
			return;
		}
		Vector3 position = new Vector3(evt.position.x, evt.position.y, 0f);
		if (IsDraggable())
		{
			if (m_FirstFinger == null)
			{
				m_CurrentTouchedPosition = m_Camera.ScreenToWorldPoint(position);
				transform.position = new Vector3(m_CurrentTouchedPosition.x, m_CurrentTouchedPosition.y, transform.position.z) + m_Offset;
			}
			else
			{
				// With a held finger, the object follows that finger's Position plus the grip
				// offset.
				transform.position = new Vector3(m_FirstFinger.Position.x, m_FirstFinger.Position.y, transform.position.z) + m_Offset;
				m_CurrentTouchedPosition = transform.position - m_Offset;
			}
		}
		if (IsDraggable() && m_FirstFinger == null)
		{
			m_CurrentTouchedPosition = m_Camera.ScreenToWorldPoint(position);
			transform.position = new Vector3(m_CurrentTouchedPosition.x, m_CurrentTouchedPosition.y, transform.position.z) + m_Offset;
		}
		if (m_DraggableObject != null)
		{
			m_DraggableObject.OnTouchMoved(evt);
		}
		NotifyObservers(TouchStates.TouchMove);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		// This method has no m_IsEnabled check, so Reset runs for every ended touch.
		m_CurrentTouchedPosition = m_Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		if (m_SFXTouchEnd != null)
		{
			AudioManager.Instance.PlaySFX(m_SFXTouchEnd);
		}
		Reset();
		if (m_DraggableObject != null)
		{
			m_DraggableObject.OnTouchEnded(evt);
		}
		NotifyObservers(TouchStates.TouchEnd);
	}

	private void CreateFingerController()
	{
		if (m_FingerController == null)
		{
			GameObject fingerControllerObject = new GameObject("FingerController");
			// Created only while the static controller is null, parented beside this object, and
			// the shared claim starts free.
			fingerControllerObject.transform.parent = transform.parent;
			m_FingerController = fingerControllerObject.AddComponent<FingerController>();
			m_FingerControllerTaken = false;
		}
	}
}
