// Stand-in for the native device plugin behind Utils: the device's busy spinner, printed as a
// "[spinner] shown" or "[spinner] hidden" line, and the time since the device booted (Unity itself
// has no call for it), in real time like the device clock. The host sets the uptime with --uptime.
using System;
using System.Diagnostics;
using UnityEngine.StandIn;

/// <summary>The device's busy spinner and uptime.</summary>
public static class NativeDevice
{
    private static readonly Stopwatch s_SinceStart = Stopwatch.StartNew();
    private static long s_UptimeAtStart = Environment.TickCount64;

    /// <summary>Shows or hides the busy spinner over the app.</summary>
    public static void ShowSpinner(bool show)
    {
        Engine.Print(show ? "[spinner] shown" : "[spinner] hidden");
    }

    /// <summary>Milliseconds since the device booted.</summary>
    public static long GetUptimeMilliseconds()
    {
        return s_UptimeAtStart + s_SinceStart.ElapsedMilliseconds;
    }

    /// <summary>Sets the uptime now, in seconds.</summary>
    public static void SetUptime(double seconds)
    {
        s_UptimeAtStart = (long)(seconds * 1000.0) - s_SinceStart.ElapsedMilliseconds;
    }
}
