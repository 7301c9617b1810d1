/*
 * Animates a GameObject's position, Euler angles and local scale, or a camera's position, angles,
 * orthographic size and field of view, toward target values over a set duration with a chosen
 * easing curve. A static factory creates a child helper object under the target, adds this
 * component to it and fills in the targets and settings. Nothing moves until StartAnimation is
 * called. A per-frame coroutine then eases from the values captured one frame later, snaps to the
 * exact targets, destroys the helper and invokes the completion delegate. StopAnimation ends early
 * through the same end path, without snapping.
 */
using System.Collections;
using UnityEngine;

public class InterpolationAnimation : MonoBehaviour
{
	public enum EaseInOutType
	{
		Linear = 0,
		Quad = 1,
		Expo = 2,
		Cubique = 3,
		QuadEaseOut = 4
	}

	public delegate void InterpolationCompleteDelegate(GameObject animatedObject);

	public InterpolationCompleteDelegate m_InterpolationCompleteDelegate;

	public Vector3 _NewPosition;

	public Vector3 _NewAngle;

	public Vector3 _NewLocalScale;

	public float _NewCameraSize;

	public float _Duration;

	public EaseInOutType _EaseInOutType;

	private GameObject _AnimatedObj;

	private Camera _AnimatedCamera;

	/// <summary>
	/// True by default, so position and angles use local space. It is public and not set by either
	/// factory, so it must be changed between the factory call and StartAnimation. Scale always
	/// uses localScale either way.
	/// </summary>
	public bool _IsLocal = true;

	private bool _IsStarted;

	private bool _IsStopped;

	private bool _IsPaused;

	private bool _CanPause;

	private bool _IsUsingUnscaledTime;

	/// <summary>
	/// Maps currentValue's position between startValue and endValue to a 0..1 eased ratio. Example
	/// with start 0, end 2, current 0.5: the linear ratio is 0.25, Quad gives 0.146, Expo 0.0625,
	/// Cubique 0.0156 and QuadEaseOut 0.4375.
	/// </summary>
	public static float GetInterpolationRatio(float startValue, float endValue, float currentValue, EaseInOutType type)
	{
		// A reversed range is collapsed to zero width. Any currentValue above startValue then
		// divides to positive infinity, which clamps to 1.
		if (endValue < startValue)
		{
			endValue = startValue;
		}
		float linearRatio = Mathf.Clamp01((currentValue - startValue) / (endValue - startValue));
		switch (type)
		{
		case EaseInOutType.Quad:
			return Mathf.Clamp01(-Mathf.Cos(Mathf.PI * linearRatio) / 2f + 0.5f);
		case EaseInOutType.Expo:
			return Mathf.Clamp01(Mathf.Pow(linearRatio, 2f));
		case EaseInOutType.Cubique:
			return Mathf.Clamp01(Mathf.Pow(linearRatio, 3f));
		case EaseInOutType.QuadEaseOut:
			return Mathf.Clamp01(-Mathf.Pow(linearRatio, 2f) + 2f * linearRatio);
		default:
			return linearRatio;
		}
	}

	public static float GetInterpolationFloat(float oldValue, float newValue, float ratio)
	{
		return Mathf.Lerp(oldValue, newValue, ratio);
	}

	public static Vector3 GetInterpolationVector3(Vector3 oldValue, Vector3 newValue, float ratio)
	{
		Vector3 result = Vector3.zero;
		result.x = GetInterpolationFloat(oldValue.x, newValue.x, ratio);
		result.y = GetInterpolationFloat(oldValue.y, newValue.y, ratio);
		result.z = GetInterpolationFloat(oldValue.z, newValue.z, ratio);
		return result;
	}

	public static Vector3 GetUniversalAngles(Vector3 currentAngle)
	{
		currentAngle.x = GetUniversalAngle(currentAngle.x);
		currentAngle.y = GetUniversalAngle(currentAngle.y);
		currentAngle.z = GetUniversalAngle(currentAngle.z);
		return currentAngle;
	}

	public static Vector3 GetUniversalAngles(Vector3 currentAngle, Vector3 otherAngle)
	{
		currentAngle.x = GetUniversalAngle(currentAngle.x, otherAngle.x);
		currentAngle.y = GetUniversalAngle(currentAngle.y, otherAngle.y);
		currentAngle.z = GetUniversalAngle(currentAngle.z, otherAngle.z);
		return currentAngle;
	}

	/// <summary>
	/// Shifts currentAngle by 360 when it is more than 180 degrees from otherAngle, so a lerp
	/// between them takes the short way. Example: current 350 and other 10 differ by 340, so
	/// current becomes -10 and the lerp goes -10 to 10 rather than sweeping back through 180.
	/// Current 10 against other 350 becomes 370.
	/// </summary>
	public static float GetUniversalAngle(float currentAngle, float otherAngle)
	{
		currentAngle = GetUniversalAngle(currentAngle);
		float difference = Mathf.Abs(currentAngle - otherAngle);
		if (difference > 180f && currentAngle > 180f)
		{
			currentAngle -= 360f;
		}
		else if (difference > 180f && currentAngle < 180f)
		{
			currentAngle += 360f;
		}
		return currentAngle;
	}

	/// <summary>
	/// Applies at most one 360 shift, so only inputs in about -360..720 land in 0..360. Exactly 360
	/// is left as 360.
	/// </summary>
	public static float GetUniversalAngle(float currentAngle)
	{
		if (currentAngle < 0f)
		{
			currentAngle += 360f;
		}
		else if (currentAngle > 360f)
		{
			currentAngle -= 360f;
		}
		return currentAngle;
	}

	/// <summary>
	/// The helper is parented to animatedObj, so destroying the animated object also destroys the
	/// helper and its coroutine. In that case OnDestroy clears the references without calling the
	/// delegate. The returned component has not started; the caller must call StartAnimation.
	/// </summary>
	public static InterpolationAnimation InterpolateObject(GameObject animatedObj, Vector3 newPosition, Vector3 newAngle, Vector3 newScale, float duration, EaseInOutType easeInOutType, InterpolationCompleteDelegate interpolationCompleteDelegate, bool canPause = true, bool useUnscaleTime = false)
	{
		GameObject interpolationObject = GameObject.Find(animatedObj.name + "_interpolation_" + Time.time);
		if (interpolationObject == null)
		{
			interpolationObject = new GameObject(animatedObj.name + "_interpolation");
		}
		interpolationObject.transform.parent = animatedObj.transform;
		InterpolationAnimation interpolationAnimation = interpolationObject.AddComponent<InterpolationAnimation>();
		interpolationAnimation.m_InterpolationCompleteDelegate = interpolationCompleteDelegate;
		interpolationAnimation._AnimatedCamera = null;
		interpolationAnimation._AnimatedObj = animatedObj;
		interpolationAnimation._NewPosition = newPosition;
		interpolationAnimation._NewAngle = newAngle;
		interpolationAnimation._NewLocalScale = newScale;
		interpolationAnimation._Duration = duration;
		interpolationAnimation._EaseInOutType = easeInOutType;
		interpolationAnimation._CanPause = canPause;
		interpolationAnimation._IsUsingUnscaledTime = useUnscaleTime;
		return interpolationAnimation;
	}

	/// <summary>
	/// Unlike InterpolateObject, this never sets _IsUsingUnscaledTime. Camera animations therefore
	/// always run on scaled Time.deltaTime. newSize is used as the target for both orthographicSize
	/// and fieldOfView.
	/// </summary>
	public static InterpolationAnimation InterpolateCamera(Camera animatedCamera, Vector3 newPosition, Vector3 newAngle, float newSize, float duration, EaseInOutType easeInOutType, InterpolationCompleteDelegate interpolationCompleteDelegate, bool canPause = true)
	{
		GameObject interpolationObject = new GameObject(animatedCamera.name + "_interpolation");
		interpolationObject.transform.parent = animatedCamera.transform;
		InterpolationAnimation interpolationAnimation = interpolationObject.AddComponent<InterpolationAnimation>();
		interpolationAnimation.m_InterpolationCompleteDelegate = interpolationCompleteDelegate;
		interpolationAnimation._AnimatedCamera = animatedCamera;
		interpolationAnimation._AnimatedObj = null;
		interpolationAnimation._NewPosition = newPosition;
		interpolationAnimation._NewAngle = newAngle;
		interpolationAnimation._NewCameraSize = newSize;
		interpolationAnimation._Duration = duration;
		interpolationAnimation._EaseInOutType = easeInOutType;
		interpolationAnimation._CanPause = canPause;
		return interpolationAnimation;
	}

	protected void OnDestroy()
	{
		StopAllCoroutines();
		m_InterpolationCompleteDelegate = null;
		_AnimatedObj = null;
		_AnimatedCamera = null;
	}

	/// <summary>
	/// Runs at most once per component because _IsStarted is never cleared. An object target takes
	/// precedence over a camera target.
	/// </summary>
	public void StartAnimation()
	{
		if (!_IsStarted)
		{
			_IsStarted = true;
			StopAllCoroutines();
			if (_AnimatedObj != null)
			{
				InterpolateObjectStart();
			}
			else if (_AnimatedCamera != null)
			{
				InterpolateCameraStart();
			}
		}
	}

	/// <summary>
	/// Does nothing before StartAnimation or on a second call. The transform stays wherever the
	/// last frame left it, because only the coroutine writes the final targets.
	/// </summary>
	public void StopAnimation(bool callCompleteDelegate = true)
	{
		if (_IsStarted && !_IsStopped)
		{
			_IsStopped = true;
			if (_AnimatedCamera != null)
			{
				InterpolateObjectEnd(_AnimatedCamera.gameObject, callCompleteDelegate);
			}
			else
			{
				InterpolateObjectEnd(_AnimatedObj, callCompleteDelegate);
			}
		}
	}

	/// <summary>
	/// Unpausing is always accepted. Pausing only takes effect when the factory was given canPause
	/// true.
	/// </summary>
	public void Pause(bool paused)
	{
		if (!paused || _CanPause)
		{
			_IsPaused = paused;
		}
	}

	private void InterpolateObjectStart()
	{
		StopAllCoroutines();
		// If this check on the helper object fails, no coroutine runs, so the target never moves
		// and the delegate is not called from here.
		if (GameObjectPre4Support.GetActivePre4(gameObject))
		{
			StartCoroutine("InterpolateObjectCoroutine");
		}
	}

	private IEnumerator InterpolateObjectCoroutine()
	{
		// Waiting one frame means the start values are read after other changes made in the same
		// frame as StartAnimation.
		yield return null;
		float duration = _Duration;
		float ratio = 0f;
		Vector3 oldPosition = ((!_IsLocal) ? _AnimatedObj.transform.position : _AnimatedObj.transform.localPosition);
		Vector3 oldAngle = GetUniversalAngles((!_IsLocal) ? _AnimatedObj.transform.eulerAngles : _AnimatedObj.transform.localEulerAngles, _NewAngle);
		Vector3 oldScale = ((!_IsLocal) ? _AnimatedObj.transform.localScale : _AnimatedObj.transform.localScale);
		// The trailing _IsPaused term keeps the loop alive while paused, even after the ratio
		// reaches 1 or with a zero duration. With a zero duration or no difference from the
		// targets, and no pause, the body is skipped and the targets are written after the single
		// frame wait.
		while (ratio < 1f && _Duration > 0f && (oldPosition != _NewPosition || oldAngle != _NewAngle || oldScale != _NewLocalScale) || _IsPaused)
		{
			if (!_IsPaused)
			{
				if (_IsUsingUnscaledTime)
				{
					duration -= Time.unscaledDeltaTime;
				}
				else
				{
					duration -= Time.deltaTime;
				}
				// duration counts down the remaining time, so _Duration - duration is the elapsed
				// time. Example: with _Duration 2, after 0.5 s elapsed the linear ratio is 0.25.
				// Once remaining time goes negative, the ratio clamps to 1 and the loop ends.
				ratio = GetInterpolationRatio(0f, _Duration, _Duration - duration, _EaseInOutType);
				if (_IsLocal)
				{
					_AnimatedObj.transform.localPosition = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
					_AnimatedObj.transform.localEulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
					_AnimatedObj.transform.localScale = GetInterpolationVector3(oldScale, _NewLocalScale, ratio);
				}
				else
				{
					_AnimatedObj.transform.position = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
					_AnimatedObj.transform.eulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
					_AnimatedObj.transform.localScale = GetInterpolationVector3(oldScale, _NewLocalScale, ratio);
				}
			}
			yield return null;
		}
		// Writes the exact targets so any float residue from the last eased step is removed.
		if (_IsLocal)
		{
			_AnimatedObj.transform.localPosition = _NewPosition;
			_AnimatedObj.transform.localEulerAngles = _NewAngle;
			_AnimatedObj.transform.localScale = _NewLocalScale;
		}
		else
		{
			_AnimatedObj.transform.position = _NewPosition;
			_AnimatedObj.transform.eulerAngles = _NewAngle;
			_AnimatedObj.transform.localScale = _NewLocalScale;
		}
		InterpolateObjectEnd(_AnimatedObj);
	}

	private void InterpolateCameraStart()
	{
		StopAllCoroutines();
		StartCoroutine("InterpolateCameraCoroutine");
	}

	private IEnumerator InterpolateCameraCoroutine()
	{
		yield return null;
		float duration = _Duration;
		float ratio = 0f;
		Vector3 oldPosition = ((!_IsLocal) ? _AnimatedCamera.transform.position : _AnimatedCamera.transform.localPosition);
		Vector3 oldAngle = GetUniversalAngles((!_IsLocal) ? _AnimatedCamera.transform.eulerAngles : _AnimatedCamera.transform.localEulerAngles, _NewAngle);
		float oldSize = _AnimatedCamera.orthographicSize;
		float oldFieldOfView = _AnimatedCamera.fieldOfView;
		// Pause is not part of this condition. It is handled inside the body after a step has
		// already been applied.
		while (ratio < 1f && (_Duration > 0f && (oldPosition != _NewPosition || oldAngle != _NewAngle || oldSize != _NewCameraSize || oldFieldOfView != _NewCameraSize)))
		{
			if (_IsUsingUnscaledTime)
			{
				duration -= Time.unscaledDeltaTime;
			}
			else
			{
				duration -= Time.deltaTime;
			}
			ratio = GetInterpolationRatio(0f, _Duration, _Duration - duration, _EaseInOutType);
			if (_IsLocal)
			{
				_AnimatedCamera.transform.localPosition = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
				_AnimatedCamera.transform.localEulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
			}
			else
			{
				_AnimatedCamera.transform.position = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
				_AnimatedCamera.transform.eulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
			}
			_AnimatedCamera.orthographicSize = Mathf.Lerp(oldSize, _NewCameraSize, ratio);
			_AnimatedCamera.fieldOfView = Mathf.Lerp(oldFieldOfView, _NewCameraSize, ratio);
			// Holds the coroutine here while paused. Elapsed time resumes counting only after
			// unpausing, so the paused time is not consumed.
			while (_IsPaused)
			{
				yield return null;
			}
			yield return null;
		}
		if (_IsLocal)
		{
			_AnimatedCamera.transform.localPosition = _NewPosition;
			_AnimatedCamera.transform.localEulerAngles = _NewAngle;
		}
		else
		{
			_AnimatedCamera.transform.position = _NewPosition;
			_AnimatedCamera.transform.eulerAngles = _NewAngle;
		}
		_AnimatedCamera.orthographicSize = _NewCameraSize;
		_AnimatedCamera.fieldOfView = _NewCameraSize;
		InterpolateObjectEnd(_AnimatedCamera.gameObject);
	}

	/// <summary>
	/// Object.Destroy only takes effect at the end of the frame, so the delegate below still runs
	/// on a live component. The delegate receives the animated object, which for a camera is its
	/// GameObject. References are cleared afterwards so the helper holds none of them.
	/// </summary>
	private void InterpolateObjectEnd(GameObject animatedObj, bool callCompleteDelegate = true)
	{
		StopAllCoroutines();
		Object.Destroy(gameObject);
		if (m_InterpolationCompleteDelegate != null && callCompleteDelegate)
		{
			m_InterpolationCompleteDelegate(animatedObj);
		}
		_CanPause = true;
		m_InterpolationCompleteDelegate = null;
		_AnimatedObj = null;
		_AnimatedCamera = null;
	}
}
