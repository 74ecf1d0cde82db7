using UnityEngine;

/// <summary>
/// The battle scene's cameras, set in the scene; the instance is the one last awoken.
/// </summary>
public class CameraManager : MonoBehaviour
{
    private static CameraManager instance_;

    public GameObject cameraNode;
    public Camera camera3D;
    public Camera battleUICamera;
    public Camera flickerCamera;

    public static CameraManager GetInstance()
    {
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
    }

    void OnDestroy()
    {
        if (instance_ == this)
            instance_ = null;
    }
}
