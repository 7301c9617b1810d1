/*
 * Drives a dog character's animations by loading each animation prefab from Resources the first
 * time it is requested, parenting it under this object, and playing it after stopping every other
 * loaded one. Each Play method runs the same sequence: load if not yet loaded, then
 * ClearStateExcept for the chosen animation (which resets the counter, drops any pending callback
 * and restores the static eyes), then store the new callback and set the counter to 1, then play.
 * One-shot animations report completion through OnAnimationCompleted to a single stored callback.
 * Sound-effect notifications from the loaded DogAnimation children are passed on to this object's
 * own observers. OnDestroy unregisters from every loaded DogAnimation.
 */
using System;
using UnityEngine;
public class DogSpriteController : SubjectObserver
{
	private void Awake()
	{
		// Hands both run clip paths to AnimationLoader before caching the Animation component,
		// which GetAnimationClipName depends on.
		AnimationLoader.AddAnimation (gameObject, RUN_AWAY_ANIMATION_PATH);
		AnimationLoader.AddAnimation (gameObject, RUN_BACK_ANIMATION_PATH);
		anim = GetComponent<Animation>();
	}
	private void Update()
	{
		// Debug aid: only on objects whose name contains "Pupcake", pressing T logs the name of
		// the clip playing right now.
		if(gameObject.name.Contains("Pupcake")&& Input.GetKeyDown(KeyCode.T))
		{
			print("<color=red>当前正在播放的动画名称是："+GetAnimationClipName()+"</color>");
		}
	}
	public string GetAnimationClipName(){
		// Walks every AnimationState of the cached component and returns the first one playing. It
		// returns null when nothing is playing, so callers and the debug log must allow for null.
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
		// Captured after base.Start so that Reset can put the dog back at this local position
		// after a run away or run back moves it.
		m_InitialPosition = transform.localPosition;
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Body = null;
		m_Head = null;
		m_LeftEye = null;
		m_RightEye = null;
		m_Mouth = null;
		m_FollowingEyes = null;
		m_LeftEar = null;
		m_RightEar = null;
		m_FrontHair = null;
		m_Tail = null;
		m_DogAnimationCompletedDelegate = null;
		// Each DogAnimation here registered this controller as an observer in LoadDogAnimation.
		// Unregistering before dropping the reference stops a surviving child from notifying a
		// destroyed controller.
		if (m_DogAnimationBiting != null)
		{
			m_DogAnimationBiting.UnregisterObserver(this);
			m_DogAnimationBiting = null;
		}
		if (m_DogAnimationBark != null)
		{
			m_DogAnimationBark.UnregisterObserver(this);
			m_DogAnimationBark = null;
		}
		if (m_DogAnimationJoyReaction != null)
		{
			m_DogAnimationJoyReaction.UnregisterObserver(this);
			m_DogAnimationJoyReaction = null;
		}
		if (m_DogAnimationLicking != null)
		{
			m_DogAnimationLicking.UnregisterObserver(this);
			m_DogAnimationLicking = null;
		}
		if (m_DogAnimationRunAway != null)
		{
			m_DogAnimationRunAway.UnregisterObserver(this);
			m_DogAnimationRunAway = null;
		}
		if (m_DogAnimationRunBack != null)
		{
			m_DogAnimationRunBack.UnregisterObserver(this);
			m_DogAnimationRunBack = null;
		}
		if (m_DogAnimationDance != null)
		{
			m_DogAnimationDance.UnregisterObserver(this);
			m_DogAnimationDance = null;
		}
		if (m_DogAnimationShortReaction != null)
		{
			m_DogAnimationShortReaction.UnregisterObserver(this);
			m_DogAnimationShortReaction = null;
		}
		if (m_DogAnimationSmile != null)
		{
			m_DogAnimationSmile.UnregisterObserver(this);
			m_DogAnimationSmile = null;
		}
		if (m_DogAnimationIdle1 != null)
		{
			m_DogAnimationIdle1.UnregisterObserver(this);
			m_DogAnimationIdle1 = null;
		}
		if (m_DogAnimationIdle2 != null)
		{
			m_DogAnimationIdle2.UnregisterObserver(this);
			m_DogAnimationIdle2 = null;
		}
		if (m_DogAnimationIdle3 != null)
		{
			m_DogAnimationIdle3.UnregisterObserver(this);
			m_DogAnimationIdle3 = null;
		}
		if (m_DogAnimationIdle4 != null)
		{
			m_DogAnimationIdle4.UnregisterObserver(this);
			m_DogAnimationIdle4 = null;
		}
		if (m_DogAnimationIdle5 != null)
		{
			m_DogAnimationIdle5.UnregisterObserver(this);
			m_DogAnimationIdle5 = null;
		}
	}
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Only sound-effect values sent by a DogAnimation are relayed to this controller's
		// observers; every other notification goes to the base handler alone.
		if (subject is DogAnimation && args is DogAnimation.eSFXType)
		{
			base.NotifyObservers((DogAnimation.eSFXType)args);
		}
	}
	public void Reset()
	{
		transform.localPosition = m_InitialPosition;
	}
	public void PlayBarkingAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		LoadDogAnimation(ref m_DogAnimationBark, DOG_ANIMATION_BARK_PATH);
		ClearStateExcept(m_DogAnimationBark);
		// The callback must be stored after ClearStateExcept, because that call sets it to null;
		// in the reverse order the caller would never be notified.
		m_DogAnimationCompletedDelegate = completedDelegate;
		// One animating object is expected, so the single OnAnimationCompleted call takes the
		// count from 1 to 0 and fires the callback.
		m_NbAnimatingObject = 1;
		if (m_DogAnimationBark != null)
		{
			m_DogAnimationBark.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			// When the prefab could not be loaded, completion is reported straight away, so the
			// caller's callback still runs before this method returns instead of leaving the
			// caller waiting.
			OnAnimationCompleted();
		}
	}
	public void PlayJoyfulAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		LoadDogAnimation(ref m_DogAnimationJoyReaction, DOG_ANIMATION_JOY_REACTION_PATH);
		ClearStateExcept(m_DogAnimationJoyReaction);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationJoyReaction != null)
		{
			m_DogAnimationJoyReaction.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	public void PlaySurprisedAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// Surprise has no animation of its own and shares the short reaction prefab, field and
		// callback handling.
		PlayShortReactionAnimation(completedDelegate);
	}
	public void PlayShortReactionAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		LoadDogAnimation(ref m_DogAnimationShortReaction, DOG_ANIMATION_SHORT_REACTION_PATH);
		ClearStateExcept(m_DogAnimationShortReaction);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationShortReaction != null)
		{
			m_DogAnimationShortReaction.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	public void PlayBitingAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		LoadDogAnimation(ref m_DogAnimationBiting, DOG_ANIMATION_BITING_PATH);
		ClearStateExcept(m_DogAnimationBiting);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationBiting != null)
		{
			m_DogAnimationBiting.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	public void PlayLickingLipsAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		LoadDogAnimation(ref m_DogAnimationLicking, DOG_ANIMATION_LICKING_PATH);
		ClearStateExcept(m_DogAnimationLicking);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationLicking != null)
		{
			m_DogAnimationLicking.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	public void PlayRunAwayAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// The V2 prefab is chosen when the Animation component holds a clip named by
		// RUN_AWAY_V2_ANIMATION_PATH. Because LoadDogAnimation returns early once the field is
		// set, this choice only matters on the first call; later calls reuse whichever prefab was
		// loaded then.
		if (GetComponent<Animation>().GetClip(RUN_AWAY_V2_ANIMATION_PATH) != null)
		{
			LoadDogAnimation(ref m_DogAnimationRunAway, DOG_ANIMATION_RUN_AWAY_V2_PATH);
		}
		else
		{
			LoadDogAnimation(ref m_DogAnimationRunAway, DOG_ANIMATION_RUN_AWAY_PATH);
		}
		ClearStateExcept(m_DogAnimationRunAway);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationRunAway != null)
		{
			m_DogAnimationRunAway.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	public void PlayRunBackAnimation(DogSpriteController.DogAnimationCompletedDelegate completedDelegate)
	{
		// Same choice as PlayRunAwayAnimation, keyed on the RUN_BACK_V2_ANIMATION_PATH clip and
		// fixed by the first successful load.
		if (GetComponent<Animation>().GetClip(RUN_BACK_V2_ANIMATION_PATH) != null)
		{
			LoadDogAnimation(ref m_DogAnimationRunBack, DOG_ANIMATION_RUN_BACK_V2_PATH);
		}
		else
		{
			LoadDogAnimation(ref m_DogAnimationRunBack, DOG_ANIMATION_RUN_BACK_PATH);
		}
		ClearStateExcept(m_DogAnimationRunBack);
		m_DogAnimationCompletedDelegate = completedDelegate;
		m_NbAnimatingObject = 1;
		if (m_DogAnimationRunBack != null)
		{
			m_DogAnimationRunBack.Play(GetComponent<Animation>(), OnAnimationCompleted);
		}
		else
		{
			OnAnimationCompleted();
		}
	}
	/// <summary>
	/// This and the dance and idle methods pass no completion callback. Since ClearStateExcept has
	/// already cleared the stored callback, starting one of them interrupts any pending one-shot
	/// animation, and that earlier caller is never notified.
	/// </summary>
	public void PlaySmileAnimation()
	{
		LoadDogAnimation(ref m_DogAnimationSmile, DOG_ANIMATION_SMILE_PATH);
		ClearStateExcept(m_DogAnimationSmile);
		if (m_DogAnimationSmile != null)
		{
			m_DogAnimationSmile.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayDanceAnimation()
	{
		LoadDogAnimation(ref m_DogAnimationDance, DOG_ANIMATION_DANCE_PATH);
		ClearStateExcept(m_DogAnimationDance);
		if (m_DogAnimationDance != null)
		{
			m_DogAnimationDance.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle1Animation()
	{
		LoadDogAnimation(ref m_DogAnimationIdle1, DOG_ANIMATION_IDLE1_PATH);
		ClearStateExcept(m_DogAnimationIdle1);
		if (m_DogAnimationIdle1 != null)
		{
			m_DogAnimationIdle1.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle2Animation()
	{
		LoadDogAnimation(ref m_DogAnimationIdle2, DOG_ANIMATION_IDLE2_PATH);
		ClearStateExcept(m_DogAnimationIdle2);
		if (m_DogAnimationIdle2 != null)
		{
			m_DogAnimationIdle2.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle3Animation()
	{
		LoadDogAnimation(ref m_DogAnimationIdle3, DOG_ANIMATION_IDLE3_PATH);
		ClearStateExcept(m_DogAnimationIdle3);
		if (m_DogAnimationIdle3 != null)
		{
			m_DogAnimationIdle3.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle4Animation()
	{
		LoadDogAnimation(ref m_DogAnimationIdle4, DOG_ANIMATION_IDLE4_PATH);
		ClearStateExcept(m_DogAnimationIdle4);
		if (m_DogAnimationIdle4 != null)
		{
			m_DogAnimationIdle4.Play(GetComponent<Animation>(), null);
		}
	}
	public void PlayIdle5Animation()
	{
		LoadDogAnimation(ref m_DogAnimationIdle5, DOG_ANIMATION_IDLE5_PATH);
		ClearStateExcept(m_DogAnimationIdle5);
		if (m_DogAnimationIdle5 != null)
		{
			m_DogAnimationIdle5.Play(GetComponent<Animation>(), null);
		}
	}
	/// <summary>
	/// Hides both static eyes and turns on the following eyes, which are aimed at the given
	/// position. Nothing happens to the following eyes until they are assigned through the
	/// FollowingEyes property, and the next Play call reverts the swap through ClearStateExcept.
	/// </summary>
	public void SetEyesLookAtPosition(Vector3 lookAtPosition)
	{
		if (m_LeftEye != null)
		{
			m_LeftEye.SetActive(false);
		}
		if (m_RightEye != null)
		{
			m_RightEye.SetActive(false);
		}
		if (m_FollowingEyes != null)
		{
			if (!m_FollowingEyes.gameObject.activeInHierarchy)
			{
				m_FollowingEyes.gameObject.SetActive(true);
			}
			m_FollowingEyes.SetEyesLookAtPosition(lookAtPosition);
		}
	}
	/// <summary>
	/// Clears the sprite's completion delegate so that the sprite cannot call back a second time,
	/// then applies the same countdown as OnAnimationCompleted.
	/// </summary>
	private void OnAnimatedSpriteCompleted(BudgeAnimatedSprite animSprite, int clipId)
	{
		if (animSprite != null)
		{
			animSprite.m_AnimationCompleteDelegate = null;
		}
		m_NbAnimatingObject--;
		// The check uses <= 0 rather than == 0, so an extra completion that pushes the count below
		// zero still reaches the check; the callback fires only if one is stored at that moment.
		if (m_NbAnimatingObject <= 0 && m_DogAnimationCompletedDelegate != null)
		{
			m_DogAnimationCompletedDelegate();
		}
	}
	/// <summary>
	/// Shared completion handler for every one-shot animation: it decrements the count of running
	/// objects and invokes the stored callback once the count reaches zero.
	/// </summary>
	private void OnAnimationCompleted()
	{
		m_NbAnimatingObject--;
		if (m_NbAnimatingObject <= 0 && m_DogAnimationCompletedDelegate != null)
		{
			m_DogAnimationCompletedDelegate();
		}
	}
	/// <summary>
	/// With the default null argument, every loaded animation is stopped. The counter and callback
	/// are reset before the stops, so a completion triggered while an animation stops cannot reach
	/// the previous caller.
	/// </summary>
	private void ClearStateExcept(DogAnimation dogAnimation = null)
	{
		m_NbAnimatingObject = 0;
		m_DogAnimationCompletedDelegate = null;
		// Turning the static eyes back on and hiding the following eyes undoes
		// SetEyesLookAtPosition, so each new animation starts with the normal eyes.
		if (m_LeftEye != null)
		{
			m_LeftEye.SetActive(true);
		}
		if (m_RightEye != null)
		{
			m_RightEye.SetActive(true);
		}
		if (m_FollowingEyes != null)
		{
			m_FollowingEyes.gameObject.SetActive(false);
		}
		if (m_DogAnimationBiting != null && dogAnimation != m_DogAnimationBiting)
		{
			m_DogAnimationBiting.Stop(true);
		}
		if (m_DogAnimationBark != null && dogAnimation != m_DogAnimationBark)
		{
			m_DogAnimationBark.Stop(true);
		}
		if (m_DogAnimationJoyReaction != null && dogAnimation != m_DogAnimationJoyReaction)
		{
			m_DogAnimationJoyReaction.Stop(true);
		}
		if (m_DogAnimationLicking != null && dogAnimation != m_DogAnimationLicking)
		{
			m_DogAnimationLicking.Stop(true);
		}
		if (m_DogAnimationRunAway != null && dogAnimation != m_DogAnimationRunAway)
		{
			m_DogAnimationRunAway.Stop(true);
		}
		if (m_DogAnimationRunBack != null && dogAnimation != m_DogAnimationRunBack)
		{
			m_DogAnimationRunBack.Stop(true);
		}
		if (m_DogAnimationDance != null && dogAnimation != m_DogAnimationDance)
		{
			m_DogAnimationDance.Stop(true);
		}
		if (m_DogAnimationShortReaction != null && dogAnimation != m_DogAnimationShortReaction)
		{
			m_DogAnimationShortReaction.Stop(true);
		}
		if (m_DogAnimationSmile != null && dogAnimation != m_DogAnimationSmile)
		{
			m_DogAnimationSmile.Stop(true);
		}
		if (m_DogAnimationIdle1 != null && dogAnimation != m_DogAnimationIdle1)
		{
			m_DogAnimationIdle1.Stop(true);
		}
		if (m_DogAnimationIdle2 != null && dogAnimation != m_DogAnimationIdle2)
		{
			m_DogAnimationIdle2.Stop(true);
		}
		if (m_DogAnimationIdle3 != null && dogAnimation != m_DogAnimationIdle3)
		{
			m_DogAnimationIdle3.Stop(true);
		}
		if (m_DogAnimationIdle4 != null && dogAnimation != m_DogAnimationIdle4)
		{
			m_DogAnimationIdle4.Stop(true);
		}
		if (m_DogAnimationIdle5 != null && dogAnimation != m_DogAnimationIdle5)
		{
			m_DogAnimationIdle5.Stop(true);
		}
	}
	/// <summary>
	/// Loads lazily: an already set field returns at once, so each prefab is instantiated at most
	/// once per controller. If the prefab is missing, the field stays null. If the instance has no
	/// DogAnimation component, the instance is destroyed and the field is left null. In both
	/// failure cases the next Play call tries the load again.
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
			GameObject instance = Instantiate(prefab);
			// Parenting under this transform keeps the animation instance moving with the dog.
			instance.transform.parent = transform;
			dogAnimation = instance.GetComponent<DogAnimation>();
			if (dogAnimation == null)
			{
				UnityEngine.Object.Destroy(instance);
			}
			else
			{
				// Registering here is what lets OnNotify receive sound-effect events, and it is
				// undone in OnDestroy.
				dogAnimation.RegisterObserver(this);
			}
		}
	}
	public Animation anim;
	private const string RUN_AWAY_ANIMATION_PATH = "Animations/Dogs/DogRunAway";
	private const string RUN_BACK_ANIMATION_PATH = "Animations/Dogs/DogRunBack";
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
	/// <summary>
	/// Holds the callback for the current one-shot animation only. Each Play call overwrites it,
	/// and ClearStateExcept clears it.
	/// </summary>
	private DogSpriteController.DogAnimationCompletedDelegate m_DogAnimationCompletedDelegate;
	/// <summary>
	/// The count of animating objects still to report completion. One-shot Play methods set it to
	/// 1, and ClearStateExcept sets it to 0.
	/// </summary>
	private int m_NbAnimatingObject;
	/// <summary>
	/// Can only be written through the FollowingEyes property; all uses inside this class check it
	/// for null first.
	/// </summary>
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
	public DogEyes FollowingEyes
	{
		set
		{
			m_FollowingEyes = value;
		}
	}
}
