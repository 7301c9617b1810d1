using UnityEngine;
using System.Collections.Generic;


// ------------------------------------------------------------------------
// View for the Toys activity, it contains all the logic to control user 
// interaction with the activity.
// ------------------------------------------------------------------------
public class ToysActivityView : ActivityView
{
    // ------------------------------------------------------------------------
    // Public members
    // ------------------------------------------------------------------------
    // The anchor where the toys will be adjusted to
    public Transform m_ToyAnchor;

    // The anchor the dog goes when the anchor for toys various behaviours requires an offset
    public Transform m_OffsetDogAnchor;


    // ------------------------------------------------------------------------
    // Private members
    // ------------------------------------------------------------------------
    // The current toy object (GameObject) added to the scene hierarchy
    private GameObject m_CurrentToyObject;

    // The current toy behaviour, to control how the toy will interact with the medias and the dog
    private ToyBehaviour m_CurrentToyBehaviour;

    // Flag to denote the user has already interacted with the toy
    private bool m_ActionCompleted;

    // Flag to denote a wish is being granted
    private bool m_IsGrantingWish;

    // Check if the Jack Played Vo
    private bool m_HasPlayedJackVO;



    protected override void OnDestroy()
    {
        if ( !AudioManager.IsInstanceNull )
        {
            // The dog's chase sound is started without keeping a handle, so it is stopped by name
            // here.
            AudioManager.Instance.StopSFX( PuppyPalaceSFXs.GetSFXName( "Toys/PP_SFX_Toys_Stick_Chase" ) );
        }

        // Unregisters from the current toy, destroys it, and stops the dog's behaviour.
        CleanPreviousToy();

        base.OnDestroy();

        m_CurrentToyBehaviour = null;
        m_OffsetDogAnchor = null;
    }


    // ------------------------------------------------------------------------
    // OvveriddenMethods
    // ------------------------------------------------------------------------
    // Updates the scene according the object which sent the notification
    public override void OnNotify( ISubject subject, System.Object args )
    {
        base.OnNotify( subject, args );

        // Special case for Jack in the box toy - Handle the cranking
        if ( subject is CrankingBehaviour )
        {
            // Check if it's Jack in the box to play it's audio.
            if ( m_CurrentToyBehaviour != null && m_CurrentToyBehaviour is JackInTheBoxBehaviour && !m_HasPlayedJackVO)
            {
                // The crank voice-over plays at most once per created toy. The flag is set only
                // when the time gate lets the line play, so a refused crank can try again.
                PlayToyRelatedVO( PuppyPalaceEnums.eToys.JACK_IN_THE_BOX );
            }
        }
        // Handle touches or Play Condition events from the current toy
        else if ( subject is ToyBehaviour )
        {
            // A ball that asks to be rebuilt is recreated instead of getting a dog reaction.
            // CanRecreateSimilarToy lets balls replace themselves.
            if ( m_CurrentToyBehaviour is ToyBallBehaviour )
            {
                ToyBallBehaviour ballToy = m_CurrentToyBehaviour as ToyBallBehaviour;
                if ( ballToy.ShouldRecreateBall )
                {
                    CreateToy( m_CurrentToyBehaviour.ToyId.ToString() );
                    return;
                }
            }

            PlayToySpecificDogBehaviour( ((ToyBehaviour)subject).ToyId, args );
        }

        // Handle when the dog has finished it's behaviours
        else if ( subject is Dog && args is DogBehaviour &&
            !( args is DanceDogBehaviour ) && !( args is FollowingEyesDogBehaviour ) )
        {
            // Dance and following-eyes endings never reach here. Both are started from this
            // handler, so reacting to them would chain responses.
            if ( m_CurrentToyBehaviour != null )
            {
                // If the dog was catching an object but didn't catch it, reset the object and start hovering after the dog's behaviour ends
                if ( args is RunAndCatchDogBehaviour && m_CurrentToyObject != null )
                {
                    // The dog missed the throwable toy. It is marked done, reset and left hovering
                    // so it can be thrown again.
                    if ( m_CurrentToyBehaviour is ThrowableToyBehaviour )
                    {
                        ( m_CurrentToyBehaviour as ThrowableToyBehaviour ).SetActivityCompleted();
                        ( m_CurrentToyBehaviour as ThrowableToyBehaviour ).Reset();
                        ( m_CurrentToyBehaviour as ThrowableToyBehaviour ).StartHover();
                    }
                }


                // Sends a response if needed
                if ( m_ActionCompleted )
                {
                    // m_ActionCompleted is set only by TryGrantingWish, so a response is sent once
                    // per fulfilled play condition.
                    m_ActionCompleted = false;
                    m_IsGrantingWish = false;

                    // Special case for radio
                    if ( m_CurrentToyBehaviour.ToyId == PuppyPalaceEnums.eToys.TOY_RADIO )
                    {
                        if ( m_CurrentDog != null )
                        {
                            m_CurrentDog.PlayDanceBehaviour();
                        }
                    }
                    else if ( m_CurrentToyBehaviour.ToyId == PuppyPalaceEnums.eToys.TOY_BALL ||
                            m_CurrentToyBehaviour.ToyId == PuppyPalaceEnums.eToys.TOY_BEACH_BALL )
                    {
                        // The ball falls back to the dog watching it when no joyful behaviour was
                        // played.
                        if ( !PlayDogJoyfulBehaviour() )
                        {
                            m_CurrentDog.PlayFollowingEyesBehaviour( m_CurrentToyBehaviour.transform );
                        }
                    }
                    // All the others
                    else
                    {
                        PlayDogJoyfulBehaviour();
                    }
                }
                else
                {
                    // null args mean no wish is checked, only the toy's usual reaction.
                    PlayToySpecificDogBehaviour( m_CurrentToyBehaviour.ToyId, null );
                }
            }
        }
    }


    // ------------------------------------------------------------------------
    // Creates the toy when its tray sticker is tapped
    // ------------------------------------------------------------------------
    public override void OnGameTrayUIStickerTapped( ItemContainer itemContainer )
    {
        base.OnGameTrayUIStickerTapped( itemContainer );
        PlayTappedTrayItemSFX();
        CreateToy( itemContainer );
    }

    
    // ------------------------------------------------------------------------
    // Creates the toy when its tray sticker is dropped
    // ------------------------------------------------------------------------
    public override void OnGameTrayUIStickerDropped( ItemContainer itemContainer )
    {
        base.OnGameTrayUIStickerDropped( itemContainer );
        CreateToy( itemContainer );
    }

    public override void OnViewLoaded( Dictionary<string, object> parameters )
    {
        base.OnViewLoaded( parameters );
        SetupActivityData<ToysActivityData>();

		// The activity always opens with the default music.
		GenericFunctions.CanPlayBackgroundMusic = true;
		GenericFunctions.PlayBackgroundMusic();
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        if ( GenericFunctions.CanPlayVO_TimeBased( PuppyPalaceEnums.eActivity.TOYS, "Toys/Toys_Intro", 180f ) )
        {
            PlayVO( "Toys/Toys_Intro" );
        }
    }

    // ------------------------------------------------------------------------
    // Create the toy object according to the tapped sticker name
    // ------------------------------------------------------------------------
    private void CreateToy( ItemContainer itemContainer )
    {
        CreateToy( itemContainer.m_ItemId );
    }


    // ------------------------------------------------------------------------
    // Creates the object and instructions (dog sound, background music) 
    // according to the toy ID string.
    // ------------------------------------------------------------------------
    private void CreateToy( string itemId )
    {
        // Enum.Parse throws if itemId is not an exact eToys name.
        PuppyPalaceEnums.eToys itemType = (PuppyPalaceEnums.eToys)System.Enum.Parse( typeof(PuppyPalaceEnums.eToys), itemId );

        // Check if the touched sticker is a locked item and should trigger an action (Which is muted in toys)
        if ( GenericFunctions.IsLockableItemTriggeringAction( itemId, false ) ||
             ( m_CurrentToyBehaviour != null && m_CurrentToyBehaviour.ToyId == itemType && !CanRecreateSimilarToy( m_CurrentToyBehaviour.ToyId ) ) )
        {
            return;
        }

        // A new toy allows the crank voice-over to play again.
        m_HasPlayedJackVO = false;

        // Play a toy related background music
        PlayBackgroundMusic( itemType );

        // Hide wish bubble if the toy doesn't have a wish
        if ( !IsActivityWish( itemType ) )
        {
            m_CurrentDog.HideWishBubble();
        }

        // Updates the Dog shadow
        UpdateDogShadowState();

        // The dog is moved before the old toy is destroyed. CleanPreviousToy then stops the dog's
        // current behaviour.
        UpdateDogPosition( itemType );

        CleanPreviousToy();

        // Instantiate new toy
        Transform itemTransform = PuppyPalaceAssetLoader.LoadToy( itemType );
        // Parented to the view, so the toy is destroyed with it.
        itemTransform.parent = transform;
        itemTransform.position = m_ToyAnchor.position;

        m_CurrentToyObject = itemTransform.gameObject;
        // The behaviour may sit on the root or on a child of the loaded toy.
        m_CurrentToyBehaviour = m_CurrentToyObject.GetComponentInChildren<ToyBehaviour>();

        // If this toy has a hover animation, starts it
        if ( m_CurrentToyBehaviour is ThrowableToyBehaviour )
        {
            ( m_CurrentToyBehaviour as ThrowableToyBehaviour ).StartHover();
        }

        // Plays the corresponding dog behaviour
        PlayToySpecificDogBehaviour( itemType, null );

        // Register the toy and set the observer to this object
        RegisterToy( itemType );

        // For the box, the voice-over waits until cranking starts.
        if ( itemType != PuppyPalaceEnums.eToys.JACK_IN_THE_BOX )
        {
            PlayToyRelatedVO( itemType );
        }
    }


    // ------------------------------------------------------------------------
    // Checks if a toy of the same type may be created again over the current one
    // ------------------------------------------------------------------------
    private bool CanRecreateSimilarToy( PuppyPalaceEnums.eToys toyId )
    {
        // Only balls can be rebuilt over a toy of the same type.
        return ( toyId == PuppyPalaceEnums.eToys.TOY_BALL || toyId == PuppyPalaceEnums.eToys.TOY_BEACH_BALL );
    }

    // ------------------------------------------------------------------------
    // Changes the music between toy background music when a special toy
    // is created, or resuming for default background music.
    // ------------------------------------------------------------------------
    private void PlayBackgroundMusic( PuppyPalaceEnums.eToys toyId )
    {
        // Jack in the box, guitar and radio turn default music off and rely on their own sound.
        if ( toyId != PuppyPalaceEnums.eToys.JACK_IN_THE_BOX && toyId != PuppyPalaceEnums.eToys.TOY_GUITAR && toyId != PuppyPalaceEnums.eToys.TOY_RADIO )
        {
            // Default music
            GenericFunctions.CanPlayBackgroundMusic = true;
            GenericFunctions.PlayBackgroundMusic();
        }
        else
        {
            // The respective toy will start playing specific music
            GenericFunctions.CanPlayBackgroundMusic = false;
        }
    }


    private void PlayToyRelatedVO( PuppyPalaceEnums.eToys toyId)
    {
        // The time gate is keyed by the toy name.
        if ( GenericFunctions.CanPlayVO_TimeBased( PuppyPalaceEnums.eActivity.TOYS, toyId.ToString(), 180f ) )
        {
            switch ( toyId )
            {
                case PuppyPalaceEnums.eToys.TOY_BALL:
                case PuppyPalaceEnums.eToys.TOY_BEACH_BALL:
                    PlayVO( "Toys/Toys_Ball" );
                    break;

                case PuppyPalaceEnums.eToys.JACK_IN_THE_BOX:
                    m_HasPlayedJackVO = true;
                    PlayVO( "Toys/Toys_JackBox" );
                    break;

                case PuppyPalaceEnums.eToys.TOY_RADIO:
                    PlayVO( "Toys/Toys_Radio" );
                    break;

                case PuppyPalaceEnums.eToys.SQUISHY_TOY:
                    PlayVO( "Toys/Toys_SquishyToy" );
                    break;

                case PuppyPalaceEnums.eToys.TOY_STICK:
                    PlayVO( "Toys/Toys_Stick" );
                    break;

                case PuppyPalaceEnums.eToys.FRISBEE_TOY:
                    PlayVO( "Toys/Toys_Frisbee" );
                    break;

                case PuppyPalaceEnums.eToys.BUTTERFLY_TOY:
                    PlayVO( "Toys/Toys_Butterfly" );
                    break;

                case PuppyPalaceEnums.eToys.HUNK_MOBILE:
                    PlayVO( "Toys/Toys_HuckMobile" );
                    break;
            }
        }
    }


    // ------------------------------------------------------------------------
    // Destroy the current toy object and stop current dog animation
    // ------------------------------------------------------------------------
    private void CleanPreviousToy()
    {
        if ( null != m_CurrentToyObject )
        {
            // Removes observer and unregister all toy's geometry from the scene
            UnregisterToy();

            // DestroyImmediate runs the toy's OnDestroy now (stopping its audio and touch) before
            // the replacement is created. Destroy would wait until the end of the frame.
            DestroyImmediate( m_CurrentToyObject );

            m_CurrentToyBehaviour = null;
            m_CurrentToyObject = null;
            m_IsGrantingWish = false;
            m_ActionCompleted = false;

            if ( null != m_CurrentDog )
            {
                m_CurrentDog.StopBehaviour();
            }

            // Frees assets that only the destroyed toy was using.
            Resources.UnloadUnusedAssets();
        }
    }


    // ------------------------------------------------------------------------
    // Register the toy in the scene and set this object as observer
    // ------------------------------------------------------------------------
    private void RegisterToy( PuppyPalaceEnums.eToys toyId )
    {
        if ( null != m_CurrentToyBehaviour)
        {
            // ToyId comes from the parsed tray item, not from the prefab. Notifications carry it
            // back through the subject.
            m_CurrentToyBehaviour.ToyId = toyId;
            m_CurrentToyBehaviour.RegisterToyObserver( this );
        }
    }


    // ------------------------------------------------------------------------
    // Remove current toy's behaviour observer
    // ------------------------------------------------------------------------
    private void UnregisterToy()
    {
        if ( null != m_CurrentToyBehaviour )
        {
            m_CurrentToyBehaviour.UnregisterToyObserver( this );
        }
    }


    // ------------------------------------------------------------------------
    // Triggers the corresponding dog behaviour according to the toy type
    // ------------------------------------------------------------------------
    private void PlayToySpecificDogBehaviour( PuppyPalaceEnums.eToys toyId, object args )
    {
        if ( null == m_CurrentDog )
        {
            return;
        }

        // Toys not listed get no reaction.
        switch ( toyId )
        {
            case PuppyPalaceEnums.eToys.TOY_BALL:
            case PuppyPalaceEnums.eToys.TOY_BEACH_BALL:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {    
                    m_CurrentDog.PlaySurprisedBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                else if ( m_CurrentToyBehaviour != null )
                {
                    m_CurrentDog.PlayFollowingEyesBehaviour( m_CurrentToyBehaviour.transform );
                }
                break;

            case PuppyPalaceEnums.eToys.JACK_IN_THE_BOX:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {    
                    m_CurrentDog.PlaySurprisedBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                break;			

            case PuppyPalaceEnums.eToys.TOY_RADIO:
                // A true bool comes from a radio tap. The play condition arrives about 2 s later
                // from the radio's timer.
                if ( args is bool && (bool)args)
                {
                    m_CurrentDog.PlayDanceBehaviour();
                }
                else if ( CheckPlayConditionAndGrantWish( args ) )
                {    
                    if ( !PlayDogJoyfulBehaviour() )
                    {
                        m_CurrentDog.PlayDanceBehaviour();
                    }
                    ResetCurrentToyPlayCondition();
                }
                break;

            case PuppyPalaceEnums.eToys.SQUISHY_TOY:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {
                    m_CurrentDog.PlayShortReactionBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                break;

            case PuppyPalaceEnums.eToys.TOY_STICK:
            case PuppyPalaceEnums.eToys.FRISBEE_TOY:
                // Stick and frisbee react only to play-condition notifications. NOT_FULFILLED
                // makes the dog chase a freshly loaded copy, with its shadow hidden and touch
                // disabled so it cannot be grabbed.
                if ( m_CurrentToyBehaviour != null && args is ToyBehaviour.ePlayConditions )
                {
                    if ( !CheckPlayConditionAndGrantWish( args ) )
                    {
                        GameObject toy = PuppyPalaceAssetLoader.LoadToy( toyId ).gameObject;
                        if ( toy != null )
                        {
                            toy.GetComponent<ToyBehaviour>().HideShadow();
                            toy.GetComponent<ToyBehaviour>().DisableTouch();
                        }

                        m_CurrentDog.PlayRunAndCatchBehaviour( toy );
                        PlayDogChaseSFX();
                    }
                    else
                    {
                        // The wish was tried. The reset lets the next throw report again.
                        ResetCurrentToyPlayCondition();
                    }
                }
                break;

            case PuppyPalaceEnums.eToys.BUTTERFLY_TOY:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {
                    m_CurrentDog.PlayJoyfulBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                else if ( m_CurrentToyBehaviour != null )
                {
                    m_CurrentDog.PlayFollowingEyesBehaviour( m_CurrentToyBehaviour.transform );
                }
                break;

            case PuppyPalaceEnums.eToys.HUNK_MOBILE:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {
                    m_CurrentDog.PlaySurprisedBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                else if ( m_CurrentToyBehaviour != null  )
                {
                    // Assumes the HUNK_MOBILE behaviour is a HunkMobileBehaviour; any other type
                    // makes the cast throw.
                    m_CurrentDog.PlayFollowingEyesBehaviour( ( (HunkMobileBehaviour)m_CurrentToyBehaviour ).m_HunkMobileObject.transform );
                }
                break;
            
            case PuppyPalaceEnums.eToys.TOY_GUITAR:
                if ( CheckPlayConditionAndGrantWish( args ) )
                {
                    m_CurrentDog.PlayShortReactionBehaviour();
                    ResetCurrentToyPlayCondition();
                }
                break;
        }
    }

    private void TryGrantingWish()
    {
        if ( m_DogData != null && m_CurrentDog != null )
        {
            // Marks the action so the next finished dog behaviour sends a response, whether or not
            // the wish is granted.
            m_ActionCompleted = true;

            // Grants the wish when it's fulfilled
            m_IsGrantingWish = PersistantObjetManager.Instance.HappinessManager.TryGrantDogWish( m_DogData.DogType,
                PuppyPalaceEnums.eActivity.TOYS,
                m_CurrentToyBehaviour.ToyId );

            // Refresh wish bubble if wish is not granted. When granted, this update will be done by a server response.
            if ( !m_IsGrantingWish )
            {
                // When a wish is granted, the bubble is refreshed by the server response instead.
                m_CurrentDog.DisplayWishBubble( true, true );
            }
        }
    }


    // ------------------------------------------------------------------------
    // Updates dog position depending of the current toy position. Hacky workaround
    // for prefabs with different pivots that don't have a pivotToy replacement object
    // ------------------------------------------------------------------------
    private void UpdateDogPosition( PuppyPalaceEnums.eToys toyId )
    {
        if ( m_CurrentDog == null )
        {
            return;
        }

        switch ( toyId )
        {
            // Toys not listed leave the dog where it is.
            case PuppyPalaceEnums.eToys.TOY_BALL:
            case PuppyPalaceEnums.eToys.TOY_STICK:
            case PuppyPalaceEnums.eToys.FRISBEE_TOY:
            case PuppyPalaceEnums.eToys.BUTTERFLY_TOY:
            case PuppyPalaceEnums.eToys.TOY_BEACH_BALL:
                UpdateDogTransform( m_DogAnchor, true );
                break;

            case PuppyPalaceEnums.eToys.JACK_IN_THE_BOX:
            case PuppyPalaceEnums.eToys.TOY_RADIO:
            case PuppyPalaceEnums.eToys.SQUISHY_TOY:
            case PuppyPalaceEnums.eToys.HUNK_MOBILE:
            case PuppyPalaceEnums.eToys.TOY_GUITAR:
                UpdateDogTransform( m_OffsetDogAnchor, true );
                break;
        }
    }


    // ------------------------------------------------------------------------
    // When the obeserver notification contains a play condition, check if it's 
    // fulfilled - and if so, grant wish through happiness manager. Returns
    // true if Play Condition was fulfilled. False otherwise.
    // ------------------------------------------------------------------------
    private bool CheckPlayConditionAndGrantWish( object args )
    {
        bool playConditonFulfilled = false;

        if ( args != null && args is ToyBehaviour.ePlayConditions )
        {
            ToyBehaviour.ePlayConditions playCondition = ( ToyBehaviour.ePlayConditions )args;

            // The comparison result is both stored and tested, so the method returns true only for
            // PLAY_CONDITION_FULFILLED.
            if ( ( playConditonFulfilled = ( playCondition == ToyBehaviour.ePlayConditions.PLAY_CONDITION_FULFILLED ) ) )
            {
                TryGrantingWish();
            }
        }

        return playConditonFulfilled;
    }


    // ------------------------------------------------------------------------
    // Resets the play condition for the current toy, if it's valid (not null).
    // ------------------------------------------------------------------------
    private void ResetCurrentToyPlayCondition()
    {
        // Lets the toy report a fulfilled play condition again.
        if ( m_CurrentToyObject != null && m_CurrentToyBehaviour != null )
        {
            m_CurrentToyBehaviour.ResetPlayCondition();
        }
    }


    // ------------------------------------------------------------------------
    // Play Dog chase sound
    // ------------------------------------------------------------------------
    private void PlayDogChaseSFX()
    {
        // The clip is not tracked. OnDestroy stops it by name.
        AudioManager.Instance.PlaySFX( "Toys/PP_SFX_Toys_Stick_Chase" );
    }
}
