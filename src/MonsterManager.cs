using System.Collections;

/// <summary>
/// Module manager in the load list; no caller reads any state from it yet, so it holds none.
/// </summary>
public class MonsterManager : IBaseManager
{
    private static MonsterManager instance_ = null;

    public static MonsterManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new MonsterManager();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        yield return 0;
    }

    public void Clear()
    {
    }
}
