using System.Collections.Generic;

/// <summary>
/// A plain object that observers can subscribe to, as Subject is for components.
/// </summary>
public class BaseSubject : ISubject
{
    private readonly List<IObserver> m_Observers = new List<IObserver>();

    public void RegisterObserver(IObserver aObserver)
    {
        if (aObserver != null && !m_Observers.Contains(aObserver))
        {
            m_Observers.Add(aObserver);
        }
    }

    public void UnregisterObserver(IObserver aObserver)
    {
        m_Observers.Remove(aObserver);
    }

    public void NotifyObservers(object args = null)
    {
        foreach (IObserver observer in m_Observers.ToArray())
        {
            observer.OnNotify(this, args);
        }
    }
}
