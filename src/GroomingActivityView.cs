using System.Collections.Generic;

/// <summary>
/// The grooming activity in its plainest form: the dog, its grooming data and the tray of the
/// activity's items, with the background music.
/// </summary>
public class GroomingActivityView : ActivityView
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        SetupActivityData<GroomingActivityData>();
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
    }
}
