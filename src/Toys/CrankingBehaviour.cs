using UnityEngine;

/// <summary>
/// A crank that a finger turns round the crank's centre. It turns with the finger, and tells its
/// observers the eStates value each time the way it turns changes; a finger that rests a moment
/// or lifts stops it.
/// </summary>
public class CrankingBehaviour : Subject, ITouchable
{
	public enum eStates
	{
		STOPPED,
		MOVING_CLOCKWISE,
		MOVING_COUNTER_CLOCKWISE
	}

	private const float STILL_TIME = 0.25f;

	private TouchableComponent m_TouchComponent;
	private float m_LastAngle;
	private eStates m_State = eStates.STOPPED;
	private float m_StillTime;

	private void Start()
	{
		m_TouchComponent = new TouchableComponent(this, true);
		m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Medium);
	}

	private void Update()
	{
		m_StillTime += Time.deltaTime;
		if (m_StillTime > STILL_TIME)
		{
			SetState(eStates.STOPPED);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_TouchComponent.UnregisterTouchComponent();
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		m_LastAngle = GetAngle(evt);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		float angle = GetAngle(evt);
		float turn = Mathf.DeltaAngle(m_LastAngle, angle);
		m_LastAngle = angle;
		if (turn != 0f)
		{
			m_StillTime = 0f;
			transform.localEulerAngles += new Vector3(0f, 0f, turn);
			SetState(turn < 0f ? eStates.MOVING_CLOCKWISE : eStates.MOVING_COUNTER_CLOCKWISE);
		}
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		SetState(eStates.STOPPED);
	}

	/// <summary>
	/// The finger's angle round the crank's centre on the screen, in degrees.
	/// </summary>
	private float GetAngle(TouchEvent evt)
	{
		Vector3 center = CameraManager.Instance.MainCamera.WorldToScreenPoint(transform.position);
		return Mathf.Atan2(evt.position.y - center.y, evt.position.x - center.x) * Mathf.Rad2Deg;
	}

	private void SetState(eStates state)
	{
		if (state != m_State)
		{
			m_State = state;
			NotifyObservers(state);
		}
	}
}
