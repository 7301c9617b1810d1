using UnityEngine;

/// <summary>
/// This interface must be implemented by all observers
/// </summary>
public interface IObserver
{
    /// <summary>
    /// This callback is called when a Notification is fired by the subject
    /// </summary>
    /// <param name="aSubject">the subject that fires off the Notification</param>
    /// <param name="aArgs">any aruments</param>
    void OnNotify(ISubject aSubject, object aArgs);
}
