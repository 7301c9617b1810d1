// Stand-in for the Unity engine: audio. Nothing is heard; a source keeps its clip's play position,
// which advances with the frames (real time, times pitch) until the clip ends, and each Play and
// Stop prints an [audio] line. A paused listener freezes every source.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>The ears of the scene: the master volume and pause.</summary>
    public sealed class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        /// <summary>The master volume; a change prints an [audio] line.</summary>
        public static float volume
        {
            get { return s_Volume; }
            set
            {
                if (value != s_Volume) Engine.Print("[audio] volume " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                s_Volume = value;
            }
        }
        public static bool pause { get; set; }
    }

    /// <summary>Plays a clip, and one-shot clips over it.</summary>
    public sealed class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> s_Sounding = new List<AudioSource>();

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private bool m_Started;
        private readonly List<(AudioClip clip, float time)> m_OneShots = new List<(AudioClip, float)>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        /// <summary>True while the clip or a one-shot sounds (not while paused).</summary>
        public bool isPlaying { get { return !m_Paused && (m_Playing || m_OneShots.Count > 0); } }

        /// <summary>The play position in the clip, in seconds.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f; }
        }

        public void Play()
        {
            m_Started = true;
            if (m_Clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
            Sound();
            Engine.Print("[audio] play " + SceneDump.AssetName(m_Clip) + " on " + name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            m_OneShots.Add((clip, 0f));
            Sound();
            Engine.Print("[audio] play " + SceneDump.AssetName(clip) + " on " + name);
        }

        public void Stop()
        {
            bool was = m_Playing || m_OneShots.Count > 0;
            AudioClip stopped = m_Clip != null ? m_Clip : m_OneShots.Select(o => o.clip).FirstOrDefault();
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShots.Clear();
            s_Sounding.Remove(this);
            if (was) Engine.Print("[audio] stop " + (stopped != null ? SceneDump.AssetName(stopped) : "nothing") + " on " + name);
        }

        public void Pause()
        {
            m_Paused = m_Playing || m_OneShots.Count > 0;
            if (m_Paused) Engine.Print("[audio] pause " + SceneDump.AssetName(m_Clip) + " on " + name);
        }

        public void UnPause()
        {
            if (m_Paused) Engine.Print("[audio] resume " + SceneDump.AssetName(m_Clip) + " on " + name);
            m_Paused = false;
        }

        private void Sound()
        {
            if (!s_Sounding.Contains(this)) s_Sounding.Add(this);
        }

        /// <summary>
        /// The end of a frame: sources on newly active objects play on awake, sounding ones advance
        /// and stop at the end of a clip that does not loop; a disabled source goes quiet.
        /// </summary>
        internal static void Advance()
        {
            foreach (AudioSource source in Engine.FindObjects(typeof(AudioSource)).Cast<AudioSource>().Where(s => !s.m_Started).ToArray())
            {
                source.m_Started = true;
                if (source.m_PlayOnAwake && source.m_Clip != null) source.Play();
            }
            float dt = Time.unscaledDeltaTime;
            foreach (AudioSource source in s_Sounding.ToArray())
            {
                if (source.m_Destroyed || !source.isActiveAndEnabled)
                {
                    source.m_Playing = false;
                    source.m_OneShots.Clear();
                    s_Sounding.Remove(source);
                    continue;
                }
                if (AudioListener.pause || source.m_Paused) continue;
                float step = dt * source.m_Pitch;
                for (int i = source.m_OneShots.Count - 1; i >= 0; i--)
                {
                    var shot = source.m_OneShots[i];
                    if (shot.time + step >= shot.clip.length) source.m_OneShots.RemoveAt(i);
                    else source.m_OneShots[i] = (shot.clip, shot.time + step);
                }
                if (source.m_Playing && source.m_Clip != null)
                {
                    source.m_Time += step;
                    if (source.m_Time >= source.m_Clip.length)
                    {
                        if (source.m_Loop && source.m_Clip.length > 0f)
                        {
                            source.m_Time %= source.m_Clip.length;
                        }
                        else
                        {
                            source.m_Playing = false;
                            source.m_Time = 0f;
                        }
                    }
                }
                if (!source.m_Playing && source.m_OneShots.Count == 0) s_Sounding.Remove(source);
            }
        }
    }
}
