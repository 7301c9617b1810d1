// Stand-in for Umeng's Unity analytics SDK (Umeng.Analytics, which forwards to the Android
// MobclickAgent). Not served by any registry. There is no analytics server: each call prints one
// "[umeng] ..." line.
using UnityEngine.StandIn;

namespace Umeng
{
    /// <summary>The app's session life cycle, as reported to Umeng.</summary>
    public static class Analytics
    {
        /// <summary>The app went to the background: the session pauses.</summary>
        public static void onPause()
        {
            Engine.Print("[umeng] onPause");
        }

        /// <summary>The app came back: the session resumes.</summary>
        public static void onResume()
        {
            Engine.Print("[umeng] onResume");
        }

        /// <summary>The app quits: the session ends and its events are saved.</summary>
        public static void onKillProcess()
        {
            Engine.Print("[umeng] onKillProcess");
        }
    }
}
