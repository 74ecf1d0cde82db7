/// <summary>
/// Progress of the common asset bundles, loaded before the game starts. The views here come from
/// the Resources folder: there are no bundles to load, so the common resources are ready at once.
/// </summary>
public class ABCache
{
    public int GetCommonAbIndex()
    {
        return 0;
    }

    public int GetCommonABCount()
    {
        return 0;
    }

    public bool IsLoadCommonResFinish()
    {
        return GetCommonAbIndex() >= GetCommonABCount();
    }
}
