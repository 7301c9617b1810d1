#region Imports

using System.Collections.Generic;

#endregion


/// <summary>
///
/// Basic Activity that handles common tasks for most activities including:
/// Handling of pausing and resuming the wish meter depending on which activity
/// the wish type is for.
/// 
/// Handles dog pet behavior and wish feedback.
/// 
/// </summary>
public abstract class ActivityView : View
{
    #region Constants

    /// <summary>
    /// 
    /// The duration of the animation when moving the dog to an updated position.
    /// 
    /// </summary>
    private const float DOG_MOVE_TO_ANIMATION_TIME = 0.5f;

    /// <summary>
    /// 
    /// The amount of time for a single instance of VO prompt.
    /// 
    /// </summary>
    private const float VO_PROMPT_DELAY = 15f;

    /// <summary>
    /// Location key handed to MoreAppsManager together with the in-game button prefab path.
    /// </summary>
    private const string MORE_APPS_LOCATION = "InGame";

    #endregion

    //
    // Members
    //

    #region Members

    /// <summary>
    /// 
    /// Reference to the dog after they've been spawned in this activity.
    /// 
    /// </summary>
    protected Dog m_CurrentDog;

    /// <summary>
    /// 
    /// Data that is used while this activity is playing, including the dog.
    /// 
    /// </summary>
    protected DogData m_DogData;

    /// <summary>
    /// 
    /// The prefab resource name that is used to create the scroll data.
    /// 
    /// </summary>
    public string m_ScrollDataPrefabPath = string.Empty;

    /// <summary>
    /// 
    /// This anchor is used to guide where the dog should be visually.
    /// 
    /// </summary>
    public UnityEngine.Transform m_DogAnchor;

    /// <summary>
    /// 
    /// This bool allows forcing the VO prompt to play immediately after all queued VO are finished.
    /// 
    /// </summary>
    protected bool m_ForceVOPrompt;

    /// <summary>
    /// 
    /// The amount of time before prompting for more VO (in seconds). Anything less
    /// than 0 will mean no prompting.
    /// 
    /// </summary>
    protected float m_VOPromptTime = VO_PROMPT_DELAY;

    #endregion


    //
    // Private Members
    //

    #region Private Members

    /// <summary>
    /// 
    /// Should the tray be closed upon startup.
    /// 
    /// </summary>
    private bool m_InitialTrayClosed;

    /// <summary>
    /// 
    /// Reference to the dogs animation.
    /// 
    /// </summary>
    private InterpolationAnimation m_DogMoveToAnimation;

    /// <summary>
    /// 
    /// Reference to the dogs wish bubble animation.
    /// 
    /// </summary>
    protected InterpolationAnimation m_DogWishBubbleMoveToAnimation;

    /// <summary>
    /// 
    /// Bool that is used to determine if this activity was opened fresh or if it already
    /// existed.
    /// 
    /// </summary>
    private bool m_DogFirstActivityInitialization;

    #endregion


    //
    // Unity Inherited Methods
    //

    #region Unity Inherited Methods

    /// <summary>
    /// 
    /// Counts down to the next VO prompt and plays it when due.
    /// 
    /// </summary>
    protected virtual void Update()
    {
        // Do not update anything if we are paused
        if(PauseManager.Instance.IsPaused)
        {
            // While paused, both the countdown and a forced prompt wait, so no prompt fires during
            // a pause.
            return;
        }

        // If we are force VO prompting then do check the mutex object and prevent other VOs from playing while
        // trying to prompt.
        if (m_ForceVOPrompt)
        {
            // Make sure that the queued vo window has finished playing all of its queued VO.
            if (PersistantObjetManager.Instance.VOWindow.IsNothingQueuedOrPlaying)
            {
                // A forced prompt waits until the VO window is idle. The flag is cleared only
                // after it plays, and the countdown does not tick meanwhile.
                PlayVOPrompt();
                m_ForceVOPrompt = false;
            }
        }
        else if (m_VOPromptTime > 0f)
        {
            // The countdown runs only while the time is above zero. The base PlayVOPrompt resets
            // it to 15 s, so prompts repeat. An override that skips the base leaves it at zero or
            // below, which stops prompting.
            m_VOPromptTime -= UnityEngine.Time.deltaTime;
            if (m_VOPromptTime <= 0f)
            {
                PlayVOPrompt();
            }
        }
    }

    /// <summary>
    /// 
    /// Performs cleanup.
    /// 
    /// </summary>
    protected override void OnDestroy()
    {
        // Stops the tap SFX started by PlayTappedTrayItemSFX. The IsInstanceNull guard keeps
        // teardown from touching the manager when no instance exists.
        if(!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopSFX(PuppyPalaceSFXs.GetSFXName("Menus/PP_SFX_ButtonTap"));
        }

        // Core Destroy if not completing automatically
        base.OnDestroy();

        // The dog is held by PersistantObjetManager and outlives this view, so it must stop
        // notifying this view.
        if(m_CurrentDog != null)
        {
            m_CurrentDog.UnregisterObserver(this);
            m_CurrentDog = null;
        }

        // The completion delegate is cleared before stopping, so stopping cannot call back into a
        // destroyed view. The same applies to the wish bubble animation below.
        if(m_DogMoveToAnimation != null)
        {
            m_DogMoveToAnimation.m_InterpolationCompleteDelegate = null;
            m_DogMoveToAnimation.StopAnimation(true);
            m_DogMoveToAnimation = null;
        }

        if(m_DogWishBubbleMoveToAnimation != null)
        {
            m_DogWishBubbleMoveToAnimation.m_InterpolationCompleteDelegate = null;
            m_DogWishBubbleMoveToAnimation.StopAnimation(true);
            m_DogWishBubbleMoveToAnimation = null;
        }

        m_DogAnchor = null;
        m_DogData = null;
    }

    #endregion


    //
    // Virtual Methods
    //

    #region Virtual Methods

    /// <summary>
    /// 
    /// Callback for when a tray ui sticker has been tapped (not a timed action).
    /// 
    /// </summary>
    public virtual void OnGameTrayUIStickerTapped(ItemContainer itemContainer) { }

    /// <summary>
    /// 
    /// Callback for when a tray ui sticker has been dropped.
    /// 
    /// </summary>
    public virtual void OnGameTrayUIStickerDropped(ItemContainer itemContainer) { }
    #endregion


    //
    // ISubjectObserver Implementation
    //

    #region ISubjectObserver Implementation

    public override void OnNotify(ISubject subject, object args)
    {
        // Core Implementation
        base.OnNotify(subject, args);

        // Check for dog callbacks
        if(subject is Dog && args is PuppyPalaceEnums.eDogSection)
        {
            // Did a wish just happen?
            if((PuppyPalaceEnums.eDogSection)args == PuppyPalaceEnums.eDogSection.NEW_WISH)
            {
                // Handle the dogs wish type activities
                SetupDogWishPenalty();
                // Forcing display shows the bubble for every new wish, even one belonging to
                // another activity.
                SetupWishBubble(false, true);

                // Setup the pulsing tray item
                if(m_DogData.HappinessData != null &&
                   m_DogData.HappinessData.WishActivity != null)
                {
                    // The wish value's string is the tray item key, the same key SetTrayTopItem
                    // uses.
                    PersistantObjetManager.Instance.PulseTrayItem(m_DogData.HappinessData.WishValue.ToString());
                }
                else
                {
                    // Make sure all are stopped
                    PersistantObjetManager.Instance.StopPulsingTrayItems();
                }
            }
            else if((PuppyPalaceEnums.eDogSection)args == PuppyPalaceEnums.eDogSection.WISH_GRANTED)
            {
                // Make sure all are stopped
                PersistantObjetManager.Instance.StopPulsingTrayItems();
            }
        }
    }

    #endregion


    //
    // View Overloads
    //

    #region View Overloads

    /// <summary>
    /// 
    /// Callback for when the view has been loaded from the UINavigationManager.
    /// 
    /// NOTE: Override in child classes as needed!
    ///       Don't forget to call this base version to keep things running smoothly.
    /// 
    /// </summary>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        // Core Implementation
        base.OnViewLoaded(parameters);

        // Show the VO window and listen for played VO
        PersistantObjetManager.Instance.VOWindow.ForceHide = false;
        // Subscribed here and removed in StartClosingSequence. A load without a matching close
        // makes OnPlayVO fire once per extra subscription.
        PersistantObjetManager.Instance.VOWindow.m_PlayVODelegate += OnPlayVO;

        // Load up the specified dog if it exists
        bool didDogLoadByParameters = false;
        if (parameters.ContainsKey("DOG_TYPE"))
        {
            // The value must be a boxed eDog, otherwise this cast throws.
            PuppyPalaceEnums.eDog dogType = (PuppyPalaceEnums.eDog)parameters["DOG_TYPE"];

            // Create the dog if one is not present or not of the right type
            if (PersistantObjetManager.Instance.CurrentDog == null || 
                PersistantObjetManager.Instance.CurrentDog.DogType != dogType)
            {
                // Create the dog
                PersistantObjetManager.Instance.LoadDog(dogType);
                // A newly loaded dog is placed instantly rather than animated. Its wish bubble is
                // also forced visible on the first SetupActivityData.
                didDogLoadByParameters = true;
                m_DogFirstActivityInitialization = true;
            }
        }

        // Check the initial tray state
        m_InitialTrayClosed = false;
        // TRAY_CLOSED must be a bool. When it is absent the tray starts open.
        if(parameters.ContainsKey("TRAY_CLOSED"))
        {
            m_InitialTrayClosed = (bool)parameters["TRAY_CLOSED"];
        }

        // Setup the dog
        if(PersistantObjetManager.Instance.CurrentDog != null)
        {
            if(m_CurrentDog != null)
            {
                // Drop the previous dog's subscription before replacing it, so a dog never
                // notifies this view twice.
                m_CurrentDog.UnregisterObserver(this);
            }

            // Setup the dog
            m_CurrentDog = PersistantObjetManager.Instance.CurrentDog;
            m_DogData = DogManager.Instance.GetDogData(m_CurrentDog.DogType);
            // Animation is used only when an existing dog is reused.
            UpdateDogTransform(m_DogAnchor, !didDogLoadByParameters);
            m_CurrentDog.RegisterObserver(this);
        }

        // Prevent the wish being drained during this overlay
        if(m_DogData != null)
        {
            PersistantObjetManager.Instance.HappinessManager.PauseDogDrainPenalty(m_DogData.DogType, true);
        }

        // Set dog shadow state
        UpdateDogShadowState();

        // Display the more apps button above the tray.
        if(this is GroomingActivityView || this is DressUpActivityView)
        {
            // Only grooming and dress-up views show the in-game more apps button.
            TelraTia.MoreApps.MoreAppsManager.Instance.ShowMoreAppsButton(MORE_APPS_LOCATION, "Prefabs/MoreApps/InGame_MoreAppsButton");
        }
    }

    /// <summary>
    /// 
    /// Override for start closing sequence.
    /// 
    /// </summary>
    protected override void StartClosingSequence()
    {
        // A weird hack to make sure the wish bubble looks stable when the view is closing.
        if (m_CurrentDog != null && m_CurrentDog.m_WishBubbleAnchor != null)
        {
            // UpdateDogWishBubbleTransform parents the bubble anchor to this view. It is handed
            // back to the dog before closing so it does not move with the view.
            m_CurrentDog.m_WishBubbleAnchor.parent = m_CurrentDog.transform;
        }

        // Revert the force VO prompt to false in case this fails to stop the prompting between background changes and activites.
        m_ForceVOPrompt = false;

        // Unsub and immediately stop the current vo. Without immediately stopping the VO, the VO could have a jarring
        // transition to the next background vo (like the bath activity i.e. Rubber duck).
        PersistantObjetManager.Instance.VOWindow.m_PlayVODelegate -= OnPlayVO;
        PersistantObjetManager.Instance.VOWindow.StopVO(true);

        // The VO delegate is removed and the VO stopped before the base sequence, so OnPlayVO
        // cannot fire while closing.
        base.StartClosingSequence();
    }

    /// <summary>
    /// 
    /// Override when the view is closed.
    /// 
    /// </summary>
    protected override void OnViewClosed()
    {
        // Core Implementation
        base.OnViewClosed();

        // Ensure the dog is focused on its wish again.
        if(m_DogData != null)
        {
            PersistantObjetManager.Instance.HappinessManager.PauseDogDrainPenalty(m_DogData.DogType, false);
            // Both penalties are resumed whichever was paused, undoing OnViewLoaded and
            // SetupDogWishPenalty.
            PersistantObjetManager.Instance.HappinessManager.PauseDogWishPenalty(m_DogData.DogType, false);
        }
    }

    /// <summary>
    /// 
    /// Callback for when the view has been opened
    /// 
    /// </summary>
    protected override void OnViewOpened()
    {
        // Core Implementation
        base.OnViewOpened();

        // Setup the tray wish pulsing
        if(m_DogData != null && m_DogData.HappinessData != null)
        {
            // Without a current wish the tray is left at its position and nothing pulses.
            if(m_DogData.HappinessData.WishActivity != null)
            {
                // Move to the right position in the tray
                PersistantObjetManager.Instance.SetTrayTopItem(m_DogData.HappinessData.WishValue.ToString());

                // Setup the pulsing tray objects
                PersistantObjetManager.Instance.PulseTrayItem(m_DogData.HappinessData.WishValue.ToString());
            }
        }

        // Disable the touch blocker
        PersistantObjetManager.Instance.EnableTouchBlocker(false, -400f);
    }

    /// <summary>
    /// 
    /// Handles an action from the navigation menu.
    /// 
    /// </summary>
    /// <param name="action">Action that is to be handled.</param>
    /// <param name="parameters">The parameters that are to be used in conjuction with the action.</param>
    public override void HandleAction(string action, Dictionary<string, object> parameters)
    {
        // Core Implementation
        base.HandleAction(action, parameters);

        // Deal with possible tray parameter
        if(parameters.ContainsKey("TRAY_CLOSED"))
        {
            // With TRAY_CLOSED the tray goes to that exact state, and opening also scrolls to and
            // pulses the wish item. Without it the tray is toggled.
            m_InitialTrayClosed = (bool)parameters["TRAY_CLOSED"];
            if(m_InitialTrayClosed)
            {
                PersistantObjetManager.Instance.CloseTray();
            }
            else
            {
                PersistantObjetManager.Instance.OpenTray();

                // Move to the right position in the tray, if the dog wishes for something
                if(m_DogData.HappinessData.WishActivity != null)
                {
                    PersistantObjetManager.Instance.SetTrayTopItem(m_DogData.HappinessData.WishValue.ToString());
                    PersistantObjetManager.Instance.PulseTrayItem(m_DogData.HappinessData.WishValue.ToString());
                }
            }
        }
        else
        {
            // Toggle the tray
            PersistantObjetManager.Instance.ToggleTray();
        }
    }

    /// <summary>
    /// 
    /// Resume VO window & allow touches.
    /// 
    /// </summary>
    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        // Restores the VO window hidden by OnFocusLost.
        PersistantObjetManager.Instance.VOWindow.ForceHide = false;

        PersistantObjetManager.Instance.EnableTouchBlocker(false, -400f);
    }

    /// <summary>
    /// 
    /// Hide the VO window when losing focus.
    /// 
    /// </summary>
    protected override void OnFocusLost()
    {
        base.OnFocusLost();
        // Hidden while another view holds focus, and shown again on OnFocusGain.
        PersistantObjetManager.Instance.VOWindow.ForceHide = true;
    }

    #endregion

    //
    // Methods
    //

    #region Methods

    /// <summary>
    /// 
    /// This method is used for when the dog should be petted, as in, when the dog is being
    /// dragged.
    /// 
    /// NOTE: Should only be used by the child class, so doing so is hidden.
    /// 
    /// </summary>
    protected virtual bool PlayDogJoyfulBehaviour()
    {
        bool didDogPlayJoyfulBehaviour = false;
        // With no dog, nothing plays and this returns false. The result tells the caller whether
        // the dog reacted.
        bool dogHappinessIncreased     = m_CurrentDog != null ? m_CurrentDog.DogHappinessData.DidLastActionIncreaseHappiness() : false;

        // Play joyful behaviour if the last action increased happiness
        if (dogHappinessIncreased)
        {
            m_CurrentDog.PlayJoyfulBehaviour();
            didDogPlayJoyfulBehaviour = true;
        }

        return didDogPlayJoyfulBehaviour;
    }

    /// <summary>
    /// 
    /// Setups up the activity data (depending on what it is).
    /// 
    /// </summary>
    /// <typeparam name="T">Type of ActivityData that should be created if one isn't already.</typeparam>
    /// <returns>Returns the created data.</returns>
    protected virtual T SetupActivityData<T>() where T : ActivityData, new()
    {
        // Load or create the activity data for this dog
        ActivityData activityData = m_DogData != null ? m_DogData.ActivityData : null;
        // Existing data is reused when it is a T or derives from it. Any other type is replaced by
        // a fresh T, which discards the earlier activity's data.
        if(m_DogData != null)
        {
            // Check for non existance or wrong type
            if(activityData == null || 
               activityData as T == null)
            {
                // Create the data
                activityData = new T();
                // Must be stored before SetupDogWishPenalty and SetupWishBubble, since
                // IsActivityWish compares against this data's ActivityType.
                m_DogData.ActivityData = activityData;
            }
        }

        // Any post processing
        PostSetupActivityData(activityData);

        // Setup the navigation ui passing in the specified activity
        PersistantObjetManager.Instance.LoadGameNavigationUI(this, m_ScrollDataPrefabPath, m_InitialTrayClosed);

        // Handle the dogs wish type activities
        SetupDogWishPenalty();

        // Setup the wish bubble
        SetupWishBubble(false, m_DogFirstActivityInitialization);
        // The forced bubble applies once per fresh dog load. Later setups show it only when this
        // activity is the wish.
        m_DogFirstActivityInitialization = false;

        // Return the activity data
        return activityData as T;
    }

    /// <summary>
    /// 
    /// Used to do post processing after the activity data has been setup.
    /// 
    /// </summary>
    protected virtual void PostSetupActivityData(ActivityData activityData)
    { }

    /// <summary>
    /// 
    /// Checks the activity type to determine if it should pause/resume the wish penalty
    /// 
    /// </summary>
    protected virtual void SetupDogWishPenalty()
    {
        if (m_DogData != null)
        {
            // The wish penalty pauses while the dog is doing the activity it wished for, and runs
            // otherwise.
            PersistantObjetManager.Instance.HappinessManager.PauseDogWishPenalty(m_DogData.DogType, IsActivityWish());
        }
    }

    /// <summary>
    /// 
    /// Setup the wish bubble animation.
    /// 
    /// </summary>
    protected virtual void SetupWishBubble(bool withDelay, bool forceDisplay)
    {
        // Without a dog there is no bubble to show or hide.
        if (m_CurrentDog == null)
            return;
        if (IsActivityWish() || forceDisplay)
            m_CurrentDog.DisplayWishBubble(true, withDelay);
        else
            m_CurrentDog.HideWishBubble();
    }

    /// <summary>
    /// 
    /// Moves the dog to the transform constraint provided.
    /// 
    /// </summary>
    /// <param name="newAnchor">The transform the dog should be placed at.</param>
    protected virtual void UpdateDogTransform(UnityEngine.Transform newAnchor, bool shouldAnimationDogToPosition)
    {
        // With either missing, the wish bubble is not moved either.
        if (newAnchor == null || m_CurrentDog == null)
        {
            return;
        }

        // Check for an existing animation
        if (m_DogMoveToAnimation != null)
        {
            // Cancels a running move so two animations do not fight. The delegate is cleared so
            // the old completion never fires.
            m_DogMoveToAnimation.m_InterpolationCompleteDelegate = null;
            m_DogMoveToAnimation.StopAnimation(true);
        }

        // Animate to new position
        if(shouldAnimationDogToPosition)
        {
            // Position and scale come from the anchor in world space, and rotation is kept. The
            // move takes 0.5 s with quad easing.
            m_DogMoveToAnimation = InterpolationAnimation.InterpolateObject(m_CurrentDog.gameObject, newAnchor.position, m_CurrentDog.transform.eulerAngles, newAnchor.localScale, DOG_MOVE_TO_ANIMATION_TIME, 
                                                                InterpolationAnimation.EaseInOutType.Quad, OnDogTransformUpdated);
            m_DogMoveToAnimation._IsLocal = false;
            m_DogMoveToAnimation.StartAnimation();
        }
        else
        {
            m_CurrentDog.transform.position   = newAnchor.position;
            m_CurrentDog.transform.localScale = newAnchor.localScale;
            // The instant path calls the completion itself, so overrides see the same callback on
            // both paths.
            OnDogTransformUpdated(m_CurrentDog.gameObject);
        }

        // Update the dog wish anchor
        UpdateDogWishBubbleTransform(newAnchor, shouldAnimationDogToPosition);
    }

    /// <summary>
    /// 
    /// Override to handle dog transform completements.
    /// 
    /// </summary>
    /// <param name="animatedObj">The dog object that has just completet it's transform animation.</param>
    protected virtual void OnDogTransformUpdated(UnityEngine.GameObject animatedObj)
    { }

    /// <summary>
    /// 
    /// Updates the wish bubble anchor based off the updated dog position and scale.
    /// 
    /// </summary>
    /// <param name="newDogAnchor">The transform assigned to the dogs anchor.</param>
    protected virtual void UpdateDogWishBubbleTransform(UnityEngine.Transform newDogAnchor, bool shouldAnimationDogToPosition)
    {
        if (newDogAnchor == null || m_CurrentDog == null || m_CurrentDog.m_WishBubbleAnchor == null)
        {
            return;
        }

        // Get the offset location for the bubble based on the new dog transform
        UnityEngine.Vector3 wishBubbleOffset = newDogAnchor.position + UnityEngine.Vector3.Scale(UnityEngine.Vector3.one,
                                                                                                 m_CurrentDog.WishBubbleAnchorInitialLocalPosition) *
                                               UnityEngine.Mathf.Lerp(newDogAnchor.localScale.x, 1f, 0.5f);

        // Held by this view during the move so the dog's own move does not carry it.
        // OnDogWishBubbleTransformUpdated returns it to the dog.
        m_CurrentDog.m_WishBubbleAnchor.parent = transform;

        // Check for an existing animation
        if (m_DogWishBubbleMoveToAnimation != null)
        {
            m_DogWishBubbleMoveToAnimation.m_InterpolationCompleteDelegate = null;
            m_DogWishBubbleMoveToAnimation.StopAnimation(true);
        }

        // Animate to new position
        if (shouldAnimationDogToPosition)
        {
            m_DogWishBubbleMoveToAnimation = InterpolationAnimation.InterpolateObject(m_CurrentDog.m_WishBubbleAnchor.gameObject, wishBubbleOffset, m_CurrentDog.m_WishBubbleAnchor.localEulerAngles, UnityEngine.Vector3.one, 
                                                                                        DOG_MOVE_TO_ANIMATION_TIME, InterpolationAnimation.EaseInOutType.Quad, OnDogWishBubbleTransformUpdated);
            m_DogWishBubbleMoveToAnimation._IsLocal = false;
            m_DogWishBubbleMoveToAnimation.StartAnimation();
        }
        else
        {
            m_CurrentDog.m_WishBubbleAnchor.localScale = UnityEngine.Vector3.one;
            m_CurrentDog.m_WishBubbleAnchor.position   = wishBubbleOffset;
            OnDogWishBubbleTransformUpdated(m_CurrentDog.m_WishBubbleAnchor.gameObject);
        }
    }

    /// <summary>
    /// 
    /// Override to handle dog wish bubble transform completements.
    /// 
    /// </summary>
    /// <param name="animatedObj">The dog wish bubble object that has just completet it's transform animation.</param>
    protected virtual void OnDogWishBubbleTransformUpdated(UnityEngine.GameObject animatedObj)
    {
        // Once reattached, the bubble follows the dog again.
        if (m_CurrentDog != null && m_CurrentDog.m_WishBubbleAnchor != null)
        {
            // Attach the anchor to the dog
            m_CurrentDog.m_WishBubbleAnchor.parent = m_CurrentDog.transform;
        }
    }

    /// <summary>
    /// 
    /// Returns true if this activity is a wish.
    /// 
    /// </summary>
    /// <returns>True if this activity is the current wish.</returns>
    protected bool IsActivityWish()
    {
        // True only when every part exists and the dog's wished activity equals the type of the
        // activity data currently stored on the dog.
        return m_DogData != null && m_DogData.ActivityData != null && m_DogData.HappinessData != null &&
               m_DogData.HappinessData.WishActivity != null && m_DogData.HappinessData.WishActivity.Value == m_DogData.ActivityData.ActivityType;
    }

    /// <summary>
    /// 
    /// Returns true if the activity is a wish and the wish data is of the same type and has the same value as the activity wish value.
    /// 
    /// </summary>
    /// <param name="wishValue">The wish value to query again the current dog wish value.</param>
    /// <returns>Returns true if the activity is a wish and the wish data is the same as the specified wish value parameter.</returns>
    protected bool IsActivityWish(object wishValue)
    {
        // Also true when the wish value is the activity enum itself and equals WishActivity, so an
        // activity-level wish matches any wishValue. wishValue must not be null.
        return IsActivityWish() && m_DogData.HappinessData != null && 
              (wishValue.Equals(m_DogData.HappinessData.WishValue) || 
              (m_DogData.HappinessData.WishValue is PuppyPalaceEnums.eActivity && (PuppyPalaceEnums.eActivity)m_DogData.HappinessData.WishValue == m_DogData.HappinessData.WishActivity.Value));
    }

    /// <summary>
    /// 
    /// Callback for a VO prompt.
    /// 
    /// </summary>
    protected virtual void PlayVOPrompt()
    {
        // Overrides choose the prompt VO. The base only restarts the 15 s countdown.
        m_VOPromptTime = VO_PROMPT_DELAY;
    }

    /// <summary>
    /// 
    /// Plays all of the requested vo paths.
    /// 
    /// </summary>
    /// <param name="queuedVOPaths">Vo paths to play.</param>
    /// <param name="isForced">Should the VO force other vo with the same queue (i.e shower vo if the bath bg is shown).</param>
    /// <param name="queuedVOEndedDelegate">Should the VO play a delegate when the vo has ended.</param>
    protected void PlayQueuedVOs(List<string> queuedVOPaths, bool isForced = false, VOWindow.OnQueuedVOEnded queuedVOEndedDelegate = null)
    {
        // Every path is queued, but only the first is forced, so it interrupts once and the rest
        // follow it. An empty list plays nothing.
        for (int voIndex = 0; voIndex < queuedVOPaths.Count; voIndex++)
        {
            // Notice that only the first VO should be forced and vo should be queued
            PlayVO(queuedVOPaths[voIndex], true, voIndex == 0 && isForced, queuedVOEndedDelegate);
        }
    }

    /// <summary>
    /// 
    /// Plays a randomly selected vo path.
    /// 
    /// </summary>
    /// <param name="randomVOPaths">Vo paths to play.</param>
    /// <param name="isQueued">Should queued VO be used.</param>
    /// <param name="isForced">Should the VO force other vo with the same queue.</param>
    /// <param name="queuedVOEndedDelegate">Should the VO play a delegate when the vo has ended.</param>
    protected void PlayVO(string[] randomVOPaths, bool isQueued = true, bool isForced = false, VOWindow.OnQueuedVOEnded queuedVOEndedDelegate = null)
    {
        if(randomVOPaths.Length > 0)
        {
            // Random.Range with ints excludes the maximum, so the index stays in 0..Length-1. An
            // empty array plays nothing.
            PlayVO(randomVOPaths[UnityEngine.Random.Range(0, randomVOPaths.Length)], isQueued, isForced, queuedVOEndedDelegate);
        }
    }

    /// <summary>
    /// 
    /// Plays the specified vo path.
    /// 
    /// </summary>
    /// <param name="voPath">Vo path to play</param>
    /// <param name="isQueued">Should queued VO be used.</param>
    /// <param name="isForced">Should the VO force other vo with the same queue.</param>
    /// <param name="queuedVOEndedDelegate">Should the VO play a delegate when the vo has ended.</param>
    protected void PlayVO(string voPath, bool isQueued = true, bool isForced = false, VOWindow.OnQueuedVOEnded queuedVOEndedDelegate = null)
    {
        // Only add the audio file if the path isn't empty
        if (!string.IsNullOrEmpty(voPath))
        {
            // Set the voPromptTime so that we don't suffer double playback.
            m_VOPromptTime = VO_PROMPT_DELAY;
            // The prompt countdown restarts only when a path actually plays.
            PersistantObjetManager.Instance.VOWindow.PlayVO(voPath, isQueued, isForced, true, queuedVOEndedDelegate);
        }
    }

    /// <summary>
    /// 
    /// Override to handle when VO Audio is played through the window.
    /// 
    /// </summary>
    protected virtual void OnPlayVO(string voPath)
    { }

    /// <summary>
    /// 
    /// Updates the dogs shadow state to make sure it's in the right state for this activity.
    /// 
    /// </summary>
    protected virtual void UpdateDogShadowState()
    {
        if (PersistantObjetManager.Instance.CurrentDog != null)
        {
            // Base shows the shadow. Activities that need it hidden override this.
            PersistantObjetManager.Instance.CurrentDog.ShowShadow();
        }
    }

    /// <summary>
    /// 
    /// Plays SFX that is used when an item is tapped in the tray.
    /// 
    /// </summary>
    protected void PlayTappedTrayItemSFX()
    {
        // OnDestroy stops this same SFX name.
        AudioManager.Instance.PlaySFX("Menus/PP_SFX_ButtonTap");
    }

    #endregion
}
