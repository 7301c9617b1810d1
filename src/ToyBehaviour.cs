using UnityEngine;



// ------------------------------------------------------------------------
// Base behaviour for all toys
// ------------------------------------------------------------------------
public class ToyBehaviour : SubjectObserver, ITouchable
{
    // ------------------------------------------------------------------------
    // Constants
    // ------------------------------------------------------------------------
    private const string HINT_LINE_PREFAB_PATH = "Prefabs/GameScene/ToysActivity/LineToyHint";
    /// <summary>
    /// Each hint type loads its own prefab from Resources; a path that fails to load leaves the toy
    /// without a hint.
    /// </summary>
    private const string HINT_CIRCULAR_PREFAB_PATH = "Prefabs/GameScene/ToysActivity/CircularToyHint";
    private const string HINT_PULSE_PREFAB_PATH = "Prefabs/GameScene/ToysActivity/PulseHint";

    // ------------------------------------------------------------------------
    // Enums
    // ------------------------------------------------------------------------
    public enum eHintTypes
    {
        /// <summary>
        /// NONE makes PlayHint return at once, so no hint object is ever created.
        /// </summary>
        NONE = 0,
        CIRCULAR = 1,
        STRAIGHT = 2,
        PULSE = 3
    }


    /// <summary>
    /// The current value of this enum is the argument of the notification that UpdatePlayCondition
    /// sends to observers.
    /// </summary>
    public enum ePlayConditions
    {
        PLAY_CONDITION_NOT_FULFILLED,
        PLAY_CONDITION_FULFILLED
    }


    // ------------------------------------------------------------------------
    // Properties
    // ------------------------------------------------------------------------
    // The identifier of this toy
    public PuppyPalaceEnums.eToys ToyId { get; set; }

    // ------------------------------------------------------------------------
    // Public Members
    // ------------------------------------------------------------------------
    // If the toy can be touched
    public bool m_IsTouchable = false;

    // Defines if this toy has an hint or, and if, what type of hint it has
    public eHintTypes m_HintType = eHintTypes.NONE;

    // The position where the hint should appear. If null, hintes will play on toy
    public Transform m_HintPosition = null;

    // The toy shadow position for isometric toys
    public Transform m_ShadowTransform = null;

    // This toy main pivot / position
    public Transform m_ToyTransform = null;

    /// <summary>
    /// These three settings are read only once, in Awake, when the touch component is registered.
    /// Changing them later has no effect.
    /// </summary>
    public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;
    public bool m_SwallowsTouches = true;
    public bool m_HandleMultipleTouch = true;



    // ------------------------------------------------------------------------
    // Private Members
    // ------------------------------------------------------------------------
    // If this toy instance has a touch component assigned to it
    protected TouchableComponent m_TouchComponent = null;

    // The hint animation that will play on top of this toy
    protected HintAnimation m_AnimatedHint = null;

    // Defines if there are play conditions to be fulfilled before firing the ToyObserver's notify method
    protected ePlayConditions m_CurrentPlayCondition = ePlayConditions.PLAY_CONDITION_NOT_FULFILLED;

    // If the shadow should match the Ball current position
    protected bool m_ShouldUpdateShadowPosition = false;



    // ------------------------------------------------------------------------
    // Awake method. Called on object instantiation
    // ------------------------------------------------------------------------
    protected virtual void Awake()
    {
        // Runs only if m_IsTouchable is already true when Awake starts, for example when it is set
        // in the inspector. Setting it true later never registers a touch component.
        RegisterTouchComponent();
    }


    // ------------------------------------------------------------------------
    // Start method. Called on object instantiation
    // ------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // If there's no toy pivot defined, assume the pivot is the current GameObject.
        if ( m_ToyTransform == null )
        {
            m_ToyTransform = gameObject.transform;
        }

        // The toy pivot has already been set by this point. The hint may use the toy as its parent
        // and position.
        PlayHint();
    }


    // ------------------------------------------------------------------------
    // OnDestroy method. Called on object destroy
    // ------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        // AudioManager may already be gone while the scene is torn down. Subclass StopAudio
        // overrides call it without checking.
        if ( !AudioManager.IsInstanceNull )
        {
            StopAudio();
        }

        base.OnDestroy();

        // DisableTouch unregisters before it clears m_IsTouchable. Reversing that order would
        // leave the touch component registered.
        DisableTouch();

        m_AnimatedHint = null;
        m_HintPosition = null;
        m_ShadowTransform = null;
        m_ToyTransform = null;
    }


    // ------------------------------------------------------------------------
    // Update method, called every frame
    // ------------------------------------------------------------------------
    protected virtual void Update()
    {
        // While the game is paused the shadow is frozen, even if the toy moves.
        if ( PauseManager.Instance.IsPaused )
        {
            return;
        }

        // The shadow follows the toy only when a subclass sets the flag and both transforms exist.
        if ( m_ShouldUpdateShadowPosition && m_ShadowTransform != null && m_ToyTransform != null )
        {
            UpdateShadowPosition();
        }
    }


    // ------------------------------------------------------------------------
    // Reset the current state of the toy
    // ------------------------------------------------------------------------
    public virtual void Reset()
    {
    }


    // ------------------------------------------------------------------------
    // Resets the current play condition
    // ------------------------------------------------------------------------
    public virtual void ResetPlayCondition()
    {
        m_CurrentPlayCondition = ePlayConditions.PLAY_CONDITION_NOT_FULFILLED;
    }


    // ------------------------------------------------------------------------
    // Shows the toy shadow
    // ------------------------------------------------------------------------
    public virtual void ShowShadow()
    {
        if ( m_ShadowTransform != null )
        {
            m_ShadowTransform.gameObject.SetActive( true );
        }
    }


    // ------------------------------------------------------------------------
    // Hides the toy shadow
    // ------------------------------------------------------------------------
    public virtual void HideShadow()
    {
        if ( m_ShadowTransform != null )
        {
            m_ShadowTransform.gameObject.SetActive( false );
        }
    }


    // ------------------------------------------------------------------------
    // Disables the touch availability for this Toy
    // ------------------------------------------------------------------------
    public virtual void DisableTouch()
    {
        // This must run before the flag is cleared, because UnregisterTouchComponent does nothing
        // when m_IsTouchable is false.
        UnregisterTouchComponent();
        m_IsTouchable = false;
    }


    // ------------------------------------------------------------------------
    // Registers the observer listener
    // ------------------------------------------------------------------------
    public virtual void RegisterToyObserver( IObserver observer )
    {
        RegisterObserver( observer );
    }


    // ------------------------------------------------------------------------
    // Unregisters the observer listener
    // ------------------------------------------------------------------------
    public virtual void UnregisterToyObserver( IObserver observer )
    {
        UnregisterObserver( observer );
    }


    // ------------------------------------------------------------------------
    // Updates shadow position according to the toy current position
    // ------------------------------------------------------------------------
    protected virtual void UpdateShadowPosition()
    {
        Vector3 shadowPos = m_ShadowTransform.position;
        Vector3 currentPos = m_ToyTransform.position;

        // Only x is copied, so the shadow keeps its own height and depth. For example, a toy at
        // (3, 5, 0) with its shadow at (1, -2, 1) moves the shadow to (3, -2, 1).
        if ( shadowPos.x != currentPos.x )
        {
            m_ShadowTransform.transform.position = new Vector3( currentPos.x, shadowPos.y, shadowPos.z );
        }
    }


    // ------------------------------------------------------------------------
    // Registers the touch component
    // ------------------------------------------------------------------------
    protected void RegisterTouchComponent()
    {
        if ( m_IsTouchable )
        {
            m_TouchComponent = new TouchableComponent( this, true );
            m_TouchComponent.RegisterTouchComponent( m_TouchPriority );
            m_TouchComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
            m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouch;
        }
    }


    // ------------------------------------------------------------------------
    // Unregister the touch component
    // ------------------------------------------------------------------------
    protected void UnregisterTouchComponent()
    {
        // This is a no-op when the toy was not touchable at Awake, because no component was
        // created then.
        if ( m_IsTouchable && m_TouchComponent != null )
        {
            m_TouchComponent.UnregisterTouchComponent();
            m_TouchComponent = null;
        }
    }


    // ------------------------------------------------------------------------
    // Plays the toy hint animationif it has one
    // ------------------------------------------------------------------------
    protected void PlayHint()
    {
        if ( m_HintType == eHintTypes.NONE )
        {
            return;
        }

        // The hint is created once and reused, so later calls only restart its animation.
        if ( m_AnimatedHint == null )
        {
            GameObject hintPrefab = null;

            if ( m_HintType == eHintTypes.STRAIGHT )
            {
                hintPrefab = Instantiate( Resources.Load( HINT_LINE_PREFAB_PATH ) ) as GameObject;
            }
            else if ( m_HintType == eHintTypes.CIRCULAR )
            {
                hintPrefab = Instantiate( Resources.Load( HINT_CIRCULAR_PREFAB_PATH ) ) as GameObject;
            }
            else if ( m_HintType == eHintTypes.PULSE )
            {
                hintPrefab = Instantiate( Resources.Load( HINT_PULSE_PREFAB_PATH ) ) as GameObject;
            }

            // hintPrefab stays null when the load fails. The method then skips the setup and
            // leaves m_AnimatedHint null.
            if ( hintPrefab != null )
            {
                // The prefab is expected to carry a HintAnimation. Parenting it to the toy makes
                // it move with the toy and be destroyed with it.
                m_AnimatedHint = hintPrefab.GetComponent<HintAnimation>();
                m_AnimatedHint.transform.parent = gameObject.transform;

                if ( m_HintPosition != null )
                {
                    m_AnimatedHint.transform.position = m_HintPosition.position;
                }
                else
                {
                    // With no hint anchor, the hint sits at the toy origin, offset -10 along local
                    // z.
                    m_AnimatedHint.transform.localPosition = new Vector3( 0f, 0f, -10.0f );
                }
            }
        }

        if ( m_AnimatedHint != null )
        {
            m_AnimatedHint.StartAnimation();
        }
    }


    // ------------------------------------------------------------------------
    // Stop the toy hint animation if it has one
    // ------------------------------------------------------------------------
    protected void StopHint()
    {
        if ( m_AnimatedHint != null )
        {
            // The field is not cleared, but once the object is destroyed Unity's null check
            // reports it as null, so a later PlayHint creates a new hint. Destroy is deferred, so
            // a PlayHint in the same frame would restart the dying hint.
            Destroy( m_AnimatedHint.gameObject );
        }
    }

    // ------------------------------------------------------------------------
    // Updates the current play condition and fires observer notification if 
    // it's PLAY_CONDITION_FULFILLED.
    // ------------------------------------------------------------------------
    protected void UpdatePlayCondition()
    {
        // Observers are notified only on the change from NOT_FULFILLED. ResetPlayCondition must
        // run before the toy can report again.
        if ( m_CurrentPlayCondition == ePlayConditions.PLAY_CONDITION_NOT_FULFILLED && IsPlayConditionFullfilled() )
        {
            m_CurrentPlayCondition = ePlayConditions.PLAY_CONDITION_FULFILLED;
            NotifyObservers( m_CurrentPlayCondition );
        }
    }


    // ------------------------------------------------------------------------
    // When overridden, checks if the play condition is fulfilled or not.
    // ------------------------------------------------------------------------
    protected virtual bool IsPlayConditionFullfilled()
    {
        // By default the first UpdatePlayCondition call fulfils the condition immediately.
        return true;
    }


    // ------------------------------------------------------------------------
    // Stop SFX for this toy
    // ------------------------------------------------------------------------
    virtual protected void StopAudio()
    {
    }


    // ------------------------------------------------------------------------
    // Set the toy behaviour when a touch is triggered. If not overridden, 
    // the touch is accepted only when the toy is touchable.
    // ------------------------------------------------------------------------
    public virtual bool OnTouchBegan( TouchEvent evt )
    {
        // Returning false turns the touch down, so a toy that is not touchable receives no moved
        // or ended events.
        return m_IsTouchable;
    }


    // ------------------------------------------------------------------------
    // Set the toy behaviour when a touch is moved. Unused for base ToyBehaviour,
    // but might by implemented by subclasses
    // ------------------------------------------------------------------------
    public virtual void OnTouchMoved( TouchEvent evt )
    {
    }


    // ------------------------------------------------------------------------
    // Set the toy behaviour when a touch is ended. Unused for base ToyBehaviour,
    // but might by implemented by subclasses
    // ------------------------------------------------------------------------
    public virtual void OnTouchEnded( TouchEvent evt )
    {
    }
}
