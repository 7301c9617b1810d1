/*
 * Adds a skip control to the shared movie-player component. At start it moves the inherited button
 * under a portrait or landscape anchor, and each frame it counts a skip cooldown down. When its
 * own button fires, or the full-screen transparent button is tapped, it sends OnMovieSkipped to
 * the object named NativeMoviePlayer. While a movie plays, every tap is consumed.
 */
using UnityEngine;

public class  NativeMoviePlayerSkipComponent : NativeMoviePlayerComponent 
{
    [SerializeField]
    Transform m_LandscapeButtonAnchor = null;

    [SerializeField]
    Transform m_PortraitButtonAnchor = null;

    /// <summary>
    /// Seconds left before Skip is honoured. Update lowers it every frame, so from the default of 0
    /// skipping works after the first frame, while setting it to 2 blocks skips for about two
    /// seconds.
    /// </summary>
    float m_SkipTimer = 0f;
    public float SkipTimer { get { return m_SkipTimer; } set { m_SkipTimer = value; } }

    protected override void Start()
    {
        base.Start();

        float aspect = CameraManager.Instance.GUICamera.aspect;

        Transform anchor = m_LandscapeButtonAnchor;
        // Aspect is width over height, so a 1080x1920 screen gives 0.5625 and picks the portrait
        // anchor, while a square screen counts as landscape.
        if ( aspect < 1f )
        {
            anchor = m_PortraitButtonAnchor;
        }

        if ( anchor != null )
        {
            // Passing false keeps the button's local position, rotation and scale, so it is placed
            // relative to the anchor.
            m_Button.transform.SetParent( anchor, false );
        }
    }

    protected override void Update()
    {
        base.Update();

        m_SkipTimer -= Time.deltaTime; 
    }

    void Skip()
    {
    // skip if timer is good
        if ( m_SkipTimer < 0 )
        {
            var callback = GameObject.Find( "NativeMoviePlayer" );
            if ( callback != null )
            {
                callback.SendMessage( "OnMovieSkipped" );
            }
            else
            {
                Debug.LogError( "Could not locate callback GameObject." );
            }
        }
    }

    public void SkipTest()
    {
        var callback = GameObject.Find( "NativeMoviePlayer" );
        if ( callback != null )
        {
            callback.SendMessage( "OnMovieSkipped" );
        }
        else
        {
            Debug.LogError( "Could not locate callback GameObject." );
        }
    }

    public override void OnNotify( ISubject subject, System.Object args)
    {
        base.OnNotify(subject, args);
    
        if ( subject is UIButton  && args is ButtonComponent.ButtonState )
        {
            UIButton button = subject as UIButton;
            ButtonComponent.ButtonState state = (ButtonComponent.ButtonState) args;

            if ( button == m_Button && state == ButtonComponent.ButtonState.ButtonFire )
            {
                Skip();
            }
        }
    }

    public override bool OnTapped( TouchEvent evt )
    {
        bool retVal = false;
    
        // Returning true consumes the tap; while disabled or not playing, the tap falls through.
        // With a button and no full-screen mode, a tap only toggles the button, and an
        // always-visible button ignores taps.
        if ( enabled && NativeMoviePlayer.IsPlaying )
        {   
            if ( m_Button != null )
            {
                if ( m_UseFullScreenTransparentButton )
                {
                    Skip();
                }
                else
                {
                    if ( !m_IsButtonAlwaysVisible ) 
                    {
                        SetButtonVisiblility( !m_Button.gameObject.activeSelf );
                    }
                }
            }
            else
            {   // no skip button, just stop
                NativeMoviePlayer.Stop( true );
            }
            retVal = true;
        }
    
        return retVal;
    }
}
