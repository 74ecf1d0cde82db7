/// <summary>
/// What an entry of the server list's left column opens.
/// </summary>
public enum LeftServerItemType
{
    normalServer,
    recommandServer,
    recentLoginServer,
}
