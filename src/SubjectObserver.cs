using System.Collections.Generic;

/// <summary>
/// A subject that also listens to other subjects, passing on what it hears as it sees fit. It
/// listens to the subjects of its list once registered on them.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
    protected List<Subject> m_SubjectsList = new List<Subject>();

    protected virtual void Start()
    {
    }

    public virtual void OnNotify(ISubject aSubject, object aArgs)
    {
    }

    protected void RegisterSubjectsList()
    {
        foreach (Subject subject in m_SubjectsList)
        {
            subject.RegisterObserver(this);
        }
    }
}
