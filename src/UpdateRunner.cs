using System;
using UnityEngine;

/// <summary>
/// Calls its subscribers once a frame, for code that is not a component. The runner object makes
/// itself on the first subscription and lives through scene loads.
/// </summary>
public class UpdateRunner : MonoBehaviour
{
    private static UpdateRunner m_Instance;
    private static event Action m_UpdateCallback;

    public static event Action UpdateCallback
    {
        add
        {
            if (m_Instance == null)
            {
                var runner = new GameObject("UpdateRunner");
                DontDestroyOnLoad(runner);
                m_Instance = runner.AddComponent<UpdateRunner>();
            }
            m_UpdateCallback += value;
        }
        remove
        {
            m_UpdateCallback -= value;
        }
    }

    private void Update()
    {
        if (m_UpdateCallback != null)
        {
            m_UpdateCallback();
        }
    }
}
