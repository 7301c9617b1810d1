using UnityEngine;

/// <summary>
/// The game's side of the native movie player: scaling, pause and resume, stopping, and whether the
/// last movie was skipped.
/// </summary>
public static class NativeMoviePlayer
{
    private const string MOVIE_PLAYER_OBJECT_NAME = "NativeMoviePlayer";
    private const string PLAY_ACTION = "GO_TO_NATIVE_MOVIE_PLAYER";

    public enum eScaleType
    {
    }

    public static bool LastMovieSkipped { get; set; }

    public static bool IsPlaying
    {
        get { return NativeMoviePlayerWorker_Android.PlaybackTime < NativeMoviePlayerWorker_Android.Duration; }
    }

    /// <summary>
    /// Opens the movie player over the current view with the resource; the callback hears when the
    /// player closes without the movie being skipped or completed.
    /// </summary>
    public static void Play(TelraTia.VideoResources.VideoResource resource, System.Action<string> callback)
    {
        var parameters = new System.Collections.Generic.Dictionary<string, object>
        {
            { NativeMoviePlayerView.VIDEO_RESOURCE_PARAMETER_KEY, resource },
            { NativeMoviePlayerView.CALLBACK_KEY, callback }
        };
        FlowManager.Instance.TriggerAction(PLAY_ACTION, parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    public static void SetScaleType(eScaleType scaleType)
    {
        NativeMoviePlayerWorker_Android.SetScaleType(scaleType);
    }

    public static void Resize()
    {
        NativeMoviePlayerWorker_Android.Resize();
    }

    public static void Pause()
    {
        NativeMoviePlayerWorker_Android.Pause();
    }

    public static void Resume()
    {
        NativeMoviePlayerWorker_Android.Resume();
    }

    /// <summary>
    /// Ends the movie at once, telling the movie view it was skipped, or completed.
    /// </summary>
    public static void Stop(bool skipped)
    {
        NativeMoviePlayerWorker_Android.Close();
        GameObject view = GameObject.Find(MOVIE_PLAYER_OBJECT_NAME);
        if (view != null)
        {
            view.SendMessage(skipped ? "OnMovieSkipped" : "OnMovieCompleted");
        }
    }
}
