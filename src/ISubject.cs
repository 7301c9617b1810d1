using UnityEngine;

/// <summary>
/// This interface must be implemented by all subject classes
/// Only subject classes can Notify Messages
/// </summary>
public interface ISubject
{
    /// <summary>
    /// This method enables an observer to subscribe to this subject
    /// </summary>
    /// <param name="aObserver">the observer</param>
    void RegisterObserver(IObserver aObserver);

    /// <summary>
    /// This method enables an observer to unsubscribe from this subject
    /// </summary>
    /// <param name="aObserver">the observer</param>
    void UnregisterObserver(IObserver aObserver);

    /// <summary>
    /// This method notifies all registered observers by calling back the interface methods
    /// </summary>
    /// <param name="args">any object or null</param>
    void NotifyObservers(object args = null);
}
