/// <summary>
/// How a scene goes back to the one it was entered from: by loading it again, or (storeContent)
/// by showing again the screen kept under it (HTSceneManager.RecoveryUIContext).
/// </summary>
public enum SceneBackUIState
{
    none,
    storeContent,
}
