using System.Collections.Generic;

/// <summary>
/// Analytics of the movies: watched to the end, or skipped.
/// </summary>
public static class NativeMoviePlayerTelemetry
{
    public static void OnPlaybackCompleted(string videoFileName)
    {
        AlraRa.LogEvent("Movie_Playback_Completed", new Dictionary<string, string> { { "Video", videoFileName } });
    }

    public static void OnPlaybackSkipped(string videoFileName)
    {
        AlraRa.LogEvent("Movie_Playback_Skipped", new Dictionary<string, string> { { "Video", videoFileName } });
    }
}
