/// <summary>
/// Remembers the way back into the screens after a battle: the panel path to open again when
/// the battle scene is left.
/// </summary>
public class ReductionManager
{
    private static ReductionManager instance_;

    private JsonValue mReductNaviPath;

    public static ReductionManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new ReductionManager();
        }
        return instance_;
    }

    /// <summary>
    /// Panel names in the order they are opened; null for none.
    /// </summary>
    public void SetReductNaviPath(JsonValue naviPath)
    {
        mReductNaviPath = naviPath;
    }

    public JsonValue GetReductNaviPath()
    {
        return mReductNaviPath;
    }
}
