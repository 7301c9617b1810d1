/*
 * Static front for the NativeVideo player. It holds the per-movie options that the movie view
 * copies in before each play, and it forwards play, close, pause, resume, alpha, duration and
 * playback time. All state lives in static fields, so settings stay in place from one movie to the
 * next until they are reassigned.
 */
using UnityEngine;

public class NativeMoviePlayerWorker_Android
{
    private enum MoviePlayerVariables {
        SkipEnabled = 0,
        SkipToggleEnabled,
        SkipVisible,        // visible at start?
        SkipOnException,
        UseFullscreenTransparentSkipButton,
        ActionEnabled,      
        ActionToggleEnabled,    
        ActionVisible,      // visible at start?                
        NativeControlsEnabled,
        NativeControlsToggleEnabled,
        NativeControlsVisible, // visible at start?         
        LoadFromDocuments,
        UseSeparateAudioFile,
    };

    /// <summary>
    /// Defaults used until a caller assigns them: only the skip button and the separate audio file
    /// start enabled, and SkipDelay starts at 0.
    /// </summary>
    static bool m_UseSkipButton  = true;
    public static bool UseSkipButton { get { return m_UseSkipButton; } set { m_UseSkipButton = value; } }

    static bool m_ShowSkipButtonAtStart = false;
    public static bool ShowSkipButtonAtStart { get { return m_ShowSkipButtonAtStart; } set { m_ShowSkipButtonAtStart = value; } }

    static bool m_IsSkipButtonAlwaysVisible = false;
    public static bool IsSkipButtonAlwaysVisible { get { return m_IsSkipButtonAlwaysVisible; } set { m_IsSkipButtonAlwaysVisible = value; } }

    static bool m_UseActionButton          = false;
    public static bool UseActionButton { get { return m_UseActionButton; } set { m_UseActionButton = value; } }

    static bool m_ShowActionButtonAtStart = false;
    public static bool ShowActionButtonAtStart { get { return m_ShowActionButtonAtStart; } set { m_ShowActionButtonAtStart = value; } }

    static bool m_IsActionButtonAlwaysVisible = false;
    public static bool IsActionButtonAlwaysVisible { get { return m_IsActionButtonAlwaysVisible; } set { m_IsActionButtonAlwaysVisible = value; } }

    static bool m_UseNativeControls        = false;
    public static bool UseNativeControls { get { return m_UseNativeControls; } set { m_UseNativeControls = value; } }

    static bool m_ShowNativeControlsAtStart = false;
    public static bool ShowNativeControlsAtStart { get { return m_ShowNativeControlsAtStart; } set { m_ShowNativeControlsAtStart = value; } }

    static bool m_AreNativeControlsAlwaysVisible = false;
    public static bool AreNativeControlsAlwaysVisible { get { return m_AreNativeControlsAlwaysVisible; } set { m_AreNativeControlsAlwaysVisible = value; } }

    static bool m_UseFullScreenTransparentSkipButton = false;
    public static bool UseFullScreenTransparentSkipButton { get { return m_UseFullScreenTransparentSkipButton; } set { m_UseFullScreenTransparentSkipButton = value; } }
    
    static bool m_UseSeparateAudioFile     = true;

    static bool m_ShowWatermark            = false;
    /// <summary>
    /// Setting goes through SetShowWatermark, which stores the value.
    /// </summary>
    public static bool ShowWatermark { get { return m_ShowWatermark; } set { SetShowWatermark(value); } }

    static bool m_LoadFromDocumentsDirectory = false;
    public static bool LoadFromDocumentsDirectory { get { return m_LoadFromDocumentsDirectory; } set { m_LoadFromDocumentsDirectory = value; } }

    public static bool UseSeparateAudioFile { get { return m_UseSeparateAudioFile; } set { m_UseSeparateAudioFile = value; } }
    
    static float m_SkipDelay = 0f;
    public static float SkipDelay { get { return m_SkipDelay; } set { m_SkipDelay = value; } }

    static NativeMoviePlayer.eScaleType m_ScaleType;
    /// <summary>
    /// Setting goes through SetScaleType, which stores the value in m_ScaleType.
    /// </summary>
    public static NativeMoviePlayer.eScaleType ScaleType { get { return m_ScaleType; } set { SetScaleType(value); } }    

    public static void Close()
    {
        NativeVideo.NativeVideoPlayer.Close();
    }
    
    public static void Play( string videoPath, string audioPath, string unityObjectName )
    {
        // The audio path is dropped in favour of null unless UseSeparateAudioFile is set, so that
        // flag must be set before Play is called.
        NativeVideo.NativeVideoPlayer.Play( videoPath, m_UseSeparateAudioFile ? audioPath : null, unityObjectName );
    }

    public static void PlayURL( string url, string unityObjectName )
    {
    
    }

    public static void SetScaleType( NativeMoviePlayer.eScaleType scaleType )
    {
        m_ScaleType = scaleType;
    }

    public static void Resize()
    {
        
    }

    public static void Resume()
    {
        NativeVideo.NativeVideoPlayer.Resume();
    }

    public static void Pause()
    {
        NativeVideo.NativeVideoPlayer.Pause();
    }

    public static bool AssetExists( string path )
    {
        return true;
    }

    public static void SetShowWatermark( bool showWatermark )
    {
        m_ShowWatermark = showWatermark;

        Debug.Log( "NativeMoviePlayerWorker_Android: SetShowWatermark is not implmented!");
    }

    /// <summary>
    /// Read and written straight through to the native player; the movie view writes values from 0
    /// to 1 while fading.
    /// </summary>
    public static float Alpha
    {
        get { return NativeVideo.NativeVideoPlayer.Alpha; }

        set
        {
            NativeVideo.NativeVideoPlayer.Alpha = value;
        }
    }

    public static UnityEngine.Vector2 Resolution
    {
        get
        {
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Duration and PlaybackTime are both read from the native player and compared by the view to
    /// find the fade-out window, so they share one time unit.
    /// </summary>
    public static float Duration
    {
        get { return NativeVideo.NativeVideoPlayer.Duration; }
    }

    public static float PlaybackTime
    {
        get { return NativeVideo.NativeVideoPlayer.PlaybackTime; }
    }
}
