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

    private readonly Dictionary<string, Camera> m_Cameras = new Dictionary<string, Camera>();

    public Camera MainCamera
    {
        get { return GetCamera(MAIN_CAMERA_NAME); }
    }

    public Camera GUICamera
    {
        get { return GetCamera(GUI_CAMERA_NAME); }
    }

    public void RegisterCamera(string cameraName, Camera camera)
    {
        m_Cameras[cameraName] = camera;
    }

    public void UnregisterCamera(string cameraName)
    {
        m_Cameras.Remove(cameraName);
    }

    private Camera GetCamera(string cameraName)
    {
        Camera camera;
        if (m_Cameras.TryGetValue(cameraName, out camera) && camera != null)
        {
            return camera;
        }
        return Camera.main;
    }
}
