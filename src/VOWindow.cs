/*
 * Queues voice-over clip paths and plays them one at a time through AudioManager, sliding a window
 * between a closed and an opened anchor and switching a sprite between idle and talking clips.
 * PlayVO adds paths to the queue and opens or closes the window. m_CanPlayNextVO is raised once
 * the window has opened, or at once when it stays closed, and only then does Update feed the
 * queue. When the queue runs dry, PlayNextVO calls StopVO to close the window and then fires the
 * one-shot end callback.
 */
using UnityEngine;
using System.Collections.Generic;

//Plays VO sounds in a given sequence with optional lip-synching for the current character
public class VOWindow : MonoBehaviour
{
	//Constants
	private const float WINDOW_ANIMATION_DURATION = 0.5f;
	private const float TIME_BETWEEN_VOS = 0.2f;
	private const int IDLE_BUDGE_ANIM = 0;
	private const int LIPSYNCING_BUDGE_ANIM = 1;
	
	//Enums
	private enum eState
	{
		OPENING = 0,
		OPENED,
		CLOSING,
		CLOSED
	}

	//Delegates
	public delegate void OnPlayVO(string voPath);
	public OnPlayVO m_PlayVODelegate = null;

	public delegate void OnQueuedVOEnded();
	private OnQueuedVOEnded m_QueuedVOEndedDelegate = null;

	//Exposed vars
	public Transform m_OpenedAnchor;
	public Transform m_ClosedAnchor;
	public BudgeAnimatedSprite m_LipSynchingCharacter;
	public GameObject m_VOWindow;

	//Private vars
	private List<string> m_QueuedVOs = new List<string>();
	private eState m_State = eState.CLOSED;
	private bool m_IsVOPlaying = false;
	private InterpolationAnimation m_WindowAnimation;
	private float m_CurrentTimeBetweenVOs = 0.0f;
	private bool m_CanPlayNextVO = false;
	private bool m_ForceHide = false;

	//Properties
	public bool IsNothingQueuedOrPlaying
	{
		get
		{
			// Reports false while the window is still opening, because m_CanPlayNextVO is not yet
			// set, even if no clip is queued or playing.
			return m_CanPlayNextVO && (!m_IsVOPlaying && !AudioManager.Instance.IsVOSFXPlaying()) && !(m_QueuedVOs.Count > 0);
		}
	}

	public bool ForceHide
	{
		set
		{
			m_ForceHide = value;
		}
	}

	//Methods
		//Unity funcs
	void Awake()
	{
		// The state starts as CLOSED, so StopVO's CloseWindow skips the animation and deactivates
		// the window at once.
		StopVO(true);
	}

	void Update()
	{
		// While paused nothing advances, so the gap timer and the queue are frozen.
		if(PauseManager.Instance.IsPaused)
		{
			return;
		}

		if(m_CanPlayNextVO)
		{
			// After a clip ends, a gap of TIME_BETWEEN_VOS starts, which is about 12 frames at 60
			// fps, before the next clip or the close. Even the last clip gets this gap before
			// StopVO runs.
			if((m_CurrentTimeBetweenVOs <= 0.0f) && m_IsVOPlaying && !AudioManager.Instance.IsVOSFXPlaying())
			{
				// Epsilon keeps the timer above zero, so the next frame takes the countdown branch
				// even if the constant were 0.
				m_CurrentTimeBetweenVOs = Mathf.Max(TIME_BETWEEN_VOS, Mathf.Epsilon);
			}
			else if(m_CurrentTimeBetweenVOs > 0.0f)
			{
				m_CurrentTimeBetweenVOs -= Time.deltaTime;
				if(m_CurrentTimeBetweenVOs <= 0.0f)
				{
					PlayNextVO();
				}
			}
			else if(!m_IsVOPlaying && !AudioManager.Instance.IsVOSFXPlaying() && (m_QueuedVOs.Count > 0))
			{
				PlayNextVO();
			}
		}
	}

	void OnDestroy()
	{
		// Detaches the running animation first, so its completion callback cannot fire on a
		// destroyed object.
		StopAnimation();
		m_OpenedAnchor = null;
		m_ClosedAnchor = null;
		m_LipSynchingCharacter = null;
		if(m_QueuedVOs != null)
		{
			m_QueuedVOs.Clear();
			m_QueuedVOs = null;
		}
	}

		//New funcs
	public void PlayVO(string voPath, bool isQueued = true, bool forcePlay = false, bool openWindow = true, OnQueuedVOEnded queuedVOEndedDelegate = null)
	{
		// Each call replaces the callback, so only the latest caller's delegate, possibly null,
		// fires when the queue drains.
		m_QueuedVOEndedDelegate = queuedVOEndedDelegate;
		
		// Forcing drops every queued clip and cuts the current audio, so this path plays next.
		if(forcePlay)
		{
			if(AudioManager.Instance.IsVOSFXPlaying() )
			{
				AudioManager.Instance.StopVOSFX();
			}

			m_QueuedVOs.Clear();
			m_QueuedVOs.Add(voPath);
		}
		else if(isQueued || (m_QueuedVOs.Count == 0 && !m_IsVOPlaying))
		{
			m_QueuedVOs.Add(voPath);
		}

		// With the window shown, playback waits for OnWindowOpened; hidden or windowless calls may
		// play on the next Update.
		if(!m_ForceHide && openWindow)
		{
			m_CanPlayNextVO = false;
			OpenWindow();
		}
		else
		{
			CloseWindow();
			m_CanPlayNextVO = true;
		}
	}

	public void StopVO(bool closeWindow = true)
	{
		m_IsVOPlaying = false;
		m_CurrentTimeBetweenVOs = 0.0f;
		m_QueuedVOs.Clear();
		
		if( AudioManager.Instance.IsVOSFXPlaying() )
		{
			AudioManager.Instance.StopVOSFX();
		}

		if(m_LipSynchingCharacter != null)
		{
			// Restarts the idle clip only if another clip is set or it has stopped, which avoids
			// resetting a running animation.
			if(m_LipSynchingCharacter.ClipId != IDLE_BUDGE_ANIM || !m_LipSynchingCharacter.IsPlaying)
			{
				m_LipSynchingCharacter.Play(IDLE_BUDGE_ANIM);
			}
		}

		if(closeWindow)
		{
			CloseWindow();
		}
	}

	private void PlayNextVO()
	{
		if(m_QueuedVOs.Count > 0)
		{
			string voToPlay = m_QueuedVOs[0];
			// Removing index 0 makes the queue first-in, first-out.
			m_QueuedVOs.RemoveAt(0);

			if(m_PlayVODelegate != null)
			{
				m_PlayVODelegate(voToPlay);
			}

			AudioManager.Instance.PlayVOSFX(voToPlay);
			m_IsVOPlaying = true;

			if(m_LipSynchingCharacter != null)
			{
				if(m_LipSynchingCharacter.ClipId != LIPSYNCING_BUDGE_ANIM || !m_LipSynchingCharacter.IsPlaying)
				{
					m_LipSynchingCharacter.Play(LIPSYNCING_BUDGE_ANIM);
				}
			}
		}
		else
		{
			// An empty queue resets and closes the window, then reports once, so a report that
			// plays another clip keeps it.
			OnQueuedVOEnded queuedVOEndedDelegate = m_QueuedVOEndedDelegate;
			m_QueuedVOEndedDelegate = null;
			StopVO(true);
			
			if(queuedVOEndedDelegate != null)
			{
				queuedVOEndedDelegate();
			}
		}
	}

		//Private funcs
	private void OpenWindow()
	{
		// A second open during OPENING is ignored, so the slide is not restarted.
		if(m_State != eState.OPENING)
		{
			StopAnimation();
			m_VOWindow.SetActive(true);

			//Play on open animation
			if(m_State != eState.OPENED && m_VOWindow != null && m_OpenedAnchor != null)
			{
				if(m_LipSynchingCharacter != null)
				{
					if(m_LipSynchingCharacter.ClipId != IDLE_BUDGE_ANIM || !m_LipSynchingCharacter.IsPlaying)
					{
						m_LipSynchingCharacter.Play(IDLE_BUDGE_ANIM);
					}
				}

				m_State = eState.OPENING;
				m_WindowAnimation = InterpolationAnimation.InterpolateObject(m_VOWindow, m_OpenedAnchor.position, m_OpenedAnchor.eulerAngles, m_OpenedAnchor.localScale, WINDOW_ANIMATION_DURATION, InterpolationAnimation.EaseInOutType.Quad, OnWindowOpened, true, false);
				m_WindowAnimation._IsLocal = false;
				m_WindowAnimation.StartAnimation();
			}
			else
			{
				OnWindowOpened(m_VOWindow);
			}
		}
	}

	private void CloseWindow()
	{
		//Play on close animation
		if(m_State != eState.CLOSING)
		{
			StopAnimation();

			// If the window is already CLOSED or has no anchor, it finishes immediately and
			// deactivates the window.
			if(m_State != eState.CLOSED && m_ClosedAnchor != null)
			{
				m_State = eState.CLOSING;
				m_WindowAnimation = InterpolationAnimation.InterpolateObject(m_VOWindow, m_ClosedAnchor.position, m_ClosedAnchor.eulerAngles, m_ClosedAnchor.localScale, WINDOW_ANIMATION_DURATION, InterpolationAnimation.EaseInOutType.Quad, OnWindowClosed, true, false);
				m_WindowAnimation._IsLocal = false;
				m_WindowAnimation.StartAnimation();
			}
			else
			{
				OnWindowClosed(m_VOWindow);
			}
		}
	}

	private void OnWindowOpened(GameObject animatedObj)
	{
		m_WindowAnimation = null;
		m_State = eState.OPENED;
		// This flag is what lets Update begin pulling from the queue.
		m_CanPlayNextVO = true;
	}

	private void OnWindowClosed(GameObject animatedObj)
	{
		m_WindowAnimation = null;
		m_State = eState.CLOSED;

		if(m_VOWindow != null)
		{
			m_VOWindow.SetActive(false);
		}
	}

	private void StopAnimation()
	{
		if(m_WindowAnimation != null)
		{
			// Clearing the delegate before stopping keeps an interrupted animation from reporting
			// completion and overwriting m_State.
			m_WindowAnimation.m_InterpolationCompleteDelegate = null;
			m_WindowAnimation.StopAnimation(true);
			m_WindowAnimation = null;
		}
	}
}
