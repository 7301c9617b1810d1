/*
 * Plays one VideoResource passed in the view parameters through the Android worker. Every frame it
 * also fades the player's alpha at the start and end, resizes on orientation changes, and restarts
 * playback after the app resumes. Loading stores the resource before configuring the child skip
 * and action components, because the configuration reads it. Skip or completion closes the player,
 * sets LastMovieSkipped, and triggers the resource's flow action with a SKIPPED flag. If the view
 * closes before either happens, the optional caller callback receives ON_MOVIE_PLAYER_CLOSED.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.VideoResources;
using UnityEngine.SceneManagement;

public class NativeMoviePlayerView : View
{
    public const string VIDEO_RESOURCE_PARAMETER_KEY    = "VIDEO_RESOURCE";
    public const string CALLBACK_KEY                    = "OBSERVER_KEY";
    public const string FLOW_SKIPPED_PARAMETER_KEY      = "SKIPPED";

    public const string ON_MOVIE_PLAYER_CLOSED = "ON_MOVIE_PLAYER_CLOSED";

    [SerializeField]
    Transform m_EditorControls = null;

    VideoResource m_VideoResource = null;
    
    DeviceOrientation m_PreviousDeviceOrientation = DeviceOrientation.Unknown;

    public enum eFadeType
    {
        NONE,
        IN,
        OUT
    }
    eFadeType m_FadeType = eFadeType.NONE;

    /// <summary>
    /// Static, so a handler set here is shared by every instance; OnViewClosed clears it so a later
    /// view does not inherit it.
    /// </summary>
    static Action m_OnActionButtonFire = null;
    public static Action OnActionButtonFire { get { return m_OnActionButtonFire; } set { m_OnActionButtonFire = value; } }

    bool m_RestartMovie      = false;
    /// <summary>
    /// Set on skip or completion, and stops RestartMovie from replaying a movie that has already
    /// ended.
    /// </summary>
    bool m_SkippedOrCompleted = false;

    float m_CurrentFadeRatio = 0f;

    float m_FadeDuration = 0f;

    float m_RestartTimer = 0f;
    
    /// <summary>
    /// Optional caller callback. Skip and completion set it to null, so only a close without either
    /// invokes it.
    /// </summary>
    System.Action<string> m_MovieActionCallback = null;

    void OnApplicationFocus( bool focus )
    {
        if ( !focus )
        {
            NativeMoviePlayer.Pause();
        }
        else
        {
            NativeMoviePlayer.Resume();
        }
    }

    void OnApplicationPause( bool pauseStatus )
    {
        // pauseStatus is false when the app comes back, so a replay is scheduled for about one
        // second later rather than started inside the resume callback.
        if ( !pauseStatus )
        {
            m_RestartTimer  = 1f;
            m_RestartMovie  = true; 
        }
    }

    void Update()
    {
        // Fading, then scaling, then the delayed restart, all driven from this single per-frame
        // entry point.
        UpdateFading();
        UpdateScaling();
        RestartMovie();
    }

    public override void OnViewLoaded(Dictionary<string, System.Object> parameters)
    {
        base.OnViewLoaded( parameters );

    // load the resource from the parameter
        if ( !parameters.ContainsKey( VIDEO_RESOURCE_PARAMETER_KEY ) )
        {
            Debug.LogError( "You must pass a VideoResource using VIDEO_RESOURCE_PARAMETER_KEY!", gameObject );
            return;
        }

        // as yields null for a value of another type, which is then reported as invalid below.
        VideoResource resource = parameters[ VIDEO_RESOURCE_PARAMETER_KEY ] as VideoResource;

    // check to see if this view has a callback and save that if it does
        if ( parameters.ContainsKey( CALLBACK_KEY ) )
        {
            // The explicit cast throws if the value is not an Action<string>. The callback is
            // stored before the resource check, so an invalid resource still leads to
            // ON_MOVIE_PLAYER_CLOSED when the view closes.
            m_MovieActionCallback = (System.Action<string>) parameters[ CALLBACK_KEY ];
        }

    // make sure it exists!
        if ( resource == null )
        {
            Debug.LogError( "VideoResource is invalid.", gameObject );
            return;
        }
    
    // set up native movie components
        m_VideoResource = resource;
        // Must follow the assignment above, since the configuration returns early while
        // m_VideoResource is null.
        ConfigureNativeMoviePlayeComponents();
    
    // play the resource!
        PlayVideoResource( resource, true );
    }

    protected void RestartMovie()
    {
        if ( m_VideoResource == null )
        {   // no resource, don't restart
            return;
        }
    
        if ( m_RestartMovie )
        {
            // Counts down the one second set by OnApplicationPause, across frames.
            m_RestartTimer -= Time.deltaTime;    

            if ( m_RestartTimer <= 0f )
            {
                if ( !m_SkippedOrCompleted )
                {
                    // Closes the current native player and plays the same resource again without a
                    // fade. The flag is cleared either way, so one resume causes at most one
                    // replay.
                    NativeMoviePlayerWorker_Android.Close();
                    PlayVideoResource( m_VideoResource );
                }

                m_RestartMovie  = false;
            }
        }
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        // if the callback is still valid, then we've closed without skipping or completing so we need to tell the caller
        if ( m_MovieActionCallback != null )
        {
            m_MovieActionCallback( ON_MOVIE_PLAYER_CLOSED );

            m_MovieActionCallback = null;
        }

        // Clears the static action handler so it cannot fire for a later movie view.
        m_OnActionButtonFire = null;
    }

    private void ConfigureNativeMoviePlayeComponents()
    {
        if ( m_VideoResource == null )
        {   // no resource, bail
            return;
        }

        // configure any NativeMoviePlayerComponents in the view
        NativeMoviePlayerComponent[] components = GetComponentsInChildren<NativeMoviePlayerComponent>();
        foreach ( NativeMoviePlayerComponent component in components )
        {
            if ( component != null )
            {
                // handle action button
                if ( component is NativeMoviePlayerActionComponent )
                {
                    component.IsButtonAlwaysVisible = m_VideoResource.IsActionButtonAlwaysVisible;
                    component.ShowButtonAtStart     = m_VideoResource.ShowActionButtonAtStart;
                }
            
                // handle skip
                else if ( component is NativeMoviePlayerSkipComponent )
                {
                    component.IsButtonAlwaysVisible = m_VideoResource.IsSkipButtonAlwaysVisible;
                    component.ShowButtonAtStart     = m_VideoResource.ShowSkipButtonAtStart;
                }

    // do this regardless
                component.UseFullScreenTransparentButton = m_VideoResource.UseFullScreenTransparentSkipButton;
            }
        }
    }

    void FadeIn( float duration )
    {
        // UpdateFading calls FadeOut every frame inside the fade-out window; this guard keeps
        // those calls from restarting the ratio at 0.
        if ( m_FadeType != eFadeType.IN )
        {
            m_FadeDuration = duration;
            m_CurrentFadeRatio = 0f;
            m_FadeType = eFadeType.IN;
        }
    }

    void FadeOut( float duration )
    {
        if ( m_FadeType != eFadeType.OUT )
        {
            m_FadeDuration = duration;
            m_CurrentFadeRatio = 0f;
            m_FadeType = eFadeType.OUT;
        }
    }

// If the action is fired, we don't set m_SkippedOrCompleted to true or close the movie player.  Instead we trigger the
// action defined in the resource.
    void OnActionFired()
    {
        // A static handler takes priority; only without one does the resource's flow action run,
        // reported as skipped.
        if ( OnActionButtonFire != null )
        {
            OnActionButtonFire();
        }
        else if ( m_VideoResource != null )
        {
            // use the action to handle this click
            Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
            parameters.Add( FLOW_SKIPPED_PARAMETER_KEY, true );
            FlowManager.Instance.TriggerAction( m_VideoResource.OnSkipOrCompleteAction, parameters, null, LoadSceneMode.Additive );
        }
    }

    void OnMovieCompleted()
    {
        if ( m_VideoResource == null )
        {
            Debug.LogError( "Reached OnMovieCompleted() but m_VideoResource is null. This should never happen!", gameObject );
            return;
        }

        // increase view count
        m_VideoResource.ViewCount++;

        // Blocks any pending restart from replaying the finished movie.
        m_SkippedOrCompleted = true;
        // Cleared so that closing the view does not report a close without skip or completion.
        m_MovieActionCallback = null;

        NativeMoviePlayerWorker_Android.Close();

        NativeMoviePlayer.LastMovieSkipped = false;
    
    // use the action to handle this click
        Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
        parameters.Add( FLOW_SKIPPED_PARAMETER_KEY, false );
        // SKIPPED is false here and true in OnMovieSkipped, which is the only thing that tells the
        // flow action which way playback ended.
        FlowManager.Instance.TriggerAction( m_VideoResource.OnSkipOrCompleteAction, parameters, null, LoadSceneMode.Additive );

    // track playback
        NativeMoviePlayerTelemetry.OnPlaybackCompleted( m_VideoResource.VideoFileName );
    }

    void OnMovieSkipped()
    {
        if ( m_VideoResource == null )
        {
            Debug.LogError( "Reached OnMovieSkipped() but m_VideoResource is null. This should never happen!", gameObject );
            return;
        }

        m_SkippedOrCompleted = true;
        // Cleared before the flow action runs, as in OnMovieCompleted.
        m_MovieActionCallback = null;

        NativeMoviePlayerWorker_Android.Close();

        NativeMoviePlayer.LastMovieSkipped = true;
    
    // use the action to handle this click
        Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
        parameters.Add( FLOW_SKIPPED_PARAMETER_KEY, true );
        FlowManager.Instance.TriggerAction( m_VideoResource.OnSkipOrCompleteAction, parameters, null, LoadSceneMode.Additive );
    
    // track skipped
        NativeMoviePlayerTelemetry.OnPlaybackSkipped( m_VideoResource.VideoFileName );
    }

    void PlayVideoResource( VideoResource videoResource, bool fadeIn = false )
    {
        // Also reassigned here so that a replay from RestartMovie and the first play share the
        // same stored resource.
        m_VideoResource = videoResource;
    
        // NativeMoviePlay settings (apply to the entire movie)
            NativeMoviePlayerWorker_Android.AreNativeControlsAlwaysVisible  = videoResource.AreNativeControlsAlwaysVisible;
            NativeMoviePlayerWorker_Android.IsActionButtonAlwaysVisible     = videoResource.IsActionButtonAlwaysVisible;
            NativeMoviePlayerWorker_Android.IsSkipButtonAlwaysVisible       = videoResource.IsSkipButtonAlwaysVisible;
            
            NativeMoviePlayerWorker_Android.LoadFromDocumentsDirectory      = videoResource is AppDataVideoResource;
        
        // note that for native movie player to work correctly, if we're using the full screen transparent button then we also need to show the skip button at start
            NativeMoviePlayerWorker_Android.ShowActionButtonAtStart         = videoResource.ShowActionButtonAtStart;
            NativeMoviePlayerWorker_Android.ShowNativeControlsAtStart       = videoResource.ShowNativeControlsAtStart;
            NativeMoviePlayerWorker_Android.ShowSkipButtonAtStart           = videoResource.ShowSkipButtonAtStart || videoResource.UseFullScreenTransparentSkipButton;
            
            NativeMoviePlayerWorker_Android.UseActionButton                 = videoResource.UseActionButton;
            
            NativeMoviePlayerWorker_Android.UseFullScreenTransparentSkipButton  = videoResource.UseFullScreenTransparentSkipButton;
            NativeMoviePlayerWorker_Android.UseNativeControls               = videoResource.UseNativeControls;
            NativeMoviePlayerWorker_Android.UseNativeControls               = videoResource.UseNativeControls;
            NativeMoviePlayerWorker_Android.UseSeparateAudioFile            = videoResource.UseSeparateAudioFile;
            NativeMoviePlayerWorker_Android.UseSkipButton                   = videoResource.UseSkipButton;
            
            NativeMoviePlayerWorker_Android.SkipDelay                       = videoResource.SkipDelay;

    // set scale type
        NativeMoviePlayer.eScaleType scaleType = (NativeMoviePlayer.eScaleType) videoResource.ScaleType;
        NativeMoviePlayer.SetScaleType( scaleType );
    
        if ( videoResource is LocalVideoResource )
        {
            LocalVideoResource localVideoResource = videoResource as LocalVideoResource;
            string audioFilePath = localVideoResource.AudioFilePath;
            string videoFilePath = localVideoResource.VideoFilePath;
            // Passes this GameObject's name to the native player as the Unity object name.
            NativeMoviePlayerWorker_Android.Play( videoFilePath , audioFilePath, name );
            NativeMoviePlayer.Resize();
            
            // Only the first play from OnViewLoaded fades in, and only for a positive duration;
            // replays after resume appear without a fade.
            if ( fadeIn && videoResource.FadeInDuration > 0 )
            {
                FadeIn( videoResource.FadeInDuration );
            }
        }
        else
        {
            Debug.LogError( "Unsupported VideoResource type.", gameObject );
        }
    }

    void UpdateFading()
    {
        if ( m_VideoResource == null )
        {
            return; // can't do this without a resource
        }
    
        // see if we need to start fading out
        float fadeOutDuration = m_VideoResource.FadeOutDuration;
        float duration = NativeMoviePlayerWorker_Android.Duration;
        if ( fadeOutDuration > 0f )
        {
            float playbackTime = NativeMoviePlayerWorker_Android.PlaybackTime;
            // For example, with a 30 second movie and a 2 second fade-out, any playback time from
            // 28 up to, but not including, 30 starts FadeOut(2).
            float fadeOutTime = duration - fadeOutDuration;
            if ( playbackTime >= fadeOutTime && playbackTime < duration )
            {
                FadeOut( fadeOutDuration );
            }
        }

        // update transparency
        if ( m_FadeType != eFadeType.NONE )
        {
            // A zero duration sets the ratio straight to 1, so the fade finishes in one frame
            // instead of dividing by zero.
            if ( m_FadeDuration == 0f )
            {
                m_CurrentFadeRatio = 1f;
            }
            else
            {
                // With a 2 second fade at 60 frames per second, each frame adds about 0.0083, so
                // the ratio reaches 1 after about 120 frames.
                m_CurrentFadeRatio += Time.deltaTime / m_FadeDuration;
            }

            switch( m_FadeType )
            {
                case eFadeType.IN:
                {
                    // Mathf.Lerp clamps the ratio, so an overshoot past 1 on the last frame still
                    // gives alpha 1 here and 0 for a fade-out.
                    NativeMoviePlayerWorker_Android.Alpha = Mathf.Lerp( 0f, 1f, m_CurrentFadeRatio );
                    break;
                }
            
                case eFadeType.OUT:
                {
                    NativeMoviePlayerWorker_Android.Alpha = Mathf.Lerp( 1f, 0f, m_CurrentFadeRatio );
                    break;
                }
            }
        
            // clean up if fade is complete
            if ( m_CurrentFadeRatio >= 1f )
            {
                // Resetting to NONE lets the next FadeIn or FadeOut call pass its guard and start
                // over from 0.
                m_FadeDuration = 0f;
                m_CurrentFadeRatio = 0f;
                m_FadeType = eFadeType.NONE;
            }
        }
    }

    void UpdateScaling()
    {
        // Starts at Unknown, so the first frame that reports a real orientation triggers a resize;
        // after that it only resizes when the orientation changes.
        if ( m_PreviousDeviceOrientation != Input.deviceOrientation )
        {
            m_PreviousDeviceOrientation = Input.deviceOrientation;
            NativeMoviePlayer.Resize();
        }
    }
}
