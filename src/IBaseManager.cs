using System.Collections;

/// <summary>
/// A game module manager: GameModuleManager runs Init on each after login and Clear when the
/// role leaves.
/// </summary>
public interface IBaseManager
{
    IEnumerator Init();
    void Clear();
}
