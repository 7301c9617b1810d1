/*
 * Registers the attached Camera with CameraManager under m_CameraName in Awake, and unregisters
 * that name on destroy unless the manager is gone.
 */
using UnityEngine;

/// <summary>
/// Managed camera.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ManagedCamera : MonoBehaviour
{
    public string m_CameraName;

    private void Awake()
    {
        CameraManager.Instance.RegisterCamera(m_CameraName, GetComponent<Camera>());
    }

    private void OnDestroy()
    {
        if (!CameraManager.IsInstanceNull)
        {
            CameraManager.Instance.UnregisterCamera(m_CameraName);
        }
    }
}
