using UnityEngine;

/// <summary>
/// Device-level services: the device's unique id, and freeing assets nothing uses any more.
/// </summary>
public class ApplicationManager
{
    private static ApplicationManager instance_;

    public static ApplicationManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new ApplicationManager();
        }
        return instance_;
    }

    public string GetUniqueId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
