using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This PauseManager will manage lists of IPausable MonoBehaviours and paused them globally
/// when Pause and Resume are called. Only one instance of this class should be running at any
/// given time, for each game.
/// 
/// Call PauseManager.Instance.Pause/Resume();
/// </summary>
public class PauseManager
{
	#region Variables
	/// <summary>
	/// Indicator if the game is paused or resumed. You don't need to check this if you 
	/// are listening for pausing and resuming.
	/// </summary>
	private bool isPaused=false;

	//Keep the static instance of PauseManager, created on first access.
	private static PauseManager m_Instance;
	
	/// <summary>
	/// A ordered List of all objects that are wanted to be paused
	/// </summary>
	private List<PausableComponent> m_ListenersList = new List<PausableComponent>();
	/// <summary>
	/// BudgeAnimatedSprites that are playing and will be paused and resumed by the PauseManager
	/// </summary>
	private List<BudgeAnimatedSprite> m_AnimatedSpritesPlaying = new List<BudgeAnimatedSprite>();
	/// <summary>
	/// iTweens that are playing and will be paused and resumed by the PauseManager
	/// </summary>
	private List<iTween> m_TweensPlaying = new List<iTween>();
	/// <summary>
	/// InterpolationAnimations that are playing and will be paused and resumed by the PauseManager
	/// </summary>
	private List<InterpolationAnimation> m_InterpolationAnimationsPlaying = new List<InterpolationAnimation>();
	/// <summary>
	/// Animation components that are playing and will be paused and resumed by the PauseManager
	/// </summary>
	private List<UnityEngine.Animation> m_AnimationsPlaying = new List<UnityEngine.Animation>();

	/// <summary>
	/// If someone switches the App an IOS device calls a persistent Pause to occur, but the user hasn't actually pressed the Pause Button
	/// we need to hold in on to the state the game was in before so we don't resume the game when it wasn't paused in the first place.
	/// </summary>
	private bool m_IsPausedOnFocusLost;

	#endregion

	#region constructor/dtor/accessors
	/// <summary>
	/// Construct this Pause manager.
	/// </summary>
	private PauseManager()
	{
		// The constructor sets the singleton itself, so Init needs only to call new.
		m_Instance = this;
	}

	/// <summary>
	/// Gets a value indicating whether this instance is paused.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is paused; otherwise, <c>false</c>.
	/// </value>
	public bool IsPaused
	{
		get
		{
			return isPaused;
		}
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static PauseManager Instance
	{
		get
		{
			Init();
			return m_Instance;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is null.
	/// </summary>
	/// <value>
	/// <c>true</c> most of the time false when we free up the memory during Destroy.
	/// </value>
	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	#endregion
	#region Public methods

	/// <summary>
	/// Destroys this instance.
	/// </summary>
	~PauseManager()
	{
		//Clear our lists and interfaces before leaving.
		for (int i = 0; i < m_ListenersList.Count; i++)
		{
			// Nulling the entries makes no difference, since ClearAll empties the list straight
			// after.
			m_ListenersList[i] = null;
		}
		ClearAll();
		
		m_ListenersList = null;
		m_Instance = null;
	}

	/// <summary>
	/// Init this instance.
	/// Creates the instance if there isn't one yet.
	/// </summary>
	public static void Init()
	{
		//Legacy call to make sure we have an instance.
		if (m_Instance == null)
		{
			new PauseManager();
		}
	}

	/// <summary>
	/// Clears all.
	/// </summary>
	public void ClearAll()
	{
		m_ListenersList.Clear();
	}

	/// <summary>
	/// Pause this instance.
	/// Tells all the listeners to pauseBegin() and sets isPaused boolean to true.
	/// </summary>
	public void Pause()
	{
		// Repeated Pause calls return early, so already-paused objects are not recorded twice.
		if(isPaused)
			return;
		
		//Do some preperation for each listed object after we set isPaused to show them we are paused in the Callback.
		OnPrePause();
		isPaused = true;

		//Just like startup<OnAwake> notify all objects ideally from Top->Bottom
		//this way all the MenuSets may be visible if needed to be paused.
		foreach(PausableComponent pausable in m_ListenersList)
		{
			// Null entries are skipped, since Unregister may have left gaps.
			if(pausable != null)
			{
				pausable.PauseBegin();
			}
		}
	}

	/// <summary>
	/// I changed this OnApplicationPause event from OnApplicationFocus, because of
	/// a bug in android where an ad caused and extra focus event.
	/// Handles the on application pause; the persistent objects' component forwards it here.
	/// </summary>
	/// <param name='paused'>
	/// If set to <c>true</c> paused.
	/// </param>
	public void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			//store the current pause state
			m_IsPausedOnFocusLost = isPaused;

			Pause();
		}
		else
		{
			//restore the last pause state: a game that was not paused before resumes.
			if(!m_IsPausedOnFocusLost)
			{
				Resume();
			}
		}
	}

	/// <summary>
	/// Resume this instance.
	/// Tells all the listeners to pauseEnd() and sets isPaused to false.
	/// </summary>
	public void Resume()
	{
		// Listeners are resumed before isPaused becomes false, and the recorded objects are
		// resumed only after it does, the reverse of Pause.
		if(!isPaused)
			return;
		
		//Notify all the listener objects that they are gonna be
		//Resumed from a Pause state.
		foreach(PausableComponent pausable in m_ListenersList)
		{
			if(pausable != null)
			{
				pausable.PauseEnd();
			}
		}
		isPaused = false;
		
		//Restore objects to their state before being pasued.
		OnPostResume();
	}

	/// <summary>
	/// Registers the listener and adds this new objects to the list of objects being observed for
	/// Pause events.
	/// </summary>
	/// <param name="listenerObj">Listener object.</param>
	public void RegisterListener(PausableComponent listenerObj)
	{
		// Duplicates are not checked, so a component registered twice gets both PauseBegin and
		// PauseEnd twice.
		m_ListenersList.Add(listenerObj);
	}

	/// <summary>
	/// Removes this listener object from the list of observed Pause events.
	/// </summary>
	/// <param name="listenerObj">Listener object.</param>
	public void UnregisterListener(PausableComponent listenerObj)
	{
		m_ListenersList.Remove(listenerObj);
	}

	/// <summary>
	/// This finds all the nonpausable objects that need to be paused prior to Pause.
	/// </summary>
	private void OnPrePause()
	{
		// Only objects active at pause time are found, and only the ones already playing are
		// recorded, so anything stopped before the pause stays stopped.
		BudgeAnimatedSprite[] sprites = UnityEngine.Object.FindObjectsOfType(typeof(BudgeAnimatedSprite)) as BudgeAnimatedSprite[];
		//Pause all the Sprites
		foreach(BudgeAnimatedSprite sprite in sprites)
		{
			if (sprite.IsPlaying == true)
			{
				sprite.Pause();
				m_AnimatedSpritesPlaying.Add(sprite);
			}
		}

		UnityEngine.Animation[] anims = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Animation)) as UnityEngine.Animation[];
		//Pause all the Animations
		foreach(UnityEngine.Animation anim in anims)
		{
			if(anim.isPlaying == true)
			{
				// Disabling the component freezes the Animation without losing its current time,
				// which stopping it would reset.
				anim.enabled = false;
				m_AnimationsPlaying.Add(anim);
			}
		}

		iTween[] tweens = UnityEngine.Object.FindObjectsOfType(typeof(iTween)) as iTween[];
		//Pause all the iTweens
		foreach(iTween tween in tweens)
		{
			if(tween.isRunning == true)
			{
				iTween.Pause(tween.gameObject);
				m_TweensPlaying.Add(tween);
			}
		}

		InterpolationAnimation[] interpolationAnimations = UnityEngine.Object.FindObjectsOfType(typeof(InterpolationAnimation)) as InterpolationAnimation[];
		//Pause all the Interpolation Animations
		foreach(InterpolationAnimation anim in interpolationAnimations)
		{
			// Every InterpolationAnimation is paused and recorded, playing or not, so all of them
			// get Pause(false) on resume.
			anim.Pause(true);
			m_InterpolationAnimationsPlaying.Add(anim);
		}

		//Pause all the audio
		AudioManager.Instance.PauseSFX();
		AudioManager.Instance.PauseAllLoopingSFX();
		AudioManager.Instance.PauseVOSFX();
	}

	/// <summary>
	/// This unpauses all the nonpausable objects after Resume.
	/// </summary>
	private void OnPostResume()
	{
		//Resume all the Sprites
		foreach(BudgeAnimatedSprite sprite in m_AnimatedSpritesPlaying)
		{
			// Objects destroyed while paused compare equal to null in Unity and are skipped.
			if(sprite != null)
			{
				sprite.Resume();
			}
		}
		m_AnimatedSpritesPlaying.Clear();

		//Resume all the Animations
		foreach(UnityEngine.Animation anim in m_AnimationsPlaying)
		{
			if(anim != null)
			{
				anim.enabled = true;
			}
		}
		m_AnimationsPlaying.Clear();

		//Resume all the iTweens
		foreach(iTween tween in m_TweensPlaying)
		{
			if(tween != null)
			{
				iTween.Resume(tween.gameObject);
			}
		}
		m_TweensPlaying.Clear();

		//Resume all the Interpolation Animations
		foreach(InterpolationAnimation anim in m_InterpolationAnimationsPlaying)
		{
			if(anim != null)
			{
				anim.Pause(false);
			}
		}
		m_InterpolationAnimationsPlaying.Clear();

		//Resume ALL THE AUDIO
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.ResumeSFX();
			// Looping sound is restarted through PlayAllLoopingSFX instead of a matching resume
			// call.
			AudioManager.Instance.PlayAllLoopingSFX();
			AudioManager.Instance.ResumeVOSFX();
		}
	}

	#endregion

}
