/// <summary>
/// When a touch ends, runs the overridable audio and animation hooks, which do nothing here, and
/// then calls UpdatePlayCondition.
/// </summary>
public class TappableToyBehaviour : ToyBehaviour
{
    protected virtual void PlayAudio()
    {

    }

    protected virtual void PlayAnimation()
    {

    }

    protected virtual void StopAnimation()
    {

    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);

        PlayAudio();
        PlayAnimation();

        UpdatePlayCondition();
    }
}
