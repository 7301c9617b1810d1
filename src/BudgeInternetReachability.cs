/*
 * Keeps one persistent component that stores whether the internet is reachable and tells
 * subscribers when that stored state changes. Instance creates its GameObject on first access, and
 * Awake keeps the object alive across scene loads. The state is pushed in as a string through
 * InternetIsReachableCallback rather than polled.
 */
using UnityEngine;

public class BudgeInternetReachability : MonoBehaviour
{
    public delegate void OnReacheabiltyChanged(bool isReachable);

    private static BudgeInternetReachability m_Instance;

    private event OnReacheabiltyChanged m_ReachabilityChangedEvents;

    public static BudgeInternetReachability Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("BudgeInternetReachability").AddComponent<BudgeInternetReachability>();
            }

            return m_Instance;
        }
    }

    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }

    /// <summary>
    /// Read live from Unity; it is separate from IsInternetReachable, which only
    /// InternetIsReachableCallback changes.
    /// </summary>
    public NetworkReachability NetworkReachability
    {
        get
        {
            return Application.internetReachability;
        }
    }

    public bool IsInternetReachable { get; private set; }

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        DontDestroyOnLoad(m_Instance.gameObject);

        // Starts unreachable, so the first "true" report counts as a change and fires the event.
        IsInternetReachable = false;
    }

    protected void OnDestroy()
    {
        m_ReachabilityChangedEvents = null;

        StopAllCoroutines();

        // Only the current instance clears the static reference.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public void RegisterCallback(OnReacheabiltyChanged callback)
    {
        // Removing first keeps a callback from being added twice, so it runs once per change
        // however often it is registered.
        m_ReachabilityChangedEvents -= callback;
        m_ReachabilityChangedEvents += callback;
    }

    public void UnRegisterCallback(OnReacheabiltyChanged callback)
    {
        m_ReachabilityChangedEvents -= callback;
    }

    public void InternetIsReachableCallback(string isReachable)
    {
        // Only the exact, case-sensitive "true" means reachable; "True" or "1" read as false, and
        // a null argument throws.
        bool isReachableResult = isReachable.Equals("true");
        if (IsInternetReachable != isReachableResult)
        {
            IsInternetReachable = isReachableResult;

            if( m_ReachabilityChangedEvents != null )
            {
                m_ReachabilityChangedEvents(IsInternetReachable);
            }
        }
    }
}
