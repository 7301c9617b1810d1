using UnityEngine;


// ------------------------------------------------------------------------
// class behaviour for toy guitar
// ------------------------------------------------------------------------
public class ToyGuitarBehaviour : TappableToyBehaviour
{
    // ------------------------------------------------------------------------
    // Private Members
    // ------------------------------------------------------------------------
    // Flag to control when the guitar sfx is playing

    private bool m_IsPlayingGuitarSFX = false;

    /// <summary>
    /// Holds the name returned by PlayRandomSFX, so this exact clip can be polled and stopped. It
    /// is empty while no guitar clip is active.
    /// </summary>
    private string m_RandomGuitarSFXName = string.Empty;

    // ------------------------------------------------------------------------
    // Start method. Called on object instantiation
    // ------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // Stops the background music so the guitar clips are heard alone. The activity view also
        // disables background music when the guitar is created.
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

        // The end of a clip is found by polling: when the sound has stopped but the vibration is
        // still playing, both are ended.
        if ( m_IsPlayingGuitarSFX && 
             gameObject.GetComponent<Animation>() != null && 
             gameObject.GetComponent<Animation>().isPlaying && 
            !AudioManager.Instance.IsSFXPlaying( m_RandomGuitarSFXName ) )
        {
            // StopGuitarSFX clears the playing flag first. StopAnimation skips the Stop call while
            // that flag is set.
            StopGuitarSFX();
            StopAnimation();
        }
    }


    // ------------------------------------------------------------------------
    // OnDestroy method. Called on object destroy
    // ------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // StopGuitarSFX checks for AudioManager itself, so it can run during teardown even after
        // base.OnDestroy.
        StopGuitarSFX();
    }


    // ------------------------------------------------------------------------
    // Plays the guitar audio related to the toy
    // ------------------------------------------------------------------------
    protected override void PlayAudio()
    {
        base.PlayAudio();
        PlayGuitarSFX();
    }


    // ------------------------------------------------------------------------
    // Stops Audio. For guitar, it's the guitar audio.
    // ------------------------------------------------------------------------
    protected override void StopAudio()
    {
        base.StopAudio();
        StopGuitarSFX();
    }


    // ------------------------------------------------------------------------
    // Plays the toy animation. For guitar, animation is only the vibration.
    // ------------------------------------------------------------------------
    protected override void PlayAnimation()
    {
        base.PlayAnimation();

        // Does not restart the vibration while it is already playing.
        if ( gameObject.GetComponent<Animation>() != null && !gameObject.GetComponent<Animation>().isPlaying )
        {
            gameObject.GetComponent<Animation>().Play();
        }
    }


    // ------------------------------------------------------------------------
    // Stops the toy animation if it's not playing SFX.
    // ------------------------------------------------------------------------
    protected override void StopAnimation()
    {
        base.StopAnimation();

        // The vibration keeps running as long as a guitar clip is active.
        if ( gameObject.GetComponent<Animation>() != null && !m_IsPlayingGuitarSFX )
        {
            gameObject.GetComponent<Animation>().Stop();
        }
    }


    // ------------------------------------------------------------------------
    // Plays a random guitar sfx
    // ------------------------------------------------------------------------
    private void PlayGuitarSFX()
    {
        // A random variant is chosen from "Toys/PP_SFX_GuitarSfx" with the bounds 1 and 3.
        m_RandomGuitarSFXName = AudioManager.Instance.PlayRandomSFX( "Toys/PP_SFX_GuitarSfx" , 1 , 3 );
        m_IsPlayingGuitarSFX = true;
    }


    // ------------------------------------------------------------------------
    // Stops the current guitar SFX, if any.
    // ------------------------------------------------------------------------
    private void StopGuitarSFX()
    {
        if ( !AudioManager.IsInstanceNull )
        {
            AudioManager.Instance.StopSFX( m_RandomGuitarSFXName );
        }

        m_IsPlayingGuitarSFX = false;
        m_RandomGuitarSFXName = string.Empty;
    }


    // ------------------------------------------------------------------------
    // Set the toy behaviour when a touch is ended. This toy will only call
    // the base touch if the sounds are not playing, as it has only one "play".
    // ------------------------------------------------------------------------
    public override void OnTouchEnded( TouchEvent evt )
    {
        // Tapping again is ignored while the flag is set or the last clip is still audible, so
        // only one strum plays at a time.
        if ( !m_IsPlayingGuitarSFX && !AudioManager.Instance.IsSFXPlaying( m_RandomGuitarSFXName ) )
        {
            base.OnTouchEnded( evt );
        }
    }
}
