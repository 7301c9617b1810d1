/// <summary>
/// A subject that also listens to other subjects, passing on what it hears as it sees fit.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
    protected virtual void Start()
    {
    }

    public virtual void OnNotify(ISubject aSubject, object aArgs)
    {
    }
}
