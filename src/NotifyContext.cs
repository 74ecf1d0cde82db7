using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the last red-dot state broadcast on "notif_ui" for each navigation id, so a screen
/// built later can read the dots raised before it existed.
/// </summary>
public class NotifyContext : IBaseManager
{
    private static NotifyContext instance_ = null;

    private Dictionary<int, bool> mNotifyMap = new Dictionary<int, bool>();

    public static NotifyContext GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new NotifyContext();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", OnNotify);
        yield return 0;
    }

    public void Clear()
    {
        EventNotificationCenter.GetInstance().RemoveListener<int, bool>("notif_ui", OnNotify);
        mNotifyMap.Clear();
    }

    private void OnNotify(int navId, bool isOpen)
    {
        mNotifyMap[navId] = isOpen;
    }

    public bool GetNotifyIsOpen(int navId)
    {
        bool isOpen;
        return mNotifyMap.TryGetValue(navId, out isOpen) && isOpen;
    }
}
