using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each mechanism subscribes to UpdateRunner.UpdateCallback on first use and unsubscribes itself
/// when idle. Its flag keeps it from being added twice, which would run it twice per update.
/// </summary>
public static class DelayCall
{
    private const int DEFAULT_QUEUE_SIZE = 5;

    private static bool m_DelayedSubscribed = false;

    private static DelayedDelegate m_QueuedDelayedInvoke;
    private static DelayedDelegate m_DelayedInvoke;

    public delegate void DelayedDelegate();

    /// <summary>
    /// Delay a call by one frame.
    /// Args are left out because you can't guarantee the instance will still be alive when the call is invoked.
    /// </summary>
    public static void ByOneFrame(DelayedDelegate callback)
    {
        // Callbacks combine into one multicast delegate, so adding the same callback twice runs it
        // twice.
        m_QueuedDelayedInvoke += callback;

        if (!m_DelayedSubscribed)
        {
            UpdateRunner.UpdateCallback += InvokeDelayedCalls;
            m_DelayedSubscribed = true;
        }
    }

    /// <summary>
    /// This is a value type. Every change must be written back into m_TimeDelayedCalls, because
    /// editing a copy alone has no effect.
    /// </summary>
    private struct TimeDelayedCall
    {
        public float SecondsRemaining;
        public bool IsComplete;
        public int ID;

        private string m_TargetName;
        /// <summary>
        /// A short counter wraps after 32767 to -32768, so IDs repeat after 65536 calls.
        /// </summary>
        private static short m_NextID;
        private DelayedDelegate m_Callback;

        public TimeDelayedCall(float seconds, DelayedDelegate callback)
        {
            SecondsRemaining = seconds;
            m_Callback = callback;
            IsComplete = false;
            m_TargetName = "[Non-Debug Build]";
            ID = m_NextID;
            m_NextID++;
        }

        public void SetCallback(DelayedDelegate callback)
        {
            // A null argument keeps the current delegate.
            if (callback != null)
            {
                m_Callback = callback;
            }
        }

        /// <summary>
        /// Updates the time 
        /// </summary>
        public void Tick(float delta)
        {
            if (!IsComplete)
            {
                SecondsRemaining -= delta;
                // Uses <= 0, so a length of zero or less fires on the first tick.
                if (SecondsRemaining <= 0)
                {
                    try
                    {
                        m_Callback();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError("Unable to invoke delayed call '" + m_TargetName + "' as an exception was thrown");
                        Debug.LogException(e);
                    }

                    // The entry completes even when the callback threw, so it never fires twice,
                    // and the delegate reference is dropped.
                    m_Callback = null;
                    IsComplete = true;
                }
            }
        }
    }

    static List<TimeDelayedCall> m_TimeDelayedCalls = new List<TimeDelayedCall>(DEFAULT_QUEUE_SIZE);
    static bool m_TimedCallsUpdateSubscribed = false;
    
    /// <summary>
    /// Delay a call by a second amount.
    /// Args are left out because you can't guarantee the instance will still be alive when the call is invoked.
    /// </summary>
    public static int BySeconds(float length, DelayedDelegate callback)
    {
        TimeDelayedCall call = new TimeDelayedCall();
        bool wasAddedToReusedCallEntry = false;
        // Reuses the first complete entry rather than growing the list. A reused entry takes a new
        // ID, so cancelling a finished call never cancels the new one.
        for (var i = 0; i < m_TimeDelayedCalls.Count; i++)
        {
            call = m_TimeDelayedCalls[i];
            if (call.IsComplete)
            {
                call = new TimeDelayedCall(length, callback);
                wasAddedToReusedCallEntry = true;
                // Write back, since call is a copy.
                m_TimeDelayedCalls[i] = call;
                break;
            }
        }
        //could not find a spot lets add another
        if (!wasAddedToReusedCallEntry)
        {
            call = new TimeDelayedCall(length, callback);
            m_TimeDelayedCalls.Add(call);
        }

        if (!m_TimedCallsUpdateSubscribed)
        {
            m_TimedCallsUpdateSubscribed = true;
            UpdateRunner.UpdateCallback += TimedCallsUpdate;
        }
        return call.ID;
    }

    /// <summary>
    /// Cancels a request using the ID returned when requested
    /// </summary>
    /// <param name="callID">The id of the request that you would like to be removed</param>
    /// <returns>false if a matching request could not be found</returns>
    public static bool CancelWithID(int callID)
    {
        for (var i = 0; i < m_TimeDelayedCalls.Count; i++)
        {
            var call = m_TimeDelayedCalls[i];
            // Only active entries match, so a finished or already cancelled ID returns false. The
            // cancelled entry becomes free for reuse.
            if (!call.IsComplete && call.ID == callID)
            {
                call.IsComplete = true;
                m_TimeDelayedCalls[i] = call;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles updating all time based delayed calls and unsubscribing itself when complete
    /// </summary>
    static void TimedCallsUpdate()
    {
        bool wasActive = false;
        // Count is re-read on each pass, so entries appended by a callback during this loop are
        // ticked in the same update.
        for (var i = 0; i < m_TimeDelayedCalls.Count; i++)
        {
            var call = m_TimeDelayedCalls[i];
            if (!call.IsComplete)
            {
                // Time.deltaTime is scaled by Time.timeScale, so timers stop while timeScale is
                // zero.
                call.Tick(Time.deltaTime);
                wasActive = true;
            }
            m_TimeDelayedCalls[i] = call;
        }
        // The update that fires the last callback still counts as active, so unsubscribing happens
        // one update later.
        if (!wasActive)
        {
            UpdateRunner.UpdateCallback -= TimedCallsUpdate;
            m_TimedCallsUpdateSubscribed = false;
        }
    }

    /// <summary>
    /// Handles moving the next set of queued callbacks into the next wave of invokes
    /// Manages unsubscribing when there are no items left 
    /// 
    /// This allows for re-entrance prevention.
    /// If a callback creates a delayed call, it should go into the next queue
    /// </summary>
    static void InvokeDelayedCalls()
    {
        // A queued callback runs on the second pass after being queued: one pass moves it out of
        // the queue, the next invokes it. Callbacks queued during invocation land in the fresh
        // queue and run on the following pass.
        if (m_DelayedInvoke != null)
        {
            // Each delegate of the multicast list runs on its own, so one that throws does not stop
            // the rest.
            foreach (DelayedDelegate callback in m_DelayedInvoke.GetInvocationList())
            {
                InvokeCallback(callback);
            }
        }
        m_DelayedInvoke = m_QueuedDelayedInvoke;
        m_QueuedDelayedInvoke = null;
        if (m_DelayedInvoke == null)
        {
            UpdateRunner.UpdateCallback -= InvokeDelayedCalls;
            m_DelayedSubscribed = false;
        }
    }

    /// <summary>
    /// Invokes a delegate in a safe way. Exceptions will be Logged.
    /// </summary>
    /// <param name="callback">The delegate to invoke</param>
    static void InvokeCallback(DelayedDelegate callback)
    {
        try
        {
            callback();
        }
        //MissingReferenceException being what a destroyed UnityObject is treated as after in .NET 4; meaning we need to catch this before the general Exception case.
        catch (UnityEngine.MissingReferenceException ex)
        {
            // On a multicast delegate, Method names only the last method in the invocation list.
            if (callback.Method != null)
                UnityEngine.Debug.LogError("The Unity Object assigned to the callback'" + callback.Method.DeclaringType.Name + ":" + callback.Method.Name + "' Delayed call has been destroyed. Make sure you cancel any requests that you don't need before cleaning up");
            else
                UnityEngine.Debug.LogError("The Unity Object assigned to the callback has been destroyed. Make sure you cancel any requests that you don't need before cleaning up. " + ex);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
