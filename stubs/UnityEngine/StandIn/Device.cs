// Stand-in for the Unity engine's device: the time since the device booted, which a game asks its
// native side for (Unity itself has no call for it). It runs in real time, like the device clock.
using System;
using System.Diagnostics;

namespace UnityEngine.StandIn
{
    /// <summary>The device's uptime: this machine's own, unless the host sets it at start (a restarted device).</summary>
    public static class Device
    {
        private static readonly Stopwatch s_SinceStart = Stopwatch.StartNew();
        private static long s_UptimeAtStart = Environment.TickCount64;

        /// <summary>Milliseconds since the device booted.</summary>
        public static long UptimeMilliseconds
        {
            get { return s_UptimeAtStart + s_SinceStart.ElapsedMilliseconds; }
        }

        /// <summary>Sets the uptime now, in seconds.</summary>
        public static void SetUptime(double seconds)
        {
            s_UptimeAtStart = (long)(seconds * 1000.0) - s_SinceStart.ElapsedMilliseconds;
        }
    }
}
