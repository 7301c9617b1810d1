using System.Collections.Generic;

/// <summary>
/// The food activity in its plainest form: the dog, its food data and the tray of the
/// activity's items, with the background music.
/// </summary>
public class FoodActivityView : ActivityView
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        SetupActivityData<FoodActivityData>();
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
    }
}
