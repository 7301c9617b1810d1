// Stand-in for the Unity engine: legacy animation. An Animation holds named clip states; playing
// ones advance with the scaled frame time after Update, a clip that does not loop stops after its
// length, and a clip's curves are sampled into the members they name. Each Play prints an [anim]
// line. A disabled Animation is frozen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>A key of a curve: time, value and the slopes into and out of it.</summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    /// <summary>A value over time: Hermite segments between keys, held flat outside them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
        }

        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent) || dt <= 0f) return a.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    /// <summary>An animation clip: a length (1 s unless set or given by its curves) and curves bound to members.</summary>
    public class AnimationClip : Object
    {
        internal readonly List<(string path, Type type, string property, AnimationCurve curve)> m_Curves = new List<(string, Type, string, AnimationCurve)>();
        internal float m_Length = -1f;

        public WrapMode wrapMode { get; set; }

        public float length
        {
            get
            {
                if (m_Length >= 0f) return m_Length;
                if (m_Curves.Count == 0) return 1f;
                return m_Curves.Max(c => c.curve.length > 0 ? c.curve.keys[c.curve.length - 1].time : 0f);
            }
        }
    }

    /// <summary>The play state of one clip in an Animation.</summary>
    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal WrapMode m_WrapMode;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get; set; }
        public float length { get { return clip.length; } }

        public WrapMode wrapMode
        {
            get
            {
                if (m_WrapMode != WrapMode.Default) return m_WrapMode;
                if (clip.wrapMode != WrapMode.Default) return clip.wrapMode;
                return m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : WrapMode.Once;
            }
            set { m_WrapMode = value; }
        }

        /// <summary>The time within the clip, after wrapping.</summary>
        internal float ClipTime()
        {
            float len = length;
            if (len <= 0f) return 0f;
            switch (wrapMode)
            {
                case WrapMode.Loop: return Mathf.Repeat(time, len);
                case WrapMode.PingPong: return Mathf.PingPong(time, len);
                default: return Mathf.Clamp(time, 0f, len);
            }
        }
    }

    /// <summary>Legacy animation: named clips, one playing at a time.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private WrapMode m_WrapMode;
        [SerializeField] private bool m_PlayAutomatically = true;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        private readonly List<AnimationState> m_States = new List<AnimationState>();
        private bool m_Started;

        /// <summary>The default clip.</summary>
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

        public bool isPlaying { get { return States().Any(s => s.enabled); } }

        public AnimationState this[string name] { get { return States().FirstOrDefault(s => s.name == name); } }

        public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }

        /// <summary>The states of the clips, made on first use (serialized clips are kept by the object).</summary>
        private List<AnimationState> States()
        {
            if (m_Clip != null && !m_Clips.Contains(m_Clip)) m_Clips.Insert(0, m_Clip);
            foreach (AnimationClip c in m_Clips)
            {
                if (c != null && !m_States.Any(s => s.clip == c)) m_States.Add(new AnimationState { m_Owner = this, clip = c, name = c.name });
            }
            return m_States;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            if (!m_Clips.Contains(clip)) m_Clips.Add(clip);
            m_States.Add(new AnimationState { m_Owner = this, clip = clip, name = newName });
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public bool Play()
        {
            return m_Clip != null && Play(States().First(s => s.clip == m_Clip).name);
        }

        /// <summary>
        /// Plays the named clip from the state's time and stops (rewinds) the others. A state is at
        /// its start unless the caller set its time, as for playing a clip backwards from its end.
        /// </summary>
        public bool Play(string animation)
        {
            m_Started = true;
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState other in m_States)
            {
                if (other != state) Stop(other);
            }
            state.enabled = true;
            Engine.Print("[anim] play " + animation + " on " + name);
            Sample(state);
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in States()) StopPlaying(state);
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null) StopPlaying(state);
        }

        /// <summary>A stop the game asks for, printed when the clip was playing.</summary>
        private void StopPlaying(AnimationState state)
        {
            if (state.enabled) Engine.Print("[anim] stop " + state.name + " on " + name);
            Stop(state);
        }

        private static void Stop(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }

        /// <summary>After Update: enabled animations on active objects play automatically once, then playing states advance.</summary>
        internal static void Advance()
        {
            foreach (Animation anim in Engine.FindObjects(typeof(Animation)).Cast<Animation>().ToArray())
            {
                if (!anim.m_Started)
                {
                    anim.m_Started = true;
                    if (anim.m_PlayAutomatically && anim.m_Clip != null) anim.Play();
                    continue;
                }
                foreach (AnimationState state in anim.m_States.Where(s => s.enabled).ToArray())
                {
                    state.time += Time.deltaTime * state.speed;
                    WrapMode mode = state.wrapMode;
                    bool ends = mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
                    if (ends && (state.speed >= 0f ? state.time >= state.length : state.time <= 0f))
                    {
                        state.time = state.speed >= 0f ? state.length : 0f;
                        anim.Sample(state);
                        Stop(state);
                        continue;
                    }
                    anim.Sample(state);
                }
            }
        }

        /// <summary>Writes the clip's curves, at the state's time, into the members they are bound to.</summary>
        private void Sample(AnimationState state)
        {
            float t = state.ClipTime();
            foreach (var c in state.clip.m_Curves)
            {
                Transform target = string.IsNullOrEmpty(c.path) ? transform : transform.Find(c.path);
                Component component = target != null ? target.GetComponent(c.type) : null;
                if (component != null) SetMember(component, c.property, c.curve.Evaluate(t));
            }
        }

        private static void SetMember(object target, string path, float value)
        {
            string[] parts = path.Split('.');
            string member = parts[0];
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanRead && p.CanWrite)
                {
                    p.SetValue(target, Assign(p.GetValue(target), parts, value));
                    return;
                }
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Assign(f.GetValue(target), parts, value));
                    return;
                }
            }
        }

        /// <summary>The member's new value: the number itself, or a struct with one field (x, y, z, w, r, g, b, a) replaced.</summary>
        private static object Assign(object current, string[] parts, float value)
        {
            if (parts.Length < 2 || current == null)
            {
                return current is int ? (object)Mathf.RoundToInt(value) : current is bool ? (object)(value != 0f) : value;
            }
            FieldInfo field = current.GetType().GetField(parts[1]);
            if (field != null) field.SetValue(current, Convert.ChangeType(value, field.FieldType));
            return current;
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The host's set-up of placeholder clips, which have no data to give their length.</summary>
    public static class Clips
    {
        public static void SetLength(AudioClip clip, float seconds) { clip.length = seconds; }
    }
}
