using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the last red-dot state broadcast on "notif_ui" for each navigation id, and the buttons
/// closed by "close_button" and not opened again, so a screen built later can read the dots and
/// closings raised before it existed.
/// </summary>
public class NotifyContext : IBaseManager
{
    private static NotifyContext instance_ = null;

    private Dictionary<int, bool> mNotifyMap = new Dictionary<int, bool>();
    private HashSet<int> mClosedButtons = new HashSet<int>();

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
        EventNotificationCenter.GetInstance().AddListener<int>("close_button", OnCloseButton);
        EventNotificationCenter.GetInstance().AddListener<int>("open_button", OnOpenButton);
        yield return 0;
    }

    public void Clear()
    {
        EventNotificationCenter.GetInstance().RemoveListener<int, bool>("notif_ui", OnNotify);
        EventNotificationCenter.GetInstance().RemoveListener<int>("close_button", OnCloseButton);
        EventNotificationCenter.GetInstance().RemoveListener<int>("open_button", OnOpenButton);
        mNotifyMap.Clear();
        mClosedButtons.Clear();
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

    private void OnCloseButton(int navId)
    {
        mClosedButtons.Add(navId);
    }

    private void OnOpenButton(int navId)
    {
        mClosedButtons.Remove(navId);
    }

    public bool GetButtonIsClosed(int navId)
    {
        return mClosedButtons.Contains(navId);
    }
}
