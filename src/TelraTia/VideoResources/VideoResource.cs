/*
 * Keeps one movie's playback settings as a serialized asset that the movie player reads through
 * read-only properties. Only ViewCount can be changed from outside. Subclasses reach the two file
 * names directly, and GetAudioFileName falls back to the movie's own file name when no audio name
 * is set.
 */
using UnityEngine;

namespace TelraTia.VideoResources
{
    /// <summary>
    /// A movie and how the movie player shows it: its buttons, fades, scaling, and the flow action
    /// that follows it.
    /// </summary>
    public abstract class VideoResource : ScriptableObject
    {
        /// <summary>
        /// Protected, like m_AudioFileName, so subclasses can use it directly; GetAudioFileName
        /// also returns it as the audio fallback.
        /// </summary>
        [SerializeField] protected string m_VideoFileName;
        /// <summary>
        /// Null or empty means the movie's own file name is used as the audio name.
        /// </summary>
        [SerializeField] protected string m_AudioFileName;
        [SerializeField] private string m_OnSkipOrCompleteAction;
        [SerializeField] private int m_ScaleType;
        [SerializeField] private float m_SkipDelay;
        [SerializeField] private float m_FadeInDuration;
        [SerializeField] private float m_FadeOutDuration;
        /// <summary>
        /// The skip button is the only option on by default; every other flag here starts false and
        /// every number starts at zero.
        /// </summary>
        [SerializeField] private bool m_UseSkipButton = true;
        [SerializeField] private bool m_ShowSkipButtonAtStart;
        [SerializeField] private bool m_IsSkipButtonAlwaysVisible;
        [SerializeField] private bool m_UseFullScreenTransparentSkipButton;
        [SerializeField] private bool m_UseActionButton;
        [SerializeField] private bool m_ShowActionButtonAtStart;
        [SerializeField] private bool m_IsActionButtonAlwaysVisible;
        [SerializeField] private bool m_UseNativeControls;
        [SerializeField] private bool m_ShowNativeControlsAtStart;
        [SerializeField] private bool m_AreNativeControlsAlwaysVisible;
        /// <summary>
        /// GetAudioFileName does not read this flag, so it returns a name whether or not a separate
        /// audio file is used.
        /// </summary>
        [SerializeField] private bool m_UseSeparateAudioFile;

        public string VideoFileName { get { return m_VideoFileName; } }
        public string OnSkipOrCompleteAction { get { return m_OnSkipOrCompleteAction; } }
        public int ScaleType { get { return m_ScaleType; } }
        public float SkipDelay { get { return m_SkipDelay; } }
        public float FadeInDuration { get { return m_FadeInDuration; } }
        public float FadeOutDuration { get { return m_FadeOutDuration; } }
        public bool UseSkipButton { get { return m_UseSkipButton; } }
        public bool ShowSkipButtonAtStart { get { return m_ShowSkipButtonAtStart; } }
        public bool IsSkipButtonAlwaysVisible { get { return m_IsSkipButtonAlwaysVisible; } }
        public bool UseFullScreenTransparentSkipButton { get { return m_UseFullScreenTransparentSkipButton; } }
        public bool UseActionButton { get { return m_UseActionButton; } }
        public bool ShowActionButtonAtStart { get { return m_ShowActionButtonAtStart; } }
        public bool IsActionButtonAlwaysVisible { get { return m_IsActionButtonAlwaysVisible; } }
        public bool UseNativeControls { get { return m_UseNativeControls; } }
        public bool ShowNativeControlsAtStart { get { return m_ShowNativeControlsAtStart; } }
        public bool AreNativeControlsAlwaysVisible { get { return m_AreNativeControlsAlwaysVisible; } }
        public bool UseSeparateAudioFile { get { return m_UseSeparateAudioFile; } }

        /// <summary>
        /// How many times the movie was watched to its end.
        /// </summary>
        public int ViewCount { get; set; }

        /// <summary>
        /// The audio file's name, the movie's own when none is set.
        /// </summary>
        protected string GetAudioFileName()
        {
            // For example, with m_AudioFileName empty and m_VideoFileName "intro", this returns
            // "intro"; with m_AudioFileName "intro_en", it returns "intro_en".
            return string.IsNullOrEmpty(m_AudioFileName) ? m_VideoFileName : m_AudioFileName;
        }
    }
}
