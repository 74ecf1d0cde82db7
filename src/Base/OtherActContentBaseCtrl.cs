using UnityEngine;

namespace Base
{
    /// <summary>
    /// Shared part of the themed ("summer") activity content panels: the view, the activity group
    /// and event id the panel asks the server about, and the callback that tells the activity
    /// panel whether the event's tab still has something to claim.
    /// </summary>
    public class OtherActContentBaseCtrl
    {
        protected const string CHINESE_TIME_FORMAT = "yyyy年MM月dd日 HH:mm";
        protected const string OTHER_TIME_FORMAT = "MM/dd/yyyy HH:mm";

        protected LSharpBehavior mBehavior;
        protected ActThemeType_ mOActType;
        /// <summary>
        /// The event id of this panel within its activity group.
        /// </summary>
        protected int apn;
        protected SystemDelegate.BoolIntDelegate mRefreshCallBack;

        public OtherActContentBaseCtrl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// A server time in seconds, written in the server's zone.
        /// </summary>
        protected string GetTimeStr(long time, string format)
        {
            int zone = ActivityDataManager.instance.NetTimeZone;
            if (zone == -100)
            {
                return BJUtility.ConvertLongDateTime(time).ToString(format);
            }
            return BJUtility.ToDataTimeSec(time).AddHours(zone).ToString(format);
        }

        /// <summary>
        /// The event's time window, in the server's zone.
        /// </summary>
        protected string GetTimeRange(JsonValue eventJo)
        {
            return GetTimeStr(eventJo.Get("beginTime").GetLong(), OTHER_TIME_FORMAT) + "-" + GetTimeStr(eventJo.Get("endTime").GetLong(), OTHER_TIME_FORMAT);
        }

        /// <summary>
        /// An item as its name and count, e.g. "Gold x100".
        /// </summary>
        public static string GetItemText(KnapsackItem item)
        {
            return KnapsackManager.GetInstance().GetItemName(item.GetItemType()) + " x" + item.GetNum();
        }

        /// <summary>
        /// A command about this panel's event (23012 asks for it, 23013 acts on it); the caller adds
        /// its own fields and sends it.
        /// </summary>
        protected SocketNetCommand EventCommand(short code, SystemDelegate.NetDelegate handler)
        {
            return EventCommand(code, mOActType, apn, handler);
        }

        public static SocketNetCommand EventCommand(short code, ActThemeType_ actType, int eventId, SystemDelegate.NetDelegate handler)
        {
            SocketNetCommand command = new SocketNetCommand(code, handler);
            command.AddField("holidayType", (int)actType);
            command.AddField("eventId", eventId);
            return command;
        }

        /// <summary>
        /// Opens a content view under the activity panel's content parent and returns its controller.
        /// </summary>
        protected static T Open<T>(string path, GameObject parent, SystemDelegate.BoolIntDelegate cb) where T : OtherActContentBaseCtrl
        {
            GameObject go = AssetBundleLoad.Instance.LoadObject<GameObject>(path, ".prefab");
            T ctrl = BaseBehavior.GetControllerObj<T>(NGUITools.AddChild(parent, go));
            ctrl.mRefreshCallBack = cb;
            return ctrl;
        }

        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }
    }
}
