using System.Collections.Generic;

/// <summary>
/// Keeps the module managers that are live: each adds itself on Init and removes itself on Clear.
/// </summary>
public class MonitorManager
{
    private static MonitorManager instance_;
    private List<IBaseManager> managers_ = new List<IBaseManager>();

    public static MonitorManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new MonitorManager();
        }
        return instance_;
    }

    public void Add(IBaseManager manager)
    {
        if (!managers_.Contains(manager))
        {
            managers_.Add(manager);
        }
    }

    public void Remove(IBaseManager manager)
    {
        managers_.Remove(manager);
    }
}
