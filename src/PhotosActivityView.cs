using System.Collections.Generic;

/// <summary>
/// The photos activity in its plainest form: the dog, its photos data and the tray of the
/// activity's items, with the background music.
/// </summary>
public class PhotosActivityView : ActivityView
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        SetupActivityData<PhotosActivityData>();
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
    }
}
