using UnityEngine;

/// <summary>
/// Class that controls throwable toy behaviour.
/// </summary>
public sealed class ThrowableToyBehaviour : ToyBehaviour
{
    /// <summary>
    /// IDLE is the only state that accepts touches. ANIMATING and ANIMATION_COMPLETED both block
    /// input, and only Reset returns the toy to IDLE.
    /// </summary>
    public enum eStates
    {
        TOY_IDLE,
        TOY_ANIMATING,
        TOY_ANIMATION_COMPLETED
    }
        
    /// <summary>
    /// Added to the smallest collider half-extent. With half-extents (30, 20, 25) the swipe must
    /// exceed 20 + 10 = 30 units.
    /// </summary>
    private readonly float THROW_DISTANCE_THRESHOLD = 10.0f;
    /// <summary>
    /// Absolute world X the toy flies to, regardless of where the throw started.
    /// </summary>
    private const float OUTSIDE_POSITION_X = 800.0f;
    private readonly float ANIMATION_TIME = 0.2f;

    private float m_MinToyExtents;
    private Vector2 m_LastTouchedPosition;
    private Vector3 m_InitialPosition;
    private Vector3 m_ToyExtents;
    
    private InterpolationAnimation m_ToyAnimation;
    
    private eStates m_CurrentState = eStates.TOY_IDLE;

    /// <summary>
    ///     Initializes this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Half the bounds size gives the toy's half-extents along each world axis.
        m_ToyExtents = gameObject.GetComponent< Collider >().bounds.size / 2.0f;
        m_MinToyExtents = Mathf.Min(Mathf.Min(m_ToyExtents.x, m_ToyExtents.y), m_ToyExtents.z);
        // Captured before Reset, because Reset moves the toy back to this stored position.
        m_InitialPosition = m_ToyTransform.position;
        Reset();
        m_ShouldUpdateShadowPosition = true;
    }
    
    /// <summary>
    ///     Cleans up this instance once destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopHint();
        
        if (m_ToyAnimation != null)
        {
            m_ToyAnimation.StopAnimation(true);
            m_ToyAnimation = null;
        }
    }

    /// <summary>
    ///     Sets the activity completed.
    /// </summary>
    public void SetActivityCompleted()
    {
        UpdatePlayCondition();
    }

    /// <summary>
    ///     Resets the toy and puts it back to its initial state.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        PlayHint();
        if (m_ToyAnimation != null)
        {
            m_ToyAnimation.StopAnimation(true);
            m_ToyAnimation = null;
        }
        
        m_ToyTransform.position = m_InitialPosition;
        UpdateShadowPosition();
        m_CurrentState = eStates.TOY_IDLE;
    }

    /// <summary>
    ///     Starts the toy hover animation.
    /// </summary>
    public void StartHover()
    {
        if (m_ToyTransform != null && m_ToyTransform.GetComponent< Animation >() != null)
        {
            m_ToyTransform.GetComponent< Animation >().Play("Hover");
        }
    }

    /// <summary>
    ///     Stops the playing audio.
    /// </summary>
    protected override void StopAudio()
    {
        base.StopAudio();
        AudioManager.Instance.StopSFX(PuppyPalaceSFXs.GetSFXName("Toys/PP_SFX_Toys_Stick_Throw"));
    }

    /// <summary>
    ///     Called after the toy animation is completed.
    /// </summary>
    /// <param name="animatedObject">Animated game object.</param>
    private void OnToyAnimationComplete(GameObject animatedObject)
    {
        m_CurrentState = eStates.TOY_ANIMATION_COMPLETED;
    }

    /// <summary>
    ///     Stops the toy hover animation.
    /// </summary>
    private void StopHover()
    {
        if (m_ToyTransform != null && m_ToyTransform.GetComponent< Animation >() != null)
        {
            m_ToyTransform.GetComponent< Animation >().Stop("Hover");
        }
    }

    /// <summary>
    ///     Plays the throw SFX.
    /// </summary>
    private void PlayThrowSFX()
    {
        AudioManager.Instance.PlaySFX("Toys/PP_SFX_Toys_Stick_Throw", false);
    }

    #region CoreInput Management

    /// <summary>
    ///     Triggered when a touch is detected.
    /// </summary>
    /// <param name="evt">Touch event.</param>
    public override bool OnTouchBegan(TouchEvent evt)
    {
        // Ignore input while animating
        if (m_CurrentState == eStates.TOY_ANIMATING || m_CurrentState == eStates.TOY_ANIMATION_COMPLETED)
        {
            return false;
        }
        
        bool canHandle = base.OnTouchBegan(evt);
        // Only the touch-down point is stored, so the throw is measured from press to release, not
        // per move.
        m_LastTouchedPosition = evt.position;
        return canHandle;
    }

    /// <summary>
    ///     Triggered when a touch is moved.
    /// </summary>
    /// <param name="evt">Touch event.</param>
    public override void OnTouchMoved(TouchEvent evt)
    {
        // Ignore input while animating
        if (m_CurrentState == eStates.TOY_ANIMATING || m_CurrentState == eStates.TOY_ANIMATION_COMPLETED)
        {
            return;
        }
        
        base.OnTouchMoved(evt);
    }

    /// <summary>
    ///     Triggered when the touch is released.
    /// </summary>
    /// <param name="evt">Touch event.</param>
    public override void OnTouchEnded(TouchEvent evt)
    {
        // Ignore input while animating
        if (m_CurrentState == eStates.TOY_ANIMATING || m_CurrentState == eStates.TOY_ANIMATION_COMPLETED || m_ToyTransform == null)
        {
            return;
        }
        
        base.OnTouchEnded(evt);

        float throwDistance = Vector2.Distance(m_LastTouchedPosition, evt.position);
        
        // Strictly greater, so a swipe exactly at the threshold is not a throw.
        if (throwDistance > (m_MinToyExtents + THROW_DISTANCE_THRESHOLD))
        {
            Vector2 normalizedDirection = (evt.position - m_LastTouchedPosition).normalized;

            // Toy is thrown away.
            if ((normalizedDirection.x > 0) && (Mathf.Abs(normalizedDirection.x) > Mathf.Abs(normalizedDirection.y)))
            {
                StopHover();
                Vector3 finalPosition = new Vector3(OUTSIDE_POSITION_X, m_ToyTransform.position.y, m_ToyTransform.position.z);
                m_ToyAnimation = InterpolationAnimation.InterpolateObject(m_ToyTransform.gameObject, finalPosition, m_ToyTransform.eulerAngles, m_ToyTransform.localScale,
                                                                              ANIMATION_TIME, InterpolationAnimation.EaseInOutType.Linear, OnToyAnimationComplete, true);
                // Move in world space so OUTSIDE_POSITION_X is a world coordinate.
                m_ToyAnimation._IsLocal = false;
                m_ToyAnimation.StartAnimation();
                // From here input stays blocked, even after completion, until Reset runs.
                m_CurrentState = eStates.TOY_ANIMATING;
                StopHint();
                PlayThrowSFX();
                // Tells observers the toy was played with, once per throw.
                NotifyObservers(m_CurrentPlayCondition);
            }
        }
    }

    #endregion
}
