using UnityEngine;

// ------------------------------------------------------------------------
// class behaviour for toy radio
// ------------------------------------------------------------------------
public class ToyRadioBehaviour : TappableToyBehaviour
{
    // ------------------------------------------------------------------------
    // Constants
    // ------------------------------------------------------------------------
    private const string LOOPING_AUDIO_TAG = "LoopingTappableToyAudioTag";
    /// <summary>
    /// Unity's integer Random.Range excludes the maximum, so loops 1 to 3 are picked. This value
    /// must stay at least 3, or the no-repeat loop below never ends after the first pick.
    /// </summary>
    private const int MAX_MUSIC_INDEX = 4;
    /// <summary>
    /// Measured in seconds of unpaused play, counted down in Update.
    /// </summary>
    private const float CONDITION_FULLFILL_TIMEOUT = 2f;


    // ------------------------------------------------------------------------
    // Private Members
    // ------------------------------------------------------------------------
    // Music Loop control
    private int m_RandomMusicLoopIndex = -1;

    // A reference to the radio animation to control the various channels
    public Animation m_RadioAnimation;

    // If the Radio is changing the music channel
    private bool m_IsChangingChannel = false;

    // A workaround to avoid a issue related to the animationEvent timing
    private float m_ConditionFullfillTimeout;



    // ------------------------------------------------------------------------
    // Start method. Called on object instantiation
    // ------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        AudioManager.Instance.StopMusic(false);
    }


    // ------------------------------------------------------------------------
    // Update method, called every frame
    // ------------------------------------------------------------------------
    protected override void Update()
    {
        if ( PauseManager.Instance.IsPaused )
        {
            return;
        }

        base.Update();


        // Check if the Radio animation has finished
        if ( m_IsChangingChannel )
        {
            // m_RadioAnimation is not null-checked here; the flag is set only when it existed.
            // When "change_channel" ends, the music animation and a new loop start.
            if ( !m_RadioAnimation.IsPlaying( "change_channel" ) )
            {
                m_IsChangingChannel = false;
                PlayLoopingMusicAnimation();
                PlayRandomMusicLoop();
            }
        }
        else if ( m_ConditionFullfillTimeout > 0f )
        {
            // This runs only while no channel change is in progress. For example, 2 s at 60 fps is
            // about 120 frames, and the condition fires on the frame the timer drops to zero or
            // below. After that the branch stops running.
            m_ConditionFullfillTimeout -= Time.deltaTime;
            UpdatePlayCondition();
        }
    }


    // ------------------------------------------------------------------------
    // OnDestroy method. Called on object destroy
    // ------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_RadioAnimation = null;
    }


    // ------------------------------------------------------------------------
    // Set the toy behaviour when a touch is ended.
    // ------------------------------------------------------------------------
    public override void OnTouchEnded( TouchEvent evt )
    {
        // Every tap restarts the 2 s wait before the play condition can be fulfilled.
        m_ConditionFullfillTimeout = CONDITION_FULLFILL_TIMEOUT;

        // After the base tap handling, observers receive a true bool. ToysActivityView answers it
        // with the dance behaviour.
        base.OnTouchEnded( evt );

        // Notifies the radio music has started
        NotifyObservers( true );
    }


    // ------------------------------------------------------------------------
    // Plays the toy audio when it's touched. Radio has no audio to play.
    // ------------------------------------------------------------------------
    protected override void PlayAudio()
    {
        base.PlayAudio();
        // Stops the current loop. The next loop starts only after the channel-change animation
        // ends, in Update.
        StopAudio();
    }


    // ------------------------------------------------------------------------
    // Stops the Radio music
    // ------------------------------------------------------------------------
    protected override void StopAudio()
    {
        base.StopAudio();
        // The loop is stopped by its tag, so no clip name needs to be kept.
        AudioManager.Instance.StopLoopingSFX( LOOPING_AUDIO_TAG );
    }


    // ------------------------------------------------------------------------
    // Plays the toy animation. For radio, it's the channel change animation,
    // followed by the looping animation when the channel is tunned.
    // ------------------------------------------------------------------------
    protected override void PlayAnimation()
    {
        // Stopping first lets a tap during a channel change restart it, and clears the changing
        // flag before it is set again.
        StopRadioAnimation();
        base.PlayAnimation();
        PlayChannelChangeAnimation();
    }


    // ------------------------------------------------------------------------
    // Play condition for the Radio is being touched and changed to particular
    // radio channel. Used for stopping previous dog behaviours in the view
    // ------------------------------------------------------------------------
    protected override bool IsPlayConditionFullfilled()
    {
        // Stays false until the timer from the last tap runs out.
        return (m_ConditionFullfillTimeout <= 0f);
    }


    // ------------------------------------------------------------------------
    // Plays a random looping sfx, making sure the previous loop is not repeated.
    // As the looping is a persistant SFX, it doesn't need to be tracked in this
    // class to be stopped when this Toy object is destroyed.
    // ------------------------------------------------------------------------
    private void PlayRandomMusicLoop()
    {
        // Finds a random number to choose which sfx will play, and make sure it's not the same as last time
        int musicIndex;
        // The pick is retried until it differs from the last loop. With three candidates, each try
        // repeats with a chance of one in three. The first pick, against -1, never repeats.
        do
        {
            musicIndex = Random.Range( 1 , MAX_MUSIC_INDEX );
        }
        while ( musicIndex == m_RandomMusicLoopIndex );

        // Set it as the last played music
        m_RandomMusicLoopIndex = musicIndex;

        // For example, index 2 gives "Toys/PP_SFX_Toys_Radio_Loop2".
        string looppingMusicName = "Toys/PP_SFX_Toys_Radio_Loop" + m_RandomMusicLoopIndex;

        // Play it
        AudioManager.Instance.PlayLoopingSFX( LOOPING_AUDIO_TAG, looppingMusicName );
    }


    // ------------------------------------------------------------------------
    // Changes the Radio animation to the looping animation
    // ------------------------------------------------------------------------
    private void PlayLoopingMusicAnimation()
    {
        if ( m_RadioAnimation != null )
        {
            m_RadioAnimation.Play( "play_music" );
        } 
    }


    // ------------------------------------------------------------------------
    // Changes the Radio animation to the channel change animation
    // ------------------------------------------------------------------------
    private void PlayChannelChangeAnimation()
    {
        if ( m_RadioAnimation != null )
        {
            // Without a radio animation the flag stays false, so Update never starts the music
            // loop.
            m_IsChangingChannel = true;
            m_RadioAnimation.Play( "change_channel" );
        }
    }


    // ------------------------------------------------------------------------
    // Stops the Radio animation (both channel change and looping)
    // ------------------------------------------------------------------------
    private void StopRadioAnimation()
    {
        if ( m_RadioAnimation != null )
        {
            m_RadioAnimation.Stop();
        }

        m_IsChangingChannel = false;
    }
}
