/*
 * Plays every sound through AudioSource components on one object, which the first read of Instance
 * creates and keeps across scene loads. Music, voice-over, UI and toy sounds each reuse one source
 * made in Awake. Effects get a source per name, created on first play and kept, and looping
 * effects get a source per tag, destroyed when that tag is stopped. Path-based calls load their
 * clip from Resources on every call. The effect mute flag reaches every source except music and
 * voice-over, both when it is set and each time a later play reuses a source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on its channels: music, sound effects (tracked by name, the last
/// segment of their path), looping effects (by tag), voice-overs, UI sounds and the toy channel.
/// Music loads from Resources "Audio/Music/&lt;path&gt;", effects from "Audio/SFX/&lt;path&gt;",
/// voice-overs from "Audio/VO/&lt;path&gt;".
/// Lives on its own object that survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private const string SFX_RESOURCES_PATH = "Audio/SFX/";
    private const string VO_RESOURCES_PATH = "Audio/VO/";
    private const string MUSIC_RESOURCES_PATH = "Audio/Music/";
    /// <summary>
    /// The fade lowers the volume linearly over half a second, so at 0.25 s it is at half.
    /// </summary>
    private const float MUSIC_FADE_DURATION = 0.5f;

    private static AudioManager m_Instance;

    private AudioSource m_MusicSource;
    private AudioSource m_VOSource;
    private AudioSource m_UISource;
    private AudioSource m_ToySource;
    /// <summary>
    /// Named effects, keyed by the last path segment or by clip name. An effect played by path and
    /// a clip of the same name share one source, so the later play replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, AudioSource> m_SFXSources = new Dictionary<string, AudioSource>();
    private readonly Dictionary<string, AudioSource> m_LoopingSources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Remembered so that each later play on an effect, looping, UI or toy source applies the
    /// current mute.
    /// </summary>
    private bool m_IsSFXMuted;
    private bool m_IsVOEnabled = true;

    public static bool IsInstanceNull
    {
        // Reading Instance would create a manager; this checks for one without doing so.
        get { return m_Instance == null; }
    }

    public static AudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                var managerObject = new GameObject("AudioManager");
                DontDestroyOnLoad(managerObject);
                // AddComponent runs Awake at once, so the fixed sources exist before Instance
                // returns.
                m_Instance = managerObject.AddComponent<AudioManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The channel of the toys' music, whose play position the toys read.
    /// </summary>
    public AudioSource ToySFXAudiosource
    {
        get { return m_ToySource; }
    }

    private void Awake()
    {
        m_MusicSource = gameObject.AddComponent<AudioSource>();
        m_MusicSource.loop = true;
        m_VOSource = gameObject.AddComponent<AudioSource>();
        m_UISource = gameObject.AddComponent<AudioSource>();
        m_ToySource = gameObject.AddComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        // Only the registered manager clears the field; the next read of Instance then builds a
        // new one.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #region Music
    /// <summary>
    /// Loops the music at the path, unless it already plays.
    /// </summary>
    public void PlayMusic(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(MUSIC_RESOURCES_PATH + path);
        // Resources.Load returns the same clip object for the same path, so asking for the playing
        // track again does not restart it. A stopped source or a different track starts from the
        // beginning.
        if (m_MusicSource.clip != clip || !m_MusicSource.isPlaying)
        {
            m_MusicSource.clip = clip;
            m_MusicSource.Play();
        }
    }

    public void StopMusic(bool fadeOut = true)
    {
        // With no track playing there is nothing to fade, so the source stops at once.
        if (fadeOut && m_MusicSource.isPlaying)
        {
            StartCoroutine(FadeOutMusic());
        }
        else
        {
            m_MusicSource.Stop();
        }
    }

    private IEnumerator FadeOutMusic()
    {
        float volume = m_MusicSource.volume;
        // Unscaled time lets the fade finish while the game's time scale is 0.
        for (float t = 0f; t < MUSIC_FADE_DURATION; t += Time.unscaledDeltaTime)
        {
            m_MusicSource.volume = volume * (1f - t / MUSIC_FADE_DURATION);
            yield return null;
        }
        m_MusicSource.Stop();
        // The volume is restored after stopping, so the next track starts at the volume the fade
        // began from.
        m_MusicSource.volume = volume;
    }

    public void MuteMusic(bool isMuted)
    {
        m_MusicSource.mute = isMuted;
    }
    #endregion

    #region Sound effects
    private static AudioClip LoadSFX(string path)
    {
        return Resources.Load<AudioClip>(SFX_RESOURCES_PATH + path);
    }

    /// <summary>
    /// Plays the effect at the path after the delay, at the volume.
    /// </summary>
    public void PlaySFX(string path, bool loop = false, float delay = 0f, float volume = 1f)
    {
        // The effect's name picks the source, and its full path picks the clip.
        PlaySFX(PuppyPalaceSFXs.GetSFXName(path), LoadSFX(path), loop, delay, volume);
    }

    public void PlaySFX(AudioClip clip)
    {
        if (clip != null)
        {
            PlaySFX(clip.name, clip, false, 0f, 1f);
        }
    }

    private void PlaySFX(string sfxName, AudioClip clip, bool loop, float delay, float volume)
    {
        AudioSource source;
        // The first play of a name adds a source that stays for the manager's life.
        if (!m_SFXSources.TryGetValue(sfxName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            m_SFXSources[sfxName] = source;
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.mute = m_IsSFXMuted;
        if (delay > 0f)
        {
            // The clip is set now but plays after the delay in scaled time, so IsSFXPlaying
            // returns false until then.
            StartCoroutine(PlayAfter(source, delay));
        }
        else
        {
            source.Play();
        }
    }

    private static IEnumerator PlayAfter(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        source.Play();
    }

    /// <summary>
    /// Plays one of the effects prefix+min to prefix+max, chosen at random, and returns its name.
    /// </summary>
    public string PlayRandomSFX(string pathPrefix, int min, int max)
    {
        // Random.Range excludes its integer maximum, so max + 1 lets max be picked: prefix "X"
        // with 1 and 3 picks X1, X2 or X3.
        string path = pathPrefix + Random.Range(min, max + 1);
        PlaySFX(path);
        return PuppyPalaceSFXs.GetSFXName(path);
    }

    public bool IsSFXPlaying(string sfxName)
    {
        AudioSource source;
        return sfxName != null && m_SFXSources.TryGetValue(sfxName, out source) && source.isPlaying;
    }

    public void StopSFX(string sfxName)
    {
        AudioSource source;
        if (sfxName != null && m_SFXSources.TryGetValue(sfxName, out source))
        {
            source.Stop();
        }
    }

    public void PauseSFX()
    {
        // Only named effects pause; looping, UI, toy, music and voice-over sources keep playing.
        foreach (AudioSource source in m_SFXSources.Values)
        {
            source.Pause();
        }
    }

    public void ResumeSFX()
    {
        foreach (AudioSource source in m_SFXSources.Values)
        {
            source.UnPause();
        }
    }

    public void MuteSFX(bool isMuted)
    {
        m_IsSFXMuted = isMuted;
        // Covers every source on the object except music and voice-over, including the looping, UI
        // and toy sources.
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            if (source != m_MusicSource && source != m_VOSource)
            {
                source.mute = isMuted;
            }
        }
    }

    /// <summary>
    /// Loops the effect at the path under the tag, replacing what the tag played.
    /// </summary>
    public void PlayLoopingSFX(string tag, string path)
    {
        AudioSource source;
        // Each tag keeps one source, so playing the tag again swaps the clip and restarts it.
        if (!m_LoopingSources.TryGetValue(tag, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.loop = true;
            m_LoopingSources[tag] = source;
        }
        source.clip = LoadSFX(path);
        source.mute = m_IsSFXMuted;
        source.Play();
    }

    public void StopLoopingSFX(string tag)
    {
        AudioSource source;
        if (m_LoopingSources.TryGetValue(tag, out source))
        {
            source.Stop();
            m_LoopingSources.Remove(tag);
            // The source is removed and destroyed, so the tag's next play builds a fresh one.
            Destroy(source);
        }
    }

    public void PauseAllLoopingSFX()
    {
        foreach (AudioSource source in m_LoopingSources.Values)
        {
            source.Pause();
        }
    }

    public void PlayAllLoopingSFX()
    {
        foreach (AudioSource source in m_LoopingSources.Values)
        {
            source.UnPause();
        }
    }

    public void PlayUISFX(AudioClip clip, bool isOneShot)
    {
        m_UISource.mute = m_IsSFXMuted;
        if (isOneShot)
        {
            // A one-shot plays over whatever the UI source is playing; otherwise the new clip
            // replaces it.
            m_UISource.PlayOneShot(clip);
        }
        else
        {
            m_UISource.clip = clip;
            m_UISource.Play();
        }
    }
    #endregion

    #region Voice-overs
    /// <summary>
    /// Plays the voice-over at the path, unless voice-overs are off.
    /// </summary>
    public void PlayVOSFX(string path)
    {
        // A call made while voice-overs are off is dropped, not held for later.
        if (m_IsVOEnabled)
        {
            m_VOSource.clip = Resources.Load<AudioClip>(VO_RESOURCES_PATH + path);
            m_VOSource.Play();
        }
    }

    public bool IsVOSFXPlaying()
    {
        return m_VOSource.isPlaying;
    }

    public void StopVOSFX()
    {
        m_VOSource.Stop();
    }

    public void PauseVOSFX()
    {
        m_VOSource.Pause();
    }

    public void ResumeVOSFX()
    {
        m_VOSource.UnPause();
    }

    /// <summary>
    /// Turning voice-overs off stops the one playing.
    /// </summary>
    public void EnableVO(bool isEnabled)
    {
        m_IsVOEnabled = isEnabled;
        if (!isEnabled)
        {
            m_VOSource.Stop();
        }
    }
    #endregion

    #region Toys
    public void PlayToySFX(AudioClip clip)
    {
        m_ToySource.clip = clip;
        m_ToySource.mute = m_IsSFXMuted;
        m_ToySource.Play();
    }

    public void StopToySFX()
    {
        m_ToySource.Stop();
    }

    public void PauseToySFX()
    {
        m_ToySource.Pause();
    }

    public void ResumeToySFX()
    {
        m_ToySource.UnPause();
    }
    #endregion
}
