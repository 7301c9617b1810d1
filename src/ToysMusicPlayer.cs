/*
 * Plays one audio clip on AudioManager's shared toy channel, driven by cranking notifications.
 * Clockwise cranking starts or resumes the clip, and counter-clockwise or stopped cranking pauses
 * it. Each frame, named events whose playback time has been reached are raised once. Completion is
 * detected near the clip's end and moves the player to COMPLETED. COMPLETED ignores play requests
 * until Reset returns it to STOPPED. ForcePlayMusicUntilEnd keeps pause requests from taking
 * effect until that completion.
 */
using UnityEngine;

public sealed class ToysMusicPlayer : Observer
{
	public enum eStates
	{
		STOPPED,
		PLAYING,
		PAUSED,
		COMPLETED
	}

	public string m_MusicSFXPath;

	/// <summary>
	/// Completion tolerance in seconds: with a 10 s clip, a playback time of 9.6 gives |9.6 - 10| =
	/// 0.4 &lt; 0.5, so the clip counts as finished.
	/// </summary>
	private readonly float TIME_DIFFERENCE_FOR_MUSIC_COMPLETION = 0.5f;

	private AudioClip m_MusicClip;

	private float m_MusicLength;

	/// <summary>
	/// Maps event names to playback seconds; an entry is removed once raised, so each registration
	/// fires at most once.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, float> m_AudioEvents = new System.Collections.Generic.Dictionary<string, float>();

	/// <summary>
	/// Set by ForcePlayMusicUntilEnd and cleared only in OnMusicFinishedPlaying; while set,
	/// PauseMusic does nothing.
	/// </summary>
	private bool m_IsForcePlayingMusic;

	public eStates CurrentState { get; private set; }

	public event System.Action OnMusicFinishedPlayingEvent;

	public event System.Action<string> OnAudioNotificationEvent;

	protected override void Start()
	{
		base.Start();
		CurrentState = eStates.STOPPED;
		m_MusicClip = Resources.Load("Audio/" + m_MusicSFXPath) as AudioClip;
		// When the resource is missing the clip stays null and m_MusicLength stays 0.
		if (m_MusicClip != null)
		{
			m_MusicLength = m_MusicClip.length;
		}
	}

	private void Update()
	{
		// Events are checked before completion, so an event reached on the final frame still fires
		// while the state is PLAYING.
		CheckAudioEvents();
		CheckMusicCompletion();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopToySFX();
		}
		if (m_AudioEvents != null)
		{
			m_AudioEvents.Clear();
			m_AudioEvents = null;
		}
		m_MusicClip = null;
		this.OnMusicFinishedPlayingEvent = null;
		this.OnAudioNotificationEvent = null;
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);
		if (!(aSubject is CrankingBehaviour))
		{
			return;
		}
		// aArgs is cast straight to the cranking state; any other cranking state falls through the
		// switch unchanged.
		switch ((CrankingBehaviour.eStates)aArgs)
		{
		case CrankingBehaviour.eStates.MOVING_CLOCKWISE:
			PlayMusic();
			break;
		case CrankingBehaviour.eStates.MOVING_COUNTER_CLOCKWISE:
		case CrankingBehaviour.eStates.STOPPED:
			PauseMusic();
			break;
		}
	}

	public void AddAudioEventNotification(string eventName, float audioTime)
	{
		// Registering a name again replaces its time, and registering after it fired adds it back.
		if (m_AudioEvents.ContainsKey(eventName))
		{
			m_AudioEvents[eventName] = audioTime;
		}
		else
		{
			m_AudioEvents.Add(eventName, audioTime);
		}
	}

	/// <summary>
	/// Leaves registered events and the force flag as they are.
	/// </summary>
	public void Reset()
	{
		CurrentState = eStates.STOPPED;
		AudioManager.Instance.StopToySFX();
	}

	public void ForcePlayMusicUntilEnd()
	{
		m_IsForcePlayingMusic = true;
		PlayMusic();
	}

	private void CheckMusicCompletion()
	{
		if (HasMusicFinishedPlaying())
		{
			OnMusicFinishedPlaying();
		}
	}

	private void CheckAudioEvents()
	{
		if (CurrentState != eStates.PLAYING)
		{
			return;
		}
		float time = AudioManager.Instance.ToySFXAudiosource.time;
		// Keys are collected and removed after the loop because changing a Dictionary inside its
		// foreach throws InvalidOperationException.
		System.Collections.Generic.List<string> firedEvents = new System.Collections.Generic.List<string>();
		foreach (System.Collections.Generic.KeyValuePair<string, float> audioEvent in m_AudioEvents)
		{
			// Uses >=, so an event whose time is already behind the playback position fires on the
			// next playing frame.
			if (time >= audioEvent.Value)
			{
				if (this.OnAudioNotificationEvent != null)
				{
					this.OnAudioNotificationEvent(audioEvent.Key);
				}
				firedEvents.Add(audioEvent.Key);
			}
		}
		for (int i = 0; i < firedEvents.Count; i++)
		{
			m_AudioEvents.Remove(firedEvents[i]);
		}
	}

	private bool HasMusicFinishedPlaying()
	{
		// Reads the shared toy AudioSource time, and is false whenever the state is not PLAYING.
		return CurrentState == eStates.PLAYING && Mathf.Abs(AudioManager.Instance.ToySFXAudiosource.time - m_MusicLength) < TIME_DIFFERENCE_FOR_MUSIC_COMPLETION;
	}

	private void PlayMusic()
	{
		// COMPLETED stays in place until Reset sets STOPPED.
		if (CurrentState == eStates.COMPLETED || CurrentState == eStates.PLAYING)
		{
			return;
		}
		// PAUSED resumes from the held position, while STOPPED starts the clip from the beginning.
		if (CurrentState == eStates.PAUSED)
		{
			CurrentState = eStates.PLAYING;
			AudioManager.Instance.ResumeToySFX();
		}
		else if (CurrentState == eStates.STOPPED)
		{
			CurrentState = eStates.PLAYING;
			AudioManager.Instance.PlayToySFX(m_MusicClip);
		}
	}

	private void PauseMusic()
	{
		// Within the 0.5 s completion window a pause is ignored, so the completion check in Update
		// still sees PLAYING.
		if (!m_IsForcePlayingMusic && CurrentState == eStates.PLAYING && !HasMusicFinishedPlaying())
		{
			CurrentState = eStates.PAUSED;
			AudioManager.Instance.PauseToySFX();
		}
	}

	private void OnMusicFinishedPlaying()
	{
		CurrentState = eStates.COMPLETED;
		AudioManager.Instance.StopToySFX();
		if (this.OnMusicFinishedPlayingEvent != null)
		{
			this.OnMusicFinishedPlayingEvent();
		}
		// The force flag is cleared only after the finished handlers have run.
		m_IsForcePlayingMusic = false;
	}
}
