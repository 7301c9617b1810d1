using UnityEngine;

/// <summary>
/// A component that listens to subjects.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
    protected virtual void Start()
    {
    }

    public virtual void OnNotify(ISubject aSubject, object aArgs)
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
