using System;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// This class has the ability to display an animation based on a given BudgeSpriteAnimationData structure.
/// </summary>
public class BudgeAnimatedSprite : BudgeSprite
{

	public delegate void AnimationStartedDelegate(BudgeAnimatedSprite animSprite, int clipId);
	public delegate void AnimationEventDelegate(BudgeAnimatedSprite animSprite, BudgeSpriteAnimationClip clip, BudgeSpriteAnimationFrame frame, int frameNum);
	public delegate void AnimationCompletedDelegate(BudgeAnimatedSprite animSprite, int clipId);

	public AnimationStartedDelegate m_AnimationStartedDelegate;
	public AnimationEventDelegate m_AnimationEventDelegate;
	public AnimationCompletedDelegate m_AnimationCompleteDelegate;

    [SerializeField, HideInInspector]
    protected BudgeSpriteAnimationData m_AnimationData;

    [SerializeField, HideInInspector]
    protected int m_ClipId = 0;

	// This value is used ONLY at Start()!!!
	[SerializeField, HideInInspector]
	protected bool m_PlayAutomaticallyOnStart = false;

	[SerializeField, HideInInspector]
	protected bool m_PlayReverseOnStart = false;

    /// <summary>
    /// Null when no clip is playing; OnAnimationCompleted clears it, including after an invalid
    /// Play.
    /// </summary>
    private BudgeSpriteAnimationClip m_CurrentClip;

    private BudgeSpriteAnimationBehaviour m_CurrentBehaviour;

    private bool m_IsUsingCustomBehaviour = false;

	#region Public_Properties
	/// <summary>
	/// The animation data of this AnimatedSprite.
	/// </summary>
	public BudgeSpriteAnimationData AnimationData
	{
		get
		{
			return m_AnimationData;
		}

		set
		{
			// Reassigning the same data does nothing, so the sprite is not reset to clip 0.
			if(m_AnimationData != value)
			{
				m_AnimationData = value;

				// NOTE That is how the newly assigned animation data is initiated...
				ClipId = 0;
			}
		}
	}

    /// <summary>
    /// The current clip in use. Check AnimationData.AnimationClips to see the available clips.
    /// </summary>
    public int ClipId
    {
        get
        {
            return m_ClipId;
        }

        set
        {
            m_ClipId = value;

			// Without data nothing is shown. Only the clip count is checked; the clip id is not
			// range-checked, and the clip must have at least one frame or the index of frame 0 throws.
			if(AnimationData != null && AnimationData.AnimationClips.Count > 0)
			{
	            // Set the first frame of the given clip by default.
	            SwitchCollectionAndSprite(AnimationData.AnimationClips[m_ClipId].ClipFrames[0].SpriteAtlas, AnimationData.AnimationClips[m_ClipId].ClipFrames[0].SpriteId);
			}
        }
    }

	/// <summary>
	/// Should the animation start playing automatically?
	/// </summary>
	public bool PlayAutomaticallyOnStart
	{
		get
		{
			return m_PlayAutomaticallyOnStart;
		}

		set
		{
			m_PlayAutomaticallyOnStart = value;
		}
	}

	/// <summary>
	/// Play the animation backwards?
	/// </summary>
	public bool PlayReverseOnStart
	{
		get
		{
			return m_PlayReverseOnStart;
		}

		set
		{
			m_PlayReverseOnStart = value;
		}
	}

    /// <summary>
    /// The acual animation being played.
    /// </summary>
    public BudgeSpriteAnimationClip CurrentClip
    {
        get
        {
            return m_CurrentClip;
        }
    }

    /// <summary>
    /// With no current clip this reports ONCE, the same as a clip that has stopped playing.
    /// </summary>
    public BudgeSpriteAnimationClip.eWrapMode AnimationWrapMode
    {
        get
        {
            if (CurrentClip == null)
                return BudgeSpriteAnimationClip.eWrapMode.ONCE;

            return CurrentClip.WrapMode;
        }
    }

    /// <summary>
    /// Is the sprite animation running now?
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return (m_CurrentClip != null && m_CurrentBehaviour != null && m_CurrentBehaviour.IsPlaying);
        }
    }

    /// <summary>
    /// Is the clip being played is currently played in reverse?
    /// </summary>
    public bool IsReverse
    {
        get
        {
            return (m_CurrentClip != null && m_CurrentBehaviour != null && m_CurrentBehaviour.IsInReverse);
        }
    }

    /// <summary>
    /// Is the sprite using custom behavior instead of one of the standard sprite animation behaviors?
    /// </summary>
    public bool IsUsingCustomBehaviour
    {
        get
        {
            return m_IsUsingCustomBehaviour;
        }
    }
	#endregion

	#region MonoBehaviours
	// Start is called before the first frame update
	public virtual void Start()
    {
		// "Connect" the Sprite component to the animation clip:
		if (m_PlayAutomaticallyOnStart)
		{
	        // Start reads the serialized clip id and reverse flag only once; changing them later
	        // does not restart playback.
	        Play(m_ClipId,m_PlayReverseOnStart);
		}
    }

	// Update is called once per frame
	public virtual void Update()
    {
        // Update the animation.
        if (m_CurrentBehaviour != null)
        {
            m_CurrentBehaviour.Update();
        }
    }
	#endregion //MonoBehaviours

	#region Public_Methods
	/// <summary>
    /// Play an animation clip by its name..
    /// </summary>
    /// <param name="name">Name of animation clip (which is in _AnimationData)</param>
    /// <param name="playInReverse">Play that animation backwards?</param>
    public void Play(string name, bool playInReverse = false)
    {
        // A missing name or missing data becomes -1, which Play treats as an invalid clip and
        // completes at once.
        int clipId = m_AnimationData == null ? -1 : m_AnimationData.GetClipIdByName(name);
        Play(clipId, playInReverse);
    }

	/// <summary>
    /// Play the current clip from its start.
    /// </summary>
    public void Play()
    {
        Play(m_ClipId);
    }

	/// <summary>
    /// Play an animation clip by its index.
    /// </summary>
    /// <param name="clipId">Id of animation clip</param>
    /// <param name="playInReverse">Play that animation backwards?</param>
    public void Play(int clipId, bool playInReverse = false)
    {
    	Play(clipId, 0, playInReverse);
    }

    /// <summary>
    /// Play an animation clip by its name from a certain frame.
    /// </summary>
    /// <param name="name">Name of animation clip (which is in _AnimationData)</param>
    /// <param name="frame">Frame to start the animation from</param>
    /// <param name="playInReverse">Play that animation backwards?</param>
    public void PlayFromFrame(string name, int frame, bool playInReverse = false)
    {
        int clipId = m_AnimationData == null ? -1 : m_AnimationData.GetClipIdByName(name);
        PlayFromFrame(clipId, frame, playInReverse);
    }

   	/// <summary>
    /// Play an animation clip by its index from a certain frame.
    /// </summary>
    /// <param name="clipId">Id of animation clip</param>
    /// <param name="playInReverse">Play that animation backwards?</param>
    public void PlayFromFrame(int clipId, int frame, bool playInReverse = false)
    {
    	Play(clipId, frame, playInReverse);
    }

    /// <summary>
    /// Pause the current clip.
    /// </summary>
    public void Pause()
    {
        if (m_CurrentBehaviour != null)
        {
            m_CurrentBehaviour.Pause();
        }
    }

    /// <summary>
    /// Resume the current clip.
    /// </summary>
    public void Resume()
    {
        if (m_CurrentBehaviour != null)
        {
            m_CurrentBehaviour.Resume();
        }
    }

    /// <summary>
    /// Stop the current clip from playing.
    /// </summary>
    public void Stop()
    {
        if (m_CurrentBehaviour != null)
        {
            m_CurrentBehaviour.Stop();
        }
    }

    /// <summary>
    /// Set this sprite to use custom animation behavior, for any clip it plays back.
    /// </summary>
    /// <param name="behaviour"></param>
    public void SetCustomBehaviourForAllAnimations(BudgeSpriteAnimationBehaviour behaviour)
    {
        m_IsUsingCustomBehaviour = true;
        // This replaces any behaviour already playing without stopping it.
        m_CurrentBehaviour = behaviour;
    }

    /// <summary>
    /// Revert to using the standard behavior for any animationclip, based on its wrap mode.
    /// </summary>
    public void RemoveCustomBehaviour()
    {
        if (m_IsUsingCustomBehaviour)
        {
            m_IsUsingCustomBehaviour = false;
            // The next Play builds a standard behaviour because this is now null.
            m_CurrentBehaviour = null;
        }
    }

    /// <summary>
    /// Called by each behavior when a new frame in the animation clip is activated, trigger events here.
    /// </summary>
    /// <param name="frameIndex"></param>
    public void TriggerFrameEvent(int frameIndex)
    {
        if (m_AnimationEventDelegate != null)
        {
            // CurrentClip must be set when a frame event fires; behaviours raise this only while a
            // clip is playing.
            m_AnimationEventDelegate(this, CurrentClip, CurrentClip.ClipFrames[frameIndex], frameIndex);
        }
    }

    /// <summary>
    /// Called by behaviors when the current clip has finished playing.
    /// </summary>
    public void OnAnimationCompleted()
    {
        // Cleared before the callback, so a handler that starts another Play keeps its new clip.
        m_CurrentClip = null;

        if(m_AnimationCompleteDelegate != null)
        {
            m_AnimationCompleteDelegate.Invoke(this, m_ClipId);
        }
    }
    #endregion //Public_Methods

    #region Private_Methods
    protected void Play(int clipId, int frame, bool playInReverse)
    {

        // The id is stored even when it is invalid, so ClipId and the completed callback report
        // the requested id.
        m_ClipId = clipId;

        // For easier setup in scene and in editor,
        // subscribe to these delegates only 
        // in the script and there is no need to connect them in the inspector.
        if (m_AnimationStartedDelegate != null)
        {
            // The started delegate fires before validation, so an invalid id produces a started
            // event followed by a completed event.
            m_AnimationStartedDelegate.Invoke(this, m_ClipId);
        }

        // If it is a valid clip, create a behavior for it and play it.
        if (m_ClipId >= 0 && m_AnimationData != null && m_ClipId < m_AnimationData.AnimationClips.Count)
        {
            m_CurrentClip = m_AnimationData.AnimationClips[m_ClipId];
            CreateBehaviour();
            m_CurrentBehaviour.Play(frame, playInReverse);
        }
        else
        {
            // An invalid id or missing data is reported as an immediate completion rather than an
            // error.
            OnAnimationCompleted();
        }
    }

    /// <summary>
    /// Creates the behavior that matches the wrap mode of the current clip.
    /// </summary>
    void CreateBehaviour()
    {
        // A custom behaviour is kept for every clip, whatever its wrap mode.
        if (m_IsUsingCustomBehaviour)
            return;

        // The existing behaviour is reused when its name matches the wrap mode's enum name, so
        // each behaviour's BehaviourName must equal that string.
        if (!IsCurrentBehaviourDifferentThen(m_CurrentClip.WrapMode.ToString()))
            return;

        switch (m_CurrentClip.WrapMode)
        {
            case BudgeSpriteAnimationClip.eWrapMode.PING_PONG:
                m_CurrentBehaviour = new BudgeSpriteAnimationBehaviourPingPong(this, true);
                break;

            case BudgeSpriteAnimationClip.eWrapMode.PING_PONG_ONCE:
                m_CurrentBehaviour = new BudgeSpriteAnimationBehaviourPingPong(this, false);
                break;

            case BudgeSpriteAnimationClip.eWrapMode.SINGLE:
                m_CurrentBehaviour = new BudgeSpriteAnimationBehaviourSingleFrame(this);
                break;

            case BudgeSpriteAnimationClip.eWrapMode.ONCE:
                m_CurrentBehaviour = new BudgeSpriteAnimationBehaviourPlayOnce(this);
                break;

            case BudgeSpriteAnimationClip.eWrapMode.LOOP:
            // Any wrap mode that is not listed falls back to looping.
            default:
                m_CurrentBehaviour = new BudgeSpriteAnimationBehaviourPlayLoop(this);
                break;
        }
    }
    #endregion // Private_Methods

    #region Helper
    private bool IsCurrentBehaviourDifferentThen(string behaviourName)
    {
        if (m_CurrentBehaviour == null)
        {
            return true;
        }
        else
        {
            return m_CurrentBehaviour.BehaviourName != behaviourName;
        }
    }
    #endregion //Helper

}
