using System;
using UnityEngine;
/// <summary>
/// Observes the DogAnimation instances it loads and forwards their sound-effect notifications to
/// its own observers. Only one reaction runs at a time, because every Play method first stops the
/// others through ClearStateExcept.
/// </summary>
public class DogSpriteController : SubjectObserver
{
	private void Awake()
	{
		// Adds the run clips to this object's Animation before it is fetched below. The run-away
		// and run-back methods look up clips on this same component to pick a variant.
		AnimationLoader.AddAnimation (base.gameObject, RUN_AWAY_ANIMATION_PATH);
		AnimationLoader.AddAnimation (base.gameObject, RUN_BACK_ANIMATION_PATH);
		this.anim = base.GetComponent<Animation>();
	}
	private void Update()
	{
		// Debug aid: only objects whose name contains "Pupcake" respond to the T key, logging the
		// result of GetAnimationClipName.
		if(this.gameObject.name.Contains("Pupcake")&& Input.GetKeyDown(KeyCode.T))
		{
			print("<color=red>当前正在播放的动画名称是："+GetAnimationClipName()+"</color>");
		}
	}
	/// <summary>
	/// Returns the first playing state in the component's enumeration order, or null when nothing
	/// is playing.
	/// </summary>
	public string GetAnimationClipName(){
		foreach(AnimationState state in anim)  
		{  
			if(anim.IsPlaying(state.name))
			{
				return state.name;
			}
		}
		return null;
	}
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		// Captured once, after base.Start; Reset returns the dog here. Until Start runs, the
		// stored value is Vector3.zero.
		this.m_InitialPosition = base.transform.localPosition;
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.m_Body = null;
		this.m_Head = null;
		this.m_LeftEye = null;
		this.m_RightEye = null;
		this.m_Mouth = null;
		this.m_FollowingEyes = null;
		this.m_LeftEar = null;
		this.m_RightEar = null;
		this.m_FrontHair = null;
		this.m_Tail = null;
		this.m_DogAnimationCompletedDelegate = null;
		// LoadDogAnimation registered this controller on each loaded DogAnimation, and
		// unregistering stops them notifying a destroyed observer. Animations that were never
		// loaded are still null and are skipped.
		if (this.m_DogAnimationBiting != null)
		{
			this.m_DogAnimationBiting.UnregisterObserver(this);
			this.m_DogAnimationBiting = null;
		}
		if (this.m_DogAnimationBark != null)
		{
			this.m_DogAnimationBark.UnregisterObserver(this);
			this.m_DogAnimationBark = null;
		}
		if (this.m_DogAnimationJoyReaction != null)
		{
			this.m_DogAnimationJoyReaction.UnregisterObserver(this);
			this.m_DogAnimationJoyReaction = null;
		}
		if (this.m_DogAnimationLicking != null)
		{
			this.m_DogAnimationLicking.UnregisterObserver(this);
			this.m_DogAnimationLicking = null;
		}
		if (this.m_DogAnimationRunAway != null)
		{
			this.m_DogAnimationRunAway.UnregisterObserver(this);
			this.m_DogAnimationRunAway = null;
		}
		if (this.m_DogAnimationRunBack != null)
		{
			this.m_DogAnimationRunBack.UnregisterObserver(this);
			this.m_DogAnimationRunBack = null;
		}
		if (this.m_DogAnimationDance != null)
		{
			this.m_DogAnimationDance.UnregisterObserver(this);
			this.m_DogAnimationDance = null;
		}
		if (this.m_DogAnimationShortReaction != null)
		{
			this.m_DogAnimationShortReaction.UnregisterObserver(this);
			this.m_DogAnimationShortReaction = null;
		}
		if (this.m_DogAnimationSmile != null)
		{
			this.m_DogAnimationSmile.UnregisterObserver(this);
			this.m_DogAnimationSmile = null;
		}
		if (this.m_DogAnimationIdle1 != null)
		{
			this.m_DogAnimationIdle1.UnregisterObserver(this);
			this.m_DogAnimationIdle1 = null;
		}
		if (this.m_DogAnimationIdle2 != null)
		{
			this.m_DogAnimationIdle2.UnregisterObserver(this);
			this.m_DogAnimationIdle2 = null;
		}
		if (this.m_DogAnimationIdle3 != null)
		{
			this.m_DogAnimationIdle3.UnregisterObserver(this);
			this.m_DogAnimationIdle3 = null;
		}
		if (this.m_DogAnimationIdle4 != null)
		{
			this.m_DogAnimationIdle4.UnregisterObserver(this);
			this.m_DogAnimationIdle4 = null;
		}
		if (this.m_DogAnimationIdle5 != null)
		{
			this.m_DogAnimationIdle5.UnregisterObserver(this);
			this.m_DogAnimationIdle5 = null;
		}
	}
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Only sound-effect values coming from a DogAnimation are relayed. Every other
		// notification reaches the base handler alone.
		if (subject is DogAnimation && args is DogAnimation.eSFXType)
		{
			base.NotifyObservers((DogAnimation.eSFXType)args);
		}
	}
	public void Reset()
	{
		base.transform.localPosition = this.m_InitialPosition;
	}
	public void PlayBarkingAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		this.LoadDogAnimation(ref this.m_DogAnimationBark, DOG_ANIMATION_BARK_PATH);
		// Must run before the delegate and counter are set, because ClearStateExcept resets them
		// to null and 0.
		this.ClearStateExcept(this.m_DogAnimationBark);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		// One completion is awaited. The animation is given OnAnimationCompleted rather than the
		// caller's delegate, so the counter decides when the caller is told.
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationBark != null)
		{
			this.m_DogAnimationBark.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			// The prefab is missing or has no DogAnimation. Completing at once still fires the
			// caller's callback, synchronously, as the count goes from 1 to 0.
			this.OnAnimationCompleted();
		}
	}
	public void PlayJoyfulAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		this.LoadDogAnimation(ref this.m_DogAnimationJoyReaction, DOG_ANIMATION_JOY_REACTION_PATH);
		this.ClearStateExcept(this.m_DogAnimationJoyReaction);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationJoyReaction != null)
		{
			this.m_DogAnimationJoyReaction.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	public void PlaySurprisedAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// Shares the short-reaction instance and its completion rules.
		this.PlayShortReactionAnimation(completedDelegate);
	}
	public void PlayShortReactionAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		this.LoadDogAnimation(ref this.m_DogAnimationShortReaction, DOG_ANIMATION_SHORT_REACTION_PATH);
		this.ClearStateExcept(this.m_DogAnimationShortReaction);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationShortReaction != null)
		{
			this.m_DogAnimationShortReaction.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	public void PlayBitingAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		this.LoadDogAnimation(ref this.m_DogAnimationBiting, DOG_ANIMATION_BITING_PATH);
		this.ClearStateExcept(this.m_DogAnimationBiting);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationBiting != null)
		{
			this.m_DogAnimationBiting.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	public void PlayLickingLipsAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		this.LoadDogAnimation(ref this.m_DogAnimationLicking, DOG_ANIMATION_LICKING_PATH);
		this.ClearStateExcept(this.m_DogAnimationLicking);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationLicking != null)
		{
			this.m_DogAnimationLicking.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	public void PlayRunAwayAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// The variant is chosen only on the first load. LoadDogAnimation returns early once
		// m_DogAnimationRunAway is set, so later calls reuse whichever prefab was loaded first.
		if (base.GetComponent<Animation>().GetClip(RUN_AWAY_V2_ANIMATION_PATH) != null)
		{
			this.LoadDogAnimation(ref this.m_DogAnimationRunAway, DOG_ANIMATION_RUN_AWAY_V2_PATH);
		}
		else
		{
			this.LoadDogAnimation(ref this.m_DogAnimationRunAway, DOG_ANIMATION_RUN_AWAY_PATH);
		}
		this.ClearStateExcept(this.m_DogAnimationRunAway);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationRunAway != null)
		{
			this.m_DogAnimationRunAway.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	public void PlayRunBackAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// Same rule as run-away, keyed on the "leap_in" clip.
		if (base.GetComponent<Animation>().GetClip(RUN_BACK_V2_ANIMATION_PATH) != null)
		{
			this.LoadDogAnimation(ref this.m_DogAnimationRunBack, DOG_ANIMATION_RUN_BACK_V2_PATH);
		}
		else
		{
			this.LoadDogAnimation(ref this.m_DogAnimationRunBack, DOG_ANIMATION_RUN_BACK_PATH);
		}
		this.ClearStateExcept(this.m_DogAnimationRunBack);
		this.m_DogAnimationCompletedDelegate = completedDelegate;
		this.m_NbAnimatingObject = 1;
		if (this.m_DogAnimationRunBack != null)
		{
			this.m_DogAnimationRunBack.Play(base.GetComponent<Animation>(), new DogSpriteController.DogAnimationCompletedDelegate(this.OnAnimationCompleted));
		}
		else
		{
			this.OnAnimationCompleted();
		}
	}
	/// <summary>
	/// There is no completion callback here, and the same holds for dance and the idles.
	/// ClearStateExcept nulls the stored delegate, so starting one of these drops the callback of
	/// any reaction still in progress.
	/// </summary>
	public void PlaySmileAnimation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationSmile, DOG_ANIMATION_SMILE_PATH);
		this.ClearStateExcept(this.m_DogAnimationSmile);
		if (this.m_DogAnimationSmile != null)
		{
			this.m_DogAnimationSmile.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayDanceAnimation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationDance, DOG_ANIMATION_DANCE_PATH);
		this.ClearStateExcept(this.m_DogAnimationDance);
		if (this.m_DogAnimationDance != null)
		{
			this.m_DogAnimationDance.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle1Animation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationIdle1, DOG_ANIMATION_IDLE1_PATH);
		this.ClearStateExcept(this.m_DogAnimationIdle1);
		if (this.m_DogAnimationIdle1 != null)
		{
			this.m_DogAnimationIdle1.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle2Animation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationIdle2, DOG_ANIMATION_IDLE2_PATH);
		this.ClearStateExcept(this.m_DogAnimationIdle2);
		if (this.m_DogAnimationIdle2 != null)
		{
			this.m_DogAnimationIdle2.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle3Animation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationIdle3, DOG_ANIMATION_IDLE3_PATH);
		this.ClearStateExcept(this.m_DogAnimationIdle3);
		if (this.m_DogAnimationIdle3 != null)
		{
			this.m_DogAnimationIdle3.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle4Animation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationIdle4, DOG_ANIMATION_IDLE4_PATH);
		this.ClearStateExcept(this.m_DogAnimationIdle4);
		if (this.m_DogAnimationIdle4 != null)
		{
			this.m_DogAnimationIdle4.Play(base.GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle5Animation()
	{
		this.LoadDogAnimation(ref this.m_DogAnimationIdle5, DOG_ANIMATION_IDLE5_PATH);
		this.ClearStateExcept(this.m_DogAnimationIdle5);
		if (this.m_DogAnimationIdle5 != null)
		{
			this.m_DogAnimationIdle5.Play(base.GetComponent<Animation>(), null);
		}
	}
	/// <summary>
	/// Swaps the static eyes for the following eyes. The next Play call reverses this through
	/// ClearStateExcept.
	/// </summary>
	public void SetEyesLookAtPosition(Vector3 lookAtPosition)
	{
		if (this.m_LeftEye != null)
		{
			this.m_LeftEye.SetActive(false);
		}
		if (this.m_RightEye != null)
		{
			this.m_RightEye.SetActive(false);
		}
		if (this.m_FollowingEyes != null)
		{
			if (!this.m_FollowingEyes.gameObject.activeInHierarchy)
			{
				this.m_FollowingEyes.gameObject.SetActive(true);
			}
			this.m_FollowingEyes.SetEyesLookAtPosition(lookAtPosition);
		}
	}
	private void OnAnimatedSpriteCompleted(BudgeAnimatedSprite animSprite, int clipId)
	{
		if (animSprite != null)
		{
			animSprite.m_AnimationCompleteDelegate = null;
		}
		this.m_NbAnimatingObject--;
		if (this.m_NbAnimatingObject <= 0 && this.m_DogAnimationCompletedDelegate != null)
		{
			this.m_DogAnimationCompletedDelegate();
		}
	}
	/// <summary>
	/// Fires when the count reaches zero or below. The counter is not clamped, so any further call
	/// keeps firing the delegate while one is set.
	/// </summary>
	private void OnAnimationCompleted()
	{
		this.m_NbAnimatingObject--;
		if (this.m_NbAnimatingObject <= 0 && this.m_DogAnimationCompletedDelegate != null)
		{
			this.m_DogAnimationCompletedDelegate();
		}
	}
	/// <summary>
	/// Resets the shared counter and delegate, then stops every loaded animation except the one
	/// passed. With the default null, all of them stop. It also restores the static eyes and hides
	/// the following eyes.
	/// </summary>
	private void ClearStateExcept(DogAnimation dogAnimation = null)
	{
		this.m_NbAnimatingObject = 0;
		this.m_DogAnimationCompletedDelegate = null;
		if (this.m_LeftEye != null)
		{
			this.m_LeftEye.SetActive(true);
		}
		if (this.m_RightEye != null)
		{
			this.m_RightEye.SetActive(true);
		}
		if (this.m_FollowingEyes != null)
		{
			this.m_FollowingEyes.gameObject.SetActive(false);
		}
		if (this.m_DogAnimationBiting != null && dogAnimation != this.m_DogAnimationBiting)
		{
			this.m_DogAnimationBiting.Stop(true);
		}
		if (this.m_DogAnimationBark != null && dogAnimation != this.m_DogAnimationBark)
		{
			this.m_DogAnimationBark.Stop(true);
		}
		if (this.m_DogAnimationJoyReaction != null && dogAnimation != this.m_DogAnimationJoyReaction)
		{
			this.m_DogAnimationJoyReaction.Stop(true);
		}
		if (this.m_DogAnimationLicking != null && dogAnimation != this.m_DogAnimationLicking)
		{
			this.m_DogAnimationLicking.Stop(true);
		}
		if (this.m_DogAnimationRunAway != null && dogAnimation != this.m_DogAnimationRunAway)
		{
			this.m_DogAnimationRunAway.Stop(true);
		}
		if (this.m_DogAnimationRunBack != null && dogAnimation != this.m_DogAnimationRunBack)
		{
			this.m_DogAnimationRunBack.Stop(true);
		}
		if (this.m_DogAnimationDance != null && dogAnimation != this.m_DogAnimationDance)
		{
			this.m_DogAnimationDance.Stop(true);
		}
		if (this.m_DogAnimationShortReaction != null && dogAnimation != this.m_DogAnimationShortReaction)
		{
			this.m_DogAnimationShortReaction.Stop(true);
		}
		if (this.m_DogAnimationSmile != null && dogAnimation != this.m_DogAnimationSmile)
		{
			this.m_DogAnimationSmile.Stop(true);
		}
		if (this.m_DogAnimationIdle1 != null && dogAnimation != this.m_DogAnimationIdle1)
		{
			this.m_DogAnimationIdle1.Stop(true);
		}
		if (this.m_DogAnimationIdle2 != null && dogAnimation != this.m_DogAnimationIdle2)
		{
			this.m_DogAnimationIdle2.Stop(true);
		}
		if (this.m_DogAnimationIdle3 != null && dogAnimation != this.m_DogAnimationIdle3)
		{
			this.m_DogAnimationIdle3.Stop(true);
		}
		if (this.m_DogAnimationIdle4 != null && dogAnimation != this.m_DogAnimationIdle4)
		{
			this.m_DogAnimationIdle4.Stop(true);
		}
		if (this.m_DogAnimationIdle5 != null && dogAnimation != this.m_DogAnimationIdle5)
		{
			this.m_DogAnimationIdle5.Stop(true);
		}
	}
	/// <summary>
	/// Lazy, cached load that keeps a non-null ref as it is. The ref stays null when the resource
	/// is missing or lacks a DogAnimation, so the next call tries again.
	/// </summary>
	private void LoadDogAnimation(ref DogAnimation dogAnimation, string path)
	{
		if (dogAnimation != null)
		{
			return;
		}
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab != null)
		{
			GameObject instance = UnityEngine.Object.Instantiate<GameObject>(prefab);
			// Parented under the dog, so the instance is destroyed along with it.
			instance.transform.parent = base.transform;
			dogAnimation = instance.GetComponent<DogAnimation>();
			if (dogAnimation == null)
			{
				// The instance is discarded so that a failed load leaves no stray object under the
				// dog.
				UnityEngine.Object.Destroy(instance);
			}
			else
			{
				// Routes the animation's sound-effect notifications to OnNotify. OnDestroy undoes
				// this.
				dogAnimation.RegisterObserver(this);
			}
		}
	}
	public Animation anim;
	private const string RUN_AWAY_ANIMATION_PATH = "Animations/Dogs/DogRunAway";
	private const string RUN_BACK_ANIMATION_PATH = "Animations/Dogs/DogRunBack";
	/// <summary>
	/// These are clip names looked up on the Animation component to select the V2 prefabs, not
	/// resource paths.
	/// </summary>
	private const string RUN_AWAY_V2_ANIMATION_PATH = "leap_out";
	private const string RUN_BACK_V2_ANIMATION_PATH = "leap_in";
	private const string DOG_ANIMATION_BARK_PATH = "Prefabs/Dog/DogAnimations/AnimationBark";
	private const string DOG_ANIMATION_BITING_PATH = "Prefabs/Dog/DogAnimations/AnimationBiting";
	private const string DOG_ANIMATION_JOY_REACTION_PATH = "Prefabs/Dog/DogAnimations/AnimationJoyReaction";
	private const string DOG_ANIMATION_LICKING_PATH = "Prefabs/Dog/DogAnimations/AnimationLicking";
	private const string DOG_ANIMATION_RUN_AWAY_PATH = "Prefabs/Dog/DogAnimations/AnimationRunAway";
	private const string DOG_ANIMATION_RUN_BACK_PATH = "Prefabs/Dog/DogAnimations/AnimationRunBack";
	private const string DOG_ANIMATION_RUN_AWAY_V2_PATH = "Prefabs/Dog/DogAnimations/AnimationRunAwayV2";
	private const string DOG_ANIMATION_RUN_BACK_V2_PATH = "Prefabs/Dog/DogAnimations/AnimationRunBackV2";
	private const string DOG_ANIMATION_DANCE_PATH = "Prefabs/Dog/DogAnimations/AnimationDance";
	private const string DOG_ANIMATION_SHORT_REACTION_PATH = "Prefabs/Dog/DogAnimations/AnimationShortReaction";
	private const string DOG_ANIMATION_SMILE_PATH = "Prefabs/Dog/DogAnimations/AnimationSmile";
	private const string DOG_ANIMATION_IDLE1_PATH = "Prefabs/Dog/DogAnimations/AnimationEmotionIdle1";
	private const string DOG_ANIMATION_IDLE2_PATH = "Prefabs/Dog/DogAnimations/AnimationEmotionIdle2";
	private const string DOG_ANIMATION_IDLE3_PATH = "Prefabs/Dog/DogAnimations/AnimationEmotionIdle3";
	private const string DOG_ANIMATION_IDLE4_PATH = "Prefabs/Dog/DogAnimations/AnimationEmotionIdle4";
	private const string DOG_ANIMATION_IDLE5_PATH = "Prefabs/Dog/DogAnimations/AnimationEmotionIdle5";
	public GameObject m_Body;
	public GameObject m_Head;
	public GameObject m_LeftEye;
	public GameObject m_RightEye;
	public GameObject m_Mouth;
	public GameObject m_LeftEar;
	public GameObject m_RightEar;
	public GameObject m_FrontHair;
	public GameObject m_Tail;
	private DogSpriteController.DogAnimationCompletedDelegate m_DogAnimationCompletedDelegate;
	/// <summary>
	/// Number of completions still awaited before m_DogAnimationCompletedDelegate is invoked. It is
	/// 1 while a reaction with a callback plays.
	/// </summary>
	private int m_NbAnimatingObject;
	private DogEyes m_FollowingEyes;
	private Vector3 m_InitialPosition = Vector3.zero;
	private DogAnimation m_DogAnimationBiting;
	private DogAnimation m_DogAnimationBark;
	private DogAnimation m_DogAnimationJoyReaction;
	private DogAnimation m_DogAnimationLicking;
	private DogAnimation m_DogAnimationRunAway;
	private DogAnimation m_DogAnimationRunBack;
	private DogAnimation m_DogAnimationDance;
	private DogAnimation m_DogAnimationShortReaction;
	private DogAnimation m_DogAnimationSmile;
	private DogAnimation m_DogAnimationIdle1;
	private DogAnimation m_DogAnimationIdle2;
	private DogAnimation m_DogAnimationIdle3;
	private DogAnimation m_DogAnimationIdle4;
	private DogAnimation m_DogAnimationIdle5;
	public delegate void DogAnimationCompletedDelegate();
	/// <summary>
	/// Write-only. While it is unset, SetEyesLookAtPosition and ClearStateExcept skip the following
	/// eyes.
	/// </summary>
	public DogEyes FollowingEyes
	{
		set
		{
			this.m_FollowingEyes = value;
		}
	}
}
