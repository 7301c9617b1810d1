using UnityEngine;

/// <summary>
/// The action button over the movie: its press tells the movie view to run the movie's action.
/// </summary>
public class NativeMoviePlayerActionComponent : NativeMoviePlayerComponent
{
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        if (m_Button != null && m_Button.IsFired(subject, args))
        {
            GameObject.Find("NativeMoviePlayer").SendMessage("OnActionFired");
        }
    }
}
