/*
 * Drives one on-screen dog. BuildDog attaches a sprite controller, moves the scene's helper
 * objects and part colliders under its sprite parts, and subscribes to the dog's data and to the
 * sprite controller. After that, DogData notifications change clothing, activity, happiness and
 * wishes, while button fires and sprite animation events trigger barks, licking and the wish
 * bubble. Only one DogBehaviour is held at a time: each Play method replaces it unless one of the
 * same type is running, Update ticks it while the game is not paused, and OnBehaviourEnded falls
 * back to an idle animation picked from the happiness value. BuildDog must run before any
 * behaviour is played, because behaviours are built with the sprite controller it stores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Dog : SubjectObserver
{
	private const string WISH_BUBBLE_PREFAB = "Prefabs/GameScene/Common/WishBubbleContainer";
	private const string SMALL_CRUMBS_PATH = "Prefabs/GameScene/FoodActivity/SmallCrumbs";
	/// <summary>
	/// Handed to every BitingDogBehaviour together with the crumbs color.
	/// </summary>
	private const float BITTING_CRUMBS_DELAY = 0.4f;
	

	public DogGroomingActivityController m_GroomingActivity;
	public GameObject m_ClothingAnchorContainer;
	public GameObject m_ToysActivity;
	public Transform m_ThrownedObjectAnchor;
	public DogEyes m_FollowingEyes;
	public Collider m_DogCollider;
	public Transform m_WishBubbleAnchor;	
	public Transform m_BittingCrumbsAnchor;	
	public Transform m_ShadowTransform;
	public Transform m_ShadowAnchor;
	public GameObject m_DogPartCollidersGameObject;
	/// <summary>
	/// World-space shift applied by AddDogOffset. Each call adds it again, so two calls move the
	/// dog twice as far.
	/// </summary>
	public Vector3 m_DogOffset = Vector3.zero;
	/// <summary>
	/// When false, TWO_BARKS animation events play no sound at all.
	/// </summary>
	public bool m_UseSuperHappyDoubleBark = true;
	/// <summary>
	/// Numbering starts at 1 so that casting to int gives the digit appended to bark clip names,
	/// e.g. BARK3 becomes "...Single3".
	/// </summary>
	public enum eBarkType
	{
		BARK1 = 1,
		BARK2,
		BARK3,
		BARK4,	
	}

	private PuppyPalaceEnums.eDog m_DogType;
	private DogSpriteController m_DogSpriteController;
	private DogData m_DogData;
	private DogBehaviour m_DogBehaviour;
	private GameObject m_CatchedObject;
	private DressUpClothingAnchor m_ClothingHeadAnchor;
	private DressUpClothingAnchor m_ClothingEyesAnchor;
	/// <summary>
	/// Filled in Awake from the child anchors. The first anchor found for each clothing wins, and
	/// NONE is never a key.
	/// </summary>
	private Dictionary<PuppyPalaceEnums.eClothing, DressUpClothingAnchor> m_ClothingAnchors = new Dictionary<PuppyPalaceEnums.eClothing, DressUpClothingAnchor>();
	private WishBubble m_WishBubble;
	private Crumbs m_Crumbs;
	/// <summary>
	/// Set only by PlayRunAndCatchBehaviour and cleared in OnBehaviourEnded, so the shadow tracks
	/// the body only for that behaviour.
	/// </summary>
	private bool m_ShouldUpdateShadowPosition;	
	/// <summary>
	/// Stays true until BuildDog sets it. Small dogs hide the shadow, skip activity handling and
	/// part colliders, and pass the flag on to clothing setup.
	/// </summary>
	private bool m_IsBig = true;
	/// <summary>
	/// Measured once in BuildDog and added to the body x in UpdateShadowPosition. For example, a
	/// root at x=2 and a body at x=1.5 give 0.5, so a body later at x=4 puts the shadow at x=4.5.
	/// </summary>
	private float m_BodyToSpriteControllerXOffset;
	/// <summary>
	/// Gates bark sounds. StopBehaviour and OnBehaviourEnded reset it to true, so a silent Bark
	/// only silences that one BarkDogBehaviour.
	/// </summary>
	private bool m_PlayBarkSFX = true;
	private eBarkType m_BarkIndex = eBarkType.BARK1;
	/// <summary>
	/// Filled only for big dogs, by BuildDogpartCollidersList.
	/// </summary>
	private Dictionary<PuppyPalaceEnums.eDogParts, DogPartCollider> m_DogPartColliders = new Dictionary<PuppyPalaceEnums.eDogParts, DogPartCollider>();
	public PuppyPalaceEnums.eDog DogType
	{
		get
		{
			return m_DogType;
		}
	}
	
	public DogGroomingActivityController GroomingActivity
	{
		get
		{
			return m_GroomingActivity;
		}
	}

	public Collider DogCollider
	{
		get
		{
			return m_DogCollider;
		}
	}

	public DressUpClothingAnchor ClothingHeadAnchor
	{
		get
		{
			return m_ClothingHeadAnchor;
		}
	}

	public DressUpClothingAnchor ClothingEyesAnchor
	{
		get
		{
			return m_ClothingEyesAnchor;
		}
	}

	public HappinessData DogHappinessData
	{
		get
		{
			// Null until BuildDog has stored data.
			return (m_DogData != null) ? m_DogData.HappinessData : null;
		}
	}
	
	public Vector3 WishBubbleAnchorInitialLocalPosition
	{
		get
		{
			// Captures the anchor's local position on first read. When Awake has run first, this
			// is the value from before any AddDogOffset shift.
			if (m_WishBubbleAnchorInitialLocalPosition == null)
			{
				m_WishBubbleAnchorInitialLocalPosition = m_WishBubbleAnchor.localPosition;
			}
			return m_WishBubbleAnchorInitialLocalPosition.Value;
		}
	}
	/// <summary>
	/// Nullable so that "not captured yet" can be told apart from a real zero position.
	/// </summary>
	private Vector3? m_WishBubbleAnchorInitialLocalPosition;

	public DogBehaviour DogBehaviour
	{
		get
		{
			return m_DogBehaviour;
		}
	}

	void Awake()
	{
		// m_WishBubbleAnchor must be assigned on the prefab, because it is read here without a
		// null check.
		if (m_WishBubbleAnchorInitialLocalPosition == null)
		{
			m_WishBubbleAnchorInitialLocalPosition = m_WishBubbleAnchor.localPosition;
		}
		
		// Uses the default GetComponentsInChildren, so anchors on inactive children are not
		// collected.
		foreach (DressUpClothingAnchor dressUpClothingAnchorItem in GetComponentsInChildren<DressUpClothingAnchor>())
		{
			if (dressUpClothingAnchorItem.m_Clothing != PuppyPalaceEnums.eClothing.NONE &&
			    !m_ClothingAnchors.ContainsKey(dressUpClothingAnchorItem.m_Clothing))
			{
				m_ClothingAnchors.Add(dressUpClothingAnchorItem.m_Clothing, dressUpClothingAnchorItem);
			}
		}
	}

	void Update()
	{
		// A paused frame skips both the behaviour tick and the shadow following.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		if (m_DogBehaviour != null)
		{
			m_DogBehaviour.Update();
		}
		
		UpdateShadowPosition();
	}

	protected override void OnDestroy()
	{
		// Stops the clip that PlayLickingLipsSFX may have started. The IsInstanceNull check keeps
		// teardown from calling into an audio manager that does not exist.
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopSFX(PuppyPalaceSFXs.GetSFXName("Food/PP_SFX_Food_Finished"));			
		}		
		
		base.OnDestroy();

		if (m_DogData != null)
		{
			// Unregistering here stops later data changes from reaching a destroyed dog.
			m_DogData.UnregisterObserver(this);
			m_DogData = null;
		}
		
		if (m_CatchedObject != null)
		{
			GameObject.Destroy(m_CatchedObject);
			m_CatchedObject = null;
		}

		// Clothing is cleared against m_DogSpriteController before that reference is dropped
		// further down, so these blocks must stay above the sprite controller block.
		if (m_ClothingHeadAnchor != null)
		{
			m_ClothingHeadAnchor.ClearClothing(m_DogSpriteController);
			m_ClothingHeadAnchor = null;
		}
		
		if (m_ClothingEyesAnchor != null)
		{
			m_ClothingEyesAnchor.ClearClothing(m_DogSpriteController);
			m_ClothingEyesAnchor = null;
		}

		if (m_WishBubble != null)
		{
			// The bubble belongs to this dog. It is unsubscribed and then destroyed along with it.
			m_WishBubble.UnregisterObserver(this);
			GameObject.Destroy(m_WishBubble.gameObject);
			m_WishBubble = null;
		}
		
		if (m_DogSpriteController != null)
		{
			m_DogSpriteController.UnregisterObserver(this);
			m_DogSpriteController = null;
		}
		
		if (m_Crumbs != null)
		{
			GameObject.Destroy(m_Crumbs.gameObject);
			m_Crumbs = null;
		}

		if (m_DogPartColliders != null)
		{
			m_DogPartColliders.Clear();
			m_DogPartColliders = null;
		}

		m_ClothingAnchors.Clear();
		m_ClothingAnchors = null;
		
		m_DogBehaviour = null;		
		m_GroomingActivity = null;
		m_ClothingAnchorContainer = null;
		m_FollowingEyes = null;
		m_DogCollider = null;
		m_WishBubbleAnchor = null;
		m_BittingCrumbsAnchor = null;
		m_ShadowTransform = null;
		m_DogPartCollidersGameObject = null;
	}

	/// <summary>
	/// Re-parents the shadow under m_ShadowAnchor at zero local position. This undoes any x offset
	/// it followed during run-and-catch, which HideShadow does not reset.
	/// </summary>
	public void ShowShadow()
	{
		if (m_ShadowTransform != null)
		{
			m_ShadowTransform.gameObject.SetActive(true);			

			if (m_ShadowAnchor != null)
			{
				m_ShadowTransform.parent = m_ShadowAnchor.transform;
				m_ShadowTransform.localPosition = Vector3.zero;
			}
		}
	}
	
	public void HideShadow()
	{
		if (m_ShadowTransform != null)
		{
			m_ShadowTransform.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// dogData and dogSpriteController must both be non-null, since each is used directly further
	/// down. The type is stored before ResetBarkIndex, which reads it, and m_IsBig is stored before
	/// clothing and activity setup, which read it.
	/// </summary>
	public void BuildDog(DogData dogData, DogSpriteController dogSpriteController, bool isBig, bool hasWishBubble)
	{
		m_DogType = dogData.DogType;
		m_DogData = dogData;
		m_DogSpriteController = dogSpriteController;

		ResetBarkIndex();
		
		if (m_DogSpriteController != null)
		{
			m_DogSpriteController.RegisterObserver(this);
		}
		
		m_IsBig = isBig;
		
		if (!m_IsBig)
		{
			HideShadow();
		}
		
		m_DogData.RegisterObserver(this);
		
		// The controller is snapped under the dog with an identity local transform, so the
		// repositioning below works in a known frame.
		m_DogSpriteController.transform.parent = transform;
		m_DogSpriteController.transform.localPosition = Vector3.zero;
		m_DogSpriteController.transform.localEulerAngles = Vector3.zero;
		m_DogSpriteController.transform.localScale = Vector3.one;
		
		// Anchors are moved under the head and body before clothing is set up, so the clothing is
		// set up on anchors that already follow the sprite parts.
		RepositionAnchorsToSpriteController();
		
		SetClothingHead(dogData.ClothingHead);
		SetClothingEyes(dogData.ClothingEyes);
		// Runs after the clothing calls so that its DisplayClothing acts on the anchors just
		// chosen.
		SetActivity(dogData.ActivityData);
		
		PlayIdleAnimation();
		if (hasWishBubble)
		{
			LoadWishBubble(dogData.HappinessData);			
		}
		
		if (m_DogSpriteController.m_Body != null)
		{
			// Measured after the controller is re-parented and reset, so the offset reflects the
			// controller's own layout.
			m_BodyToSpriteControllerXOffset = m_DogSpriteController.transform.position.x - m_DogSpriteController.m_Body.transform.position.x;
		}
		
		if (isBig)
		{
			// Collectors run before repositioning, because RepositionMeshCollidersUnderAnchors
			// reads the dictionary filled here.
			BuildDogpartCollidersList();
			RepositionMeshCollidersUnderAnchors();
		}
	}
	
	/// <summary>
	/// Every Play method follows this pattern: if a behaviour of the same type is already running
	/// it is left alone rather than restarted; otherwise PlayDogBehaviour stops the current one and
	/// starts a fresh instance.
	/// </summary>
	public void PlayJoyfulBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is JoyfulDogBehaviour)
		{
			return;
		}
		
		PlayDogBehaviour(new JoyfulDogBehaviour(this, m_DogSpriteController));
	}

	public void PlayShortReactionBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is ShortReactionDogBehaviour)
		{
			return;
		}
		
		PlayDogBehaviour(new ShortReactionDogBehaviour(this, m_DogSpriteController));
	}
	
	public void PlaySurprisedBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is SurprisedDogBehaviour)
		{
			return;
		}
		
		PlayDogBehaviour(new SurprisedDogBehaviour(this, m_DogSpriteController));
	}	

	/// <summary>
	/// The crumbs color and BITTING_CRUMBS_DELAY go to the biting behaviour.
	/// </summary>
	public void PlayBitingBehaviour(Color crumbsColor)
	{
		if (m_DogBehaviour != null && m_DogBehaviour is BitingDogBehaviour)
		{
			return;
		}		
		
		PlayDogBehaviour(new BitingDogBehaviour(this, m_DogSpriteController, crumbsColor, BITTING_CRUMBS_DELAY));
	}

	public void PlayLickingLipsBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is LickingLipsDogBehaviour)
		{
			return;
		}

		PlayDogBehaviour(new LickingLipsDogBehaviour(this, m_DogSpriteController));
	}
	
	public void PlaySmileBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is SmileDogBehaviour)
		{
			return;
		}

		PlayDogBehaviour(new SmileDogBehaviour(this, m_DogSpriteController));
	}

	public void PlayDanceBehaviour()
	{
		if (m_DogBehaviour != null && m_DogBehaviour is DanceDogBehaviour)
		{
			return;
		}
		
		PlayDogBehaviour(new DanceDogBehaviour(this, m_DogSpriteController));
	}

	public void PlayRunAndCatchBehaviour(GameObject catchedObject)
	{
		if (m_DogBehaviour != null && m_DogBehaviour is RunAndCatchDogBehaviour)
		{
			return;
		}

		// Set before the behaviour starts, so the shadow follows the body from the next Update on.
		m_ShouldUpdateShadowPosition = true;

		PlayDogBehaviour(new RunAndCatchDogBehaviour(this, m_DogSpriteController, catchedObject));
	}

	public void PlayFollowingEyesBehaviour(Transform lookAtAnchor)
	{
		if (m_DogBehaviour != null && m_DogBehaviour is FollowingEyesDogBehaviour)
		{
			return;
		}
		
		PlayDogBehaviour(new FollowingEyesDogBehaviour(this, m_DogSpriteController, lookAtAnchor));
	}

	/// <summary>
	/// With playBarkSFX false the bark animation still plays, but the BARK and TWO_BARKS events
	/// handled in OnNotify make no sound.
	/// </summary>
	public void Bark(bool playBarkSFX)
	{
		if (m_DogBehaviour != null && m_DogBehaviour is BarkDogBehaviour)
		{
			return;
		}

		// The running behaviour is stopped first, since stopping sets the flag back to true.
		StopBehaviour();
		m_PlayBarkSFX = playBarkSFX;		
		PlayDogBehaviour(new BarkDogBehaviour(this, m_DogSpriteController));
	}

	/// <summary>
	/// Resets m_PlayBarkSFX only when a behaviour was actually running. It neither clears the
	/// shadow flag nor plays idle.
	/// </summary>
	public void StopBehaviour()
	{	
		if (m_DogBehaviour != null)
		{
			m_DogBehaviour.StopBehaviour();
			m_DogBehaviour = null;
			m_PlayBarkSFX = true;
		}
	}
	
	public void SetDogCatchedObject(GameObject catchedObject)
	{
		// The previous object is destroyed rather than released, so this dog owns whatever it
		// holds. Passing null just discards the current object.
		if (m_CatchedObject != null)
		{
			GameObject.Destroy(m_CatchedObject);
			m_CatchedObject = null;
		}
		
		if (catchedObject != null)
		{
			m_CatchedObject = catchedObject;
			// Activated and snapped to the anchor with zero local position and rotation. Its scale
			// is left as it was.
			m_CatchedObject.gameObject.SetActive(true);
			m_CatchedObject.transform.parent = m_ThrownedObjectAnchor;
			m_CatchedObject.transform.localPosition = Vector3.zero;
			m_CatchedObject.transform.localEulerAngles = Vector3.zero;
		}
	}

	public void PlayCrumbsExplosion(Color crumbsColor)
	{
		// The crumbs are instantiated once on first use and reused afterwards. They fall back to
		// the sprite's mouth as parent when no crumbs anchor is set. If the prefab does not load,
		// the call does nothing.
		if (m_Crumbs == null)
		{
			GameObject crumbsGameObject = Resources.Load(SMALL_CRUMBS_PATH) as GameObject;
			if (crumbsGameObject != null)
			{
				GameObject crumbsItem = (GameObject)Instantiate(crumbsGameObject);
				m_Crumbs = crumbsItem.GetComponent<Crumbs>();
				m_Crumbs.transform.parent = (m_BittingCrumbsAnchor == null) ? m_DogSpriteController.m_Mouth.transform : m_BittingCrumbsAnchor.transform;
				m_Crumbs.transform.localPosition = Vector3.zero;
				m_Crumbs.transform.localEulerAngles = Vector3.zero;
				m_Crumbs.transform.localScale = Vector3.one;
			}
		}
		
		if (m_Crumbs != null)
		{
			m_Crumbs.Explode(crumbsColor);
		}
	}
	
	public void DisplayWishBubble(bool withDelay)
	{
		// Both overloads forward to the bubble and do nothing for dogs built without one.
		if (m_WishBubble != null)
		{
			m_WishBubble.DisplayWishBubble(withDelay);
		}
	}

	public void DisplayWishBubble(bool alwaysVisible, bool withDelay)
	{
		if (m_WishBubble != null)
		{
			m_WishBubble.DisplayWishBubble(alwaysVisible, withDelay);
		}
	}
	
	public void HideWishBubble()
	{
		if (m_WishBubble != null)
		{
			m_WishBubble.HideWishBubble();
		}
	}

	/// <summary>
	/// Moves each offset target that exists. If the wish bubble anchor's initial position had not
	/// been captured yet, the value captured here already includes the offset.
	/// </summary>
	public void AddDogOffset()
	{
		if (m_DogSpriteController != null)
		{
			m_DogSpriteController.transform.position += m_DogOffset;
		}
		
		if (m_DogCollider != null)
		{
			m_DogCollider.transform.position += m_DogOffset;
		}
		
		if (m_ShadowTransform != null)
		{
			m_ShadowTransform.position += m_DogOffset;
		}
		
		if (m_WishBubbleAnchor != null)
		{
			m_WishBubbleAnchor.position += m_DogOffset;
			
			if (m_WishBubbleAnchorInitialLocalPosition == null)
			{
				m_WishBubbleAnchorInitialLocalPosition = m_WishBubbleAnchor.localPosition;
			}
		}
	}
		
	/// <summary>
	/// Only anchors currently wearing the given clothing react, and both the head and eyes anchors
	/// can match.
	/// </summary>
	public void UpdateDogParts(PuppyPalaceEnums.eClothing clothing, bool forceDisplay = false)
	{
		if (m_ClothingHeadAnchor != null && m_ClothingHeadAnchor.m_Clothing == clothing)
		{
			m_ClothingHeadAnchor.UpdateDogParts(m_DogSpriteController, forceDisplay);
		}
		
		if (m_ClothingEyesAnchor != null && m_ClothingEyesAnchor.m_Clothing == clothing)
		{
			m_ClothingEyesAnchor.UpdateDogParts(m_DogSpriteController, forceDisplay);
		}
	}

	/// <summary>
	/// Projects the world point to the screen and casts a ray from the main camera, so the hit is
	/// judged by what the camera sees at that point. It returns the first collider hit in
	/// dictionary order, not the nearest one. It returns null for small dogs or when nothing is
	/// hit.
	/// </summary>
	public DogPartCollider GetHitDogPartCollider(Vector3 worldPosition)
	{
		DogPartCollider hittedDogPartCollider = null;

		if (m_DogPartColliders != null && m_DogPartColliders.Count > 0)
		{
			Vector3 screenPosition = CameraManager.Instance.MainCamera.WorldToScreenPoint(worldPosition);
			Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay(screenPosition);

			foreach (DogPartCollider dogPartColliderItem in m_DogPartColliders.Values)
			{
				RaycastHit raycastHit;

				if (dogPartColliderItem.GetComponent<Collider>() != null &&
				    dogPartColliderItem.GetComponent<Collider>().Raycast(ray, out raycastHit, Mathf.Infinity))
				{
					hittedDogPartCollider = dogPartColliderItem;
					break;
				}
			}
		}

		return hittedDogPartCollider;
	}
	
	public void OnBehaviourEnded(DogBehaviour dogBehaviour)
	{
		// Acts only if the ended behaviour is still the current one, so a late callback from a
		// replaced behaviour does not reset state or cut off the new one.
		if (m_DogBehaviour == dogBehaviour)
		{
			m_DogBehaviour = null;
			m_PlayBarkSFX = true;
			m_ShouldUpdateShadowPosition = false;
			PlayIdleAnimation();
			// Observers receive the ended behaviour itself as the argument.
			NotifyObservers(dogBehaviour);
		}
	}
	
	/// <summary>
	/// Routes by subject type: DogData sections update clothing, activity, happiness and wishes;
	/// WishBubble events are passed on to this dog's observers; button fires and sprite SFX events
	/// are handled below.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		if (subject is DogData && args is PuppyPalaceEnums.eDogSection)
		{		
			DogData dogData = subject as DogData;
			
			switch ((PuppyPalaceEnums.eDogSection)args)
			{
			case PuppyPalaceEnums.eDogSection.CLOTHING_HEAD:
				SetClothingHead(dogData.ClothingHead);
				break;
				
			case PuppyPalaceEnums.eDogSection.CLOTHING_EYES:
				SetClothingEyes(dogData.ClothingEyes);
				break;
				
			case PuppyPalaceEnums.eDogSection.ACTIVITY:
				SetActivity(dogData.ActivityData);
				break;
				
			case PuppyPalaceEnums.eDogSection.HAPPINESS:
				SetHappiness(dogData.HappinessData);
				break;
				
			case PuppyPalaceEnums.eDogSection.NEW_WISH:
			case PuppyPalaceEnums.eDogSection.WISH_FAILED:
				// A failed wish goes through SetWish like a new one, so observers also get
				// NEW_WISH for it.
				SetWish(dogData.HappinessData);
				break;
				
			case PuppyPalaceEnums.eDogSection.WISH_GRANTED:
				GrantWish(dogData.HappinessData);
				break;
			}
		}
		else if (subject is WishBubble)
		{
			NotifyObservers(subject as WishBubble);			
		}
		else if (subject is UIButton && args is ButtonComponent.ButtonState &&
		         (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire)
		{
			if (!PersistantObjetManager.Instance.IsHappinessMeterPaused())
			{
				// Passing false shows the bubble at once, without delay, unless the happiness
				// meter is paused.
				DisplayWishBubble(false);
			}
					
			if (m_DogBehaviour == null)
			{
				// The int overload of Random.Range excludes its maximum, so this yields 0 or 1,
				// making each branch a 50% chance. The branch is taken only when no behaviour is
				// running.
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					Bark(true);
				}
				else
				{
					PlayLickingLipsBehaviour();				
				}
			}
		}
		else if (subject is DogSpriteController && args is DogAnimation.eSFXType)
		{
			DogAnimation.eSFXType sfxType = (DogAnimation.eSFXType)args;
			
			if (sfxType == DogAnimation.eSFXType.BARK)
			{
				// The clip name is built from gender and m_BarkIndex. For example, a male dog with
				// BARK2 plays "Ingame/PP_SFX_Male_Bark_Single2".
				if (m_PlayBarkSFX && m_DogData != null)
				{
					if (m_DogData.Gender == PuppyPalaceEnums.eDogGender.MALE)
					{
						AudioManager.Instance.PlaySFX("Ingame/PP_SFX_Male_Bark_Single" 
						                              + (int)m_BarkIndex, false, 0.0f, 1.0f);

					}
					else
					{
						AudioManager.Instance.PlaySFX("Ingame/PP_SFX_Female_Bark_Single" 
						                              + (int)m_BarkIndex, false, 0.0f, 1.0f);
					}
				}
			}
			else if (sfxType == DogAnimation.eSFXType.TWO_BARKS)
			{
				// Double barks also need m_UseSuperHappyDoubleBark. A male SCOUTY plays its single
				// clip instead of the double one.
				if (m_PlayBarkSFX && m_DogData != null && m_UseSuperHappyDoubleBark)
				{
					if (m_DogData.Gender == PuppyPalaceEnums.eDogGender.MALE)
					{
						if (m_DogData.DogType == PuppyPalaceEnums.eDog.SCOUTY)
						{
							AudioManager.Instance.PlaySFX("Ingame/PP_SFX_Male_Bark_Single" 
							                              + (int)m_BarkIndex, false, 0.0f, 1.0f);
						}
						else
						{
							AudioManager.Instance.PlaySFX("Ingame/PP_SFX_Male_Bark_Double" 
							                              + (int)m_BarkIndex, false, 0.0f, 1.0f);							
						}
					}
					else
					{
						AudioManager.Instance.PlaySFX("Ingame/PP_SFX_Female_Bark_Double" 
						                              + (int)m_BarkIndex, false, 0.0f, 1.0f);
					}
				}
			}
			else if (sfxType == DogAnimation.eSFXType.LICKING_LIPS)
			{
				PlayLickingLipsSFX();
			}
		}
	}
	
	/// <summary>
	/// Keeps the first collider found for each part. It does nothing when no collider container is
	/// assigned.
	/// </summary>
	private void BuildDogpartCollidersList()
	{
		if (m_DogPartCollidersGameObject != null)
		{
			DogPartCollider[] dogPartColliders = m_DogPartCollidersGameObject.GetComponentsInChildren<DogPartCollider>();
			
			for (int i = 0; i < dogPartColliders.Length; i++)
			{
				if (!m_DogPartColliders.ContainsKey(dogPartColliders[i].m_DogPart))
				{
					m_DogPartColliders.Add(dogPartColliders[i].m_DogPart, dogPartColliders[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// The old anchor is cleared before the new one is set up. A clothing value with no matching
	/// anchor, such as NONE, leaves the head anchor null.
	/// </summary>
	private void SetClothingHead(PuppyPalaceEnums.eClothing clothingHead)
	{
		if (m_ClothingHeadAnchor != null)
		{
			m_ClothingHeadAnchor.ClearClothing(m_DogSpriteController);
			m_ClothingHeadAnchor = null;
		}
		
		m_ClothingHeadAnchor = SetupClothing(clothingHead);
	}
	
	private void SetClothingEyes(PuppyPalaceEnums.eClothing clothingEyes)
	{
		if (m_ClothingEyesAnchor != null)
		{
			m_ClothingEyesAnchor.ClearClothing(m_DogSpriteController);
			m_ClothingEyesAnchor = null;
		}
		
		m_ClothingEyesAnchor = SetupClothing(clothingEyes);
	}

	/// <summary>
	/// Returns null when no anchor exists for the clothing. Even then, the idle animation is
	/// refreshed when no behaviour is running.
	/// </summary>
	private DressUpClothingAnchor SetupClothing(PuppyPalaceEnums.eClothing clothing)
	{
		DressUpClothingAnchor dressUpClothingAnchor = null;
		
		if (m_ClothingAnchors.ContainsKey(clothing))
		{
			dressUpClothingAnchor = m_ClothingAnchors[clothing];
			dressUpClothingAnchor.SetupClothing(m_DogSpriteController, m_IsBig);
		}		

		if (m_DogBehaviour == null)
		{
			PlayIdleAnimation();
		}

		return dressUpClothingAnchor;
	}

	private void SetActivity(ActivityData activityData)
	{
		// Clothing is shown by default, so small dogs and null activity data always keep it
		// visible.
		DisplayClothing(true);
		
		if (activityData != null && m_IsBig)
		{
			PuppyPalaceEnums.eActivity currentActivity = activityData.ActivityType;
			
			switch (currentActivity)
			{
			// ACTIVITY_NONE hides the clothing, and any other activity resets grooming instead.
			case PuppyPalaceEnums.eActivity.ACTIVITY_NONE:
				DisplayClothing(false);
				break;

			default:
				if (m_GroomingActivity != null)
				{
					m_GroomingActivity.Reset();
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// happinessData must be non-null. A full meter clears the bubble's wish by passing nulls, and
	/// the idle refresh picks up the new happiness level.
	/// </summary>
	private void SetHappiness(HappinessData happinessData)
	{
		if (happinessData.IsHappinessMeterFull && m_WishBubble != null)
		{
			m_WishBubble.SetWish(m_DogType, null, null);		
		}
		
		if (m_DogBehaviour == null)
		{
			PlayIdleAnimation();
		}
	}

	/// <summary>
	/// Passes nulls when there is no happiness data. NEW_WISH is sent to observers even for a dog
	/// without a bubble.
	/// </summary>
	private void SetWish(HappinessData happinessData)
	{
		if (m_WishBubble != null)
		{
			m_WishBubble.SetWish(m_DogType, (happinessData != null) ? happinessData.WishActivity : null, (happinessData != null) ? happinessData.WishValue : null);
		}
		
		NotifyObservers(PuppyPalaceEnums.eDogSection.NEW_WISH);
	}

	private void GrantWish(HappinessData happinessData)
	{
		if (m_WishBubble != null)
		{
			m_WishBubble.GrantWish();
		}
		
		// Observers are told even when the dog has no wish bubble.
		NotifyObservers(PuppyPalaceEnums.eDogSection.WISH_GRANTED);
	}
	
	/// <summary>
	/// The old behaviour is stopped before the field is overwritten, so it gets its StopBehaviour
	/// call. The new one is assigned before PlayBehaviour, so anything it triggers already sees it
	/// as current.
	/// </summary>
	private void PlayDogBehaviour(DogBehaviour dogBehaviour)
	{
		StopBehaviour();

		m_DogBehaviour = dogBehaviour;
		
		if (m_DogBehaviour != null)
		{
			m_DogBehaviour.PlayBehaviour();
		}
	}

	/// <summary>
	/// Thresholds come from configuration, with defaults of 1.0, 0.75, 0.5 and 0.25, checked from
	/// the top. For example, 0.6 is below 1.0 and 0.75 but at least 0.5, so it plays Idle3. Without
	/// happiness data the dog plays Idle1, and without a controller nothing plays.
	/// </summary>
	private void PlayIdleAnimation()
	{
		if (m_DogSpriteController != null)
		{
			if (m_DogData != null && m_DogData.HappinessData != null)
			{
				float happinessValue = m_DogData.HappinessData.HappinessValue;
				
				if (happinessValue >= ConfigurationManager.Instance.GetFloatValue("VisualState_SuperHappy_Meter", 1.0f))
				{
					m_DogSpriteController.PlayIdle5Animation();
				}
				else if (happinessValue >= ConfigurationManager.Instance.GetFloatValue("VisualState_Happy_Meter", 0.75f))
				{
					m_DogSpriteController.PlayIdle4Animation();
				}
				else if (happinessValue >= ConfigurationManager.Instance.GetFloatValue("VisualState_Energic_Meter", 0.5f))
				{
					m_DogSpriteController.PlayIdle3Animation();
				}		
				else if (happinessValue >= ConfigurationManager.Instance.GetFloatValue("VisualState_Neutral_Meter", 0.25f))
				{
					m_DogSpriteController.PlayIdle2Animation();
				}			
				else
				{
					m_DogSpriteController.PlayIdle1Animation();
				}	
			}		
			else
			{
				m_DogSpriteController.PlayIdle1Animation();
			}
		}
	}

	private void DisplayClothing(bool display)
	{
		if (m_ClothingHeadAnchor != null)
		{
			m_ClothingHeadAnchor.DisplayClothing(m_DogSpriteController, display);
		}

		if (m_ClothingEyesAnchor != null)
		{
			m_ClothingEyesAnchor.DisplayClothing(m_DogSpriteController, display);
		}
	}
	
	/// <summary>
	/// Each call creates a new bubble, and BuildDog calls this once. An instance without a
	/// WishBubble component is destroyed again.
	/// </summary>
	private void LoadWishBubble(HappinessData happinessData)
	{
		GameObject wishBubbleGameObject = Resources.Load(WISH_BUBBLE_PREFAB) as GameObject;
		
		if (wishBubbleGameObject != null)
		{
			GameObject wishBubbleItem = (GameObject)Instantiate(wishBubbleGameObject);
			m_WishBubble = wishBubbleItem.GetComponent<WishBubble>();
			
			if (m_WishBubble == null)
			{
				GameObject.Destroy(wishBubbleItem);
				return;
			}
			
			m_WishBubble.transform.parent = (m_WishBubbleAnchor == null) ? transform : m_WishBubbleAnchor;
			m_WishBubble.transform.localPosition = Vector3.zero;
			m_WishBubble.transform.localEulerAngles = Vector3.zero;
			m_WishBubble.transform.localScale = Vector3.one;
			// Registered before SetWish, so the bubble's own notifications reach this dog. SetWish
			// also sends NEW_WISH to observers during the build.
			m_WishBubble.RegisterObserver(this);
			SetWish(happinessData);
		}
	}

	/// <summary>
	/// Moves helper objects that were placed in the scene under the animated sprite parts so they
	/// follow the animation. m_Body must be non-null wherever it is used as a fallback parent.
	/// </summary>
	private void RepositionAnchorsToSpriteController()
	{
		if (m_ClothingAnchorContainer != null)
		{
			if (m_DogSpriteController.m_Head != null)
			{
				// Setting Transform.parent keeps the world position, so under the head the
				// container stays where it was placed. Under the body it is snapped to the body's
				// origin instead.
				m_ClothingAnchorContainer.transform.parent = m_DogSpriteController.m_Head.transform;
			}
			else
			{
				m_ClothingAnchorContainer.transform.parent = m_DogSpriteController.m_Body.transform;
				m_ClothingAnchorContainer.transform.localPosition = Vector3.zero;
			}
		}
		
		if (m_GroomingActivity != null)
		{
			if (m_DogSpriteController.m_Head != null && 
			    m_GroomingActivity.m_DogGroomingActivityDirt != null &&
			    m_GroomingActivity.m_DogGroomingActivityDirt.m_DirtOnHead != null)
			{
				m_GroomingActivity.m_DogGroomingActivityDirt.m_DirtOnHead.transform.parent = m_DogSpriteController.m_Head.transform;
			}
			
			if (m_GroomingActivity.m_DogGroomingActivityDirt != null &&
			    m_GroomingActivity.m_DogGroomingActivityDirt.m_DirtOnBody != null)
			{
				m_GroomingActivity.m_DogGroomingActivityDirt.m_DirtOnBody.transform.parent = m_DogSpriteController.m_Body.transform;
			}
			
			m_GroomingActivity.transform.parent = m_DogSpriteController.m_Body.transform;
		}
		
		if (m_ToysActivity != null)
		{
			if (m_DogSpriteController.m_Mouth != null)
			{
				m_ToysActivity.transform.parent = m_DogSpriteController.m_Mouth.transform;
				// Keeps the local x and y but zeroes local z, so the toys share the mouth's depth.
				m_ToysActivity.transform.localPosition = new Vector3(m_ToysActivity.transform.localPosition.x,
				                                                     m_ToysActivity.transform.localPosition.y,
				                                                     0.0f);
			}
			else
			{
				m_ToysActivity.transform.parent = m_DogSpriteController.m_Body.transform;
				// Takes x and y from the dog collider in world space. The z written to world space
				// is the toys' local z.
				m_ToysActivity.transform.position = new Vector3(m_DogCollider.transform.position.x,
				                                                m_DogCollider.transform.position.y,
				                                                m_ToysActivity.transform.localPosition.z);
			}
		}
		
		if (m_FollowingEyes != null)
		{
			if (m_DogSpriteController.m_LeftEye != null && m_DogSpriteController.m_RightEye != null)
			{
				// A Lerp at 0.5 gives the midpoint, e.g. eyes at x=-1 and x=1 centre the following
				// eyes at x=0.
				m_FollowingEyes.transform.position = Vector3.Lerp(m_DogSpriteController.m_LeftEye.transform.position,
				                                                  m_DogSpriteController.m_RightEye.transform.position,
				                                                  0.5f);
			}
			
			if (m_DogSpriteController.m_Head != null)
			{			
				m_FollowingEyes.transform.parent = m_DogSpriteController.m_Head.transform;
			}
			
			if (m_DogSpriteController.m_LeftEye != null)
			{
				// Copies of the sprite's eyes are created under the following-eyes object at the
				// originals' world positions and handed to DogEyes.
				GameObject leftEye = (GameObject)Instantiate(m_DogSpriteController.m_LeftEye);
				leftEye.transform.parent = m_FollowingEyes.transform;
				leftEye.transform.position = m_DogSpriteController.m_LeftEye.transform.position;
				m_FollowingEyes.LeftEye = leftEye;
			}
			
			if (m_DogSpriteController.m_RightEye != null)
			{
				GameObject rightEye = (GameObject)Instantiate(m_DogSpriteController.m_RightEye);
				rightEye.transform.parent = m_FollowingEyes.transform;
				rightEye.transform.position = m_DogSpriteController.m_RightEye.transform.position;
				m_FollowingEyes.RightEye = rightEye;
			}
			
			m_DogSpriteController.FollowingEyes = m_FollowingEyes;
		}
		
		// The crumbs anchor follows the head, so the crumbs created in PlayCrumbsExplosion move
		// with it.
		if (m_BittingCrumbsAnchor != null &&
		    m_DogSpriteController != null && m_DogSpriteController.m_Head != null)
		{
			m_BittingCrumbsAnchor.transform.parent = m_DogSpriteController.m_Head.transform;
		}
	}
	/// <summary>
	/// Snaps each part collider to the origin of the matching sprite part. A part missing on either
	/// side is skipped.
	/// </summary>
	private void RepositionMeshCollidersUnderAnchors()
	{
		if (m_DogSpriteController == null || m_DogPartColliders == null || 
			(m_DogPartColliders != null && m_DogPartColliders.Count == 0))
		{
			return;
		}
		
		if (m_DogSpriteController.m_Head != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.HEAD))
		{
			DogPartCollider headMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.HEAD];
			if (headMeshCollider != null)
			{
				headMeshCollider.transform.parent = m_DogSpriteController.m_Head.transform;
				headMeshCollider.transform.localPosition = Vector3.zero;
			}
		}
		
		if (m_DogSpriteController.m_FrontHair != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.HAIR))
		{
			DogPartCollider hairMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.HAIR];
			if (hairMeshCollider != null)
			{
				hairMeshCollider.transform.parent = m_DogSpriteController.m_FrontHair.transform;
				hairMeshCollider.transform.localPosition = Vector3.zero;
			}
		}
		
		if (m_DogSpriteController.m_Body != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.BODY))
		{
			DogPartCollider bodyMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.BODY];
			if (bodyMeshCollider != null)
			{
				bodyMeshCollider.transform.parent = m_DogSpriteController.m_Body.transform;
				bodyMeshCollider.transform.localPosition = Vector3.zero;
			}
		}
		
		if (m_DogSpriteController.m_Tail != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.TAIL))
		{
			DogPartCollider tailMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.TAIL];
			if (tailMeshCollider != null)
			{
				tailMeshCollider.transform.parent = m_DogSpriteController.m_Tail.transform;
				tailMeshCollider.transform.localPosition = Vector3.zero;
			}
		}
		
		if (m_DogSpriteController.m_LeftEar != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.LEFT_EAR))
		{
			DogPartCollider leftEarMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.LEFT_EAR];
			if (leftEarMeshCollider != null)
			{
				leftEarMeshCollider.transform.parent = m_DogSpriteController.m_LeftEar.transform;
				leftEarMeshCollider.transform.localPosition = Vector3.zero;
			}			
		}
		
		if (m_DogSpriteController.m_RightEar != null && m_DogPartColliders.ContainsKey(PuppyPalaceEnums.eDogParts.RIGHT_EAR))
		{
			DogPartCollider rightEarMeshCollider = m_DogPartColliders[PuppyPalaceEnums.eDogParts.RIGHT_EAR];
			if (rightEarMeshCollider != null)
			{
				rightEarMeshCollider.transform.parent = m_DogSpriteController.m_RightEar.transform;
				rightEarMeshCollider.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Only x follows the body. The shadow keeps its own y and z.
	/// </summary>
	private void UpdateShadowPosition()
	{
		if (m_ShouldUpdateShadowPosition && m_ShadowTransform != null && 
			m_DogSpriteController != null && m_DogSpriteController.m_Body != null)
		{		
			Vector3 bodyPosition = m_DogSpriteController.m_Body.transform.position;
			Vector3 shadowPosition = m_ShadowTransform.position;
			
			if (bodyPosition.x != shadowPosition.x)
			{
				m_ShadowTransform.position = new Vector3(bodyPosition.x + m_BodyToSpriteControllerXOffset,
				                                         shadowPosition.y, shadowPosition.z);
			}
		}
	}
	private void PlayLickingLipsSFX()
	{
		// Same clip that OnDestroy stops.
		AudioManager.Instance.PlaySFX("Food/PP_SFX_Food_Finished", false, 0.0f, 1.0f);
	}

	/// <summary>
	/// Maps the dog type to the digit used in bark clip names. Types not listed fall back to BARK1.
	/// BuildDog calls this right after m_DogType is set.
	/// </summary>
	private void ResetBarkIndex()
	{
		switch (m_DogType)
		{
		case PuppyPalaceEnums.eDog.SCOUTY:
		case PuppyPalaceEnums.eDog.CHIFFON:
			m_BarkIndex = eBarkType.BARK2;
			break;

		case PuppyPalaceEnums.eDog.PITTERPATCH:
		case PuppyPalaceEnums.eDog.MARMALADE:
			m_BarkIndex = eBarkType.BARK4;
			break;

		case PuppyPalaceEnums.eDog.HENNA:
		case PuppyPalaceEnums.eDog.TOM_TOM:
			m_BarkIndex = eBarkType.BARK3;
			break;

		case PuppyPalaceEnums.eDog.PANDY:
		case PuppyPalaceEnums.eDog.TWINKLE:
		default:
			m_BarkIndex = eBarkType.BARK1;
			break;
		}
	}	
}
