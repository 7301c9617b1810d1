using System.Collections.Generic;

/// <summary>
/// The dress-up activity in its plainest form: the dog, its dress-up data and the tray of the
/// activity's items, with the background music.
/// </summary>
public class DressUpActivityView : ActivityView
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        SetupActivityData<DressUpActivityData>();
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
    }
}
