using UnityEngine;

/// <summary>
/// A component of which one instance lives, on its own object that survives scene loads. The
/// instance is made on first use unless one is already in the scene.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    private static T m_Instance;

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                T found = FindObjectOfType<T>();
                if (found == null)
                {
                    found = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                found.Register();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Makes sure the instance exists.
    /// </summary>
    public static void PrewarmInstance()
    {
        T instance = Instance;
    }

    protected virtual void Awake()
    {
        Register();
    }

    private void Register()
    {
        if (m_Instance == null)
        {
            m_Instance = (T)this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Called once, when this becomes the instance.
    /// </summary>
    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Drops what the instance holds.
    /// </summary>
    public virtual void Clear()
    {
    }

    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
}
