// Stand-in for the phone's native full-screen video player, which plays a movie over the game and
// tells a named game object when it ends. There is no decoder: a movie is a blank placeholder of
// Length seconds, timed by the frames; when it ends, the listener object gets OnMovieCompleted.
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

namespace NativeVideo
{
    /// <summary>The native player: one movie at a time.</summary>
    public static class NativeVideoPlayer
    {
        /// <summary>How long a placeholder movie plays, in seconds.</summary>
        public static float Length = 5f;

        private static Runner s_Runner;
        private static float s_PlaybackTime;
        private static bool s_IsPlaying;
        private static bool s_IsPaused;
        private static string s_Listener;

        public static float Alpha { get; set; } = 1f;
        public static float Duration { get { return s_IsPlaying ? Length : 0f; } }
        public static float PlaybackTime { get { return s_PlaybackTime; } }

        /// <summary>The frames' clock for the movie.</summary>
        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                if (!s_IsPlaying || s_IsPaused) return;
                s_PlaybackTime += Time.unscaledDeltaTime;
                if (s_PlaybackTime < Length) return;
                s_IsPlaying = false;
                Engine.Print("[video] ended");
                GameObject listener = GameObject.Find(s_Listener);
                if (listener != null) listener.SendMessage("OnMovieCompleted", SendMessageOptions.DontRequireReceiver);
            }
        }

        public static void Play(string videoPath, string audioPath, string listener)
        {
            if (s_Runner == null)
            {
                var go = new GameObject("NativeVideoPlayer") { hideFlags = HideFlags.HideInHierarchy };
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<Runner>();
            }
            s_Listener = listener;
            s_PlaybackTime = 0f;
            s_IsPlaying = true;
            s_IsPaused = false;
            Engine.Print("[video] play " + videoPath + (string.IsNullOrEmpty(audioPath) ? string.Empty : " with " + audioPath));
        }

        public static void Close()
        {
            if (s_IsPlaying) Engine.Print("[video] close");
            s_IsPlaying = false;
            s_PlaybackTime = 0f;
        }

        public static void Pause() { s_IsPaused = true; }
        public static void Resume() { s_IsPaused = false; }
    }
}
