using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the game's cameras by name. The cameras register themselves (ManagedCamera); "Main" is
/// the camera of the game world and "GUI" the camera of the interface. Without a registered
/// one, the scene's main camera stands for both.
/// </summary>
public class CameraManager : SingletonComponent<CameraManager>
{
    private const string MAIN_CAMERA_NAME = "Main";
    public const string GUI_CAMERA_NAME = "GUI";

    private readonly Dictionary<string, List<Camera>> m_Cameras = new Dictionary<string, List<Camera>>();

    public Camera MainCamera
    {
        get { return GetCamera(MAIN_CAMERA_NAME); }
    }

    public Camera GUICamera
    {
        get { return GetCamera(GUI_CAMERA_NAME); }
    }

    /// <summary>
    /// The camera stands for the name until it is unregistered; a camera of that name registered
    /// before it comes back then.
    /// </summary>
    public void RegisterCamera(string cameraName, Camera camera)
    {
        if (!m_Cameras.ContainsKey(cameraName))
        {
            m_Cameras[cameraName] = new List<Camera>();
        }
        m_Cameras[cameraName].Add(camera);
    }

    public void UnregisterCamera(string cameraName)
    {
        List<Camera> cameras;
        if (m_Cameras.TryGetValue(cameraName, out cameras) && cameras.Count > 0)
        {
            cameras.RemoveAt(cameras.Count - 1);
        }
    }

    private Camera GetCamera(string cameraName)
    {
        List<Camera> cameras;
        Camera camera = m_Cameras.TryGetValue(cameraName, out cameras) ? cameras.FindLast(c => c != null) : null;
        return camera != null ? camera : Camera.main;
    }
}
