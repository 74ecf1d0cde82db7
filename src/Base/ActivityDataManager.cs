using System;
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Activity module state: the newcomer (seven-day and half-month) activity config and data,
    /// the timed activity events, the festival exchange counts, and the server's time zone.
    /// </summary>
    public class ActivityDataManager : IBaseManager
    {
        private static ActivityDataManager instance_ = null;

        /// <summary>
        /// Hours east of UTC of the server clock; -100 means the device's own zone.
        /// </summary>
        public int NetTimeZone = -100;
        public long BPActEndT;
        public long mFestivalEndTime;
        public Dictionary<int, int> festivalExchangeNum = new Dictionary<int, int>();
        public bool isCloseDefault;
        public bool isDailyBuyTip;
        public bool isTimeBuyTip;
        public List<ActivityEventData> AllTimeActDataList = new List<ActivityEventData>();
        /// <summary>
        /// The special (themed) activity panel is switched off for this player.
        /// </summary>
        public bool IsHideSpecAct;
        public List<FestivalExchangeInfo> festivalExchangeData = new List<FestivalExchangeInfo>();

        private ActivityNPConfig mNPConfig;
        private ActivityNPData mNPData = new ActivityNPData();
        private Dictionary<int, int> mShopBuyCountMap = new Dictionary<int, int>();
        private Dictionary<int, ActivityRewardData> mActivityConfigMap;
        private int mLogDefOpPanelID;
        /// <summary>
        /// Themed events with something to claim, as holidayType * 1000 + eventId.
        /// </summary>
        private List<int> mOtherActNotifList = new List<int>();
        /// <summary>
        /// Ids (Operation) of the themed activities open now, from the activity list's "openActIds".
        /// </summary>
        private List<int> mOpenActIdList = new List<int>();

        private const string ACTIVITY_CONFIG_PATH = "GameConfigActivity";
        private const string FESTIVAL_EXCHANGE_CONFIG_PATH = "GameConfigFestivalExchange";
        private const string SHOW_DEFAULT_PANEL_FILE = "IsShowDefaultPanel";
        private const int ACTIVITY_BTN_ID = 10058;
        private const int NP_ACTIVITY_BTN_ID = 10062;

        public static ActivityDataManager instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new ActivityDataManager();
                }
                return instance_;
            }
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            EventNotificationCenter.GetInstance().AddListener("request_activity_update", RequestActivityList);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            EventNotificationCenter.GetInstance().RemoveListener("request_activity_update", RequestActivityList);
            NetTimeZone = -100;
            BPActEndT = 0;
            mFestivalEndTime = 0;
            festivalExchangeNum.Clear();
            isCloseDefault = false;
            isDailyBuyTip = false;
            isTimeBuyTip = false;
            AllTimeActDataList.Clear();
            mNPData = new ActivityNPData();
            mShopBuyCountMap.Clear();
            IsHideSpecAct = false;
            mLogDefOpPanelID = 0;
            mOtherActNotifList.Clear();
            mOpenActIdList.Clear();
        }

        /// <summary>
        /// Player data without "netTimeZone" keeps the device's zone.
        /// </summary>
        private void OnLoadNetInfo(JsonValue userJson)
        {
            if (userJson.HasKey("netTimeZone"))
            {
                NetTimeZone = userJson.Get("netTimeZone").GetInt();
            }
            IsHideSpecAct = userJson.Get("hideSpecAct").GetBoolean();
            BPActEndT = userJson.Get("bpActEndTime").GetLong();
            mLogDefOpPanelID = userJson.Get("defaultOpenPanel").GetInt();
            // The activity panel's "don't show today" box writes today's day of the month as key.
            JsonValue showDefault = BJUtility.ReadJsonFromFile(SHOW_DEFAULT_PANEL_FILE);
            isCloseDefault = showDefault != null && showDefault.HasKey(DateTime.Now.Day.ToString());
            // [{"holidayType", "eventId"}] of the themed events with something to claim.
            JsonValue notifs = userJson.Get("otherActNotifs");
            for (int i = 0; i < notifs.GetLength(); i++)
            {
                SetOtherActNotif(notifs.Get(i).Get("holidayType").GetInt(), notifs.Get(i).Get("eventId").GetInt(), true);
            }
            // The newcomer activity's data, ready before its panels open.
            UpdateNPData();
        }

        /// <summary>
        /// The id of the panel the game opened by default at login, 0 when none.
        /// </summary>
        public int GetLogDefOpPanelID()
        {
            return mLogDefOpPanelID;
        }

        /// <summary>
        /// The config row of a timed event; its table is read on first use. Null for an event
        /// without a row.
        /// </summary>
        public ActivityRewardData GetActivityConfig(int eventId)
        {
            if (mActivityConfigMap == null)
            {
                mActivityConfigMap = new Dictionary<int, ActivityRewardData>();
                JsonValue config = BJUtility.LoadJsonConfig(ACTIVITY_CONFIG_PATH);
                JsonValue rows = config == null ? new JsonValue() : config.Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    ActivityRewardData data = new ActivityRewardData(rows.Get(i));
                    mActivityConfigMap[data.eventId] = data;
                }
            }
            ActivityRewardData result;
            mActivityConfigMap.TryGetValue(eventId, out result);
            return result;
        }

        private void RequestActivityList()
        {
            SocketNetCommand command = new SocketNetCommand((short)CommandType.CMD_ACTIVITY_LIST, OnActivityList);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// The reply's "events" replace the timed events; each target's state is worked out from
        /// the event's progress, claims and time window.
        /// </summary>
        private void OnActivityList(JsonValue json)
        {
            if (json.Get("sc").GetInt() != 0)
            {
                return;
            }
            AllTimeActDataList.Clear();
            JsonValue events = json.Get("events");
            for (int i = 0; i < events.GetLength(); i++)
            {
                ActivityEventData data = new ActivityEventData(events.Get(i));
                foreach (ActivityRewardItemData item in data.ItemLst)
                {
                    item.recState = data.GetReceiveState(item.targetIndex);
                }
                AllTimeActDataList.Add(data);
            }
            mOpenActIdList.Clear();
            JsonValue openIds = json.Get("openActIds");
            for (int i = 0; i < openIds.GetLength(); i++)
            {
                mOpenActIdList.Add(openIds.Get(i).GetInt());
            }
            // The time-limit warrior's tables are those of the event running now.
            TimeLimitWarriorManager.GetInstance().neeId = json.Get("neeId").GetInt();
            EventNotificationCenter.GetInstance().Broadcast("refresh_activity");
        }

        /// <summary>
        /// Clears the entry mark of the activity button of that type, unless one of its events
        /// still has something to claim.
        /// </summary>
        public void RefresnBtn(ActivityType type)
        {
            bool isNotif = AllTimeActDataList.Exists(d => d.type == type && d.IsAtLeastOneCanReceive());
            int btnId = type == ActivityType.normal ? ACTIVITY_BTN_ID : NP_ACTIVITY_BTN_ID;
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", btnId, isNotif);
        }

        public bool IsOtherEvenitNotif(int actType, int eventId)
        {
            return mOtherActNotifList.Contains(actType * 1000 + eventId);
        }

        private void SetOtherActNotif(int actType, int eventId, bool isNotif)
        {
            int key = actType * 1000 + eventId;
            mOtherActNotifList.Remove(key);
            if (isNotif)
            {
                mOtherActNotifList.Add(key);
            }
        }

        /// <summary>
        /// The themed event's rewards have been taken: its tab loses the red dot.
        /// </summary>
        public void SetOtherActReceive(int actType, int eventId)
        {
            SetOtherActNotif(actType, eventId, false);
        }

        /// <summary>
        /// Asks the server for one themed event again; its red dot follows whether a target can be
        /// claimed.
        /// </summary>
        public void RefreshSingleEventNotif(int actType, int eventId)
        {
            SocketNetCommand command = new SocketNetCommand(23012, delegate(JsonValue json)
            {
                if (json.Get("sc").GetInt() != 0)
                {
                    return;
                }
                JsonValue targets = json.Get("eventJo").Get("targets");
                bool isNotif = false;
                for (int i = 0; i < targets.GetLength(); i++)
                {
                    isNotif |= targets.Get(i).Get("receiveState").GetInt() == (int)ActRecStateType.canReceive;
                }
                SetOtherActNotif(actType, eventId, isNotif);
            });
            command.AddField("holidayType", actType);
            command.AddField("eventId", eventId);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Asks the server for the newcomer activity's progress; the answer replaces it and is
        /// announced on "np_activity_data_update".
        /// </summary>
        public void UpdateNPData()
        {
            SocketNetCommand command = new SocketNetCommand((short)CommandType.CMD_NP_ACTIVITY_INFO, OnNPData);
            SocketManager.GetInstance().Send(command);
        }

        private void OnNPData(JsonValue json)
        {
            if (json.Get("sc").GetInt() != 0)
            {
                return;
            }
            mNPData = new ActivityNPData();
            mNPData.Init(json, GetActNPConfig());
            UpdateNewPlayerShopInfo(json);
            EventNotificationCenter.GetInstance().Broadcast("np_activity_data_update");
        }

        /// <summary>
        /// The exchanges come from their config table (read once); the server's answer brings the
        /// festival's end time and the uses so far, {"exchangeInfo": [{"id", "count"}], "endTime"}.
        /// </summary>
        public void RequestExchangeData()
        {
            if (festivalExchangeData.Count == 0)
            {
                JsonValue config = BJUtility.LoadJsonConfig(FESTIVAL_EXCHANGE_CONFIG_PATH);
                JsonValue rows = config == null ? new JsonValue() : config.Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    festivalExchangeData.Add(new FestivalExchangeInfo(rows.Get(i)));
                }
            }
            SocketNetCommand command = new SocketNetCommand((short)CommandType.CMD_FESTIVAL_EXCHANGE_INFO, OnExchangeData);
            SocketManager.GetInstance().Send(command);
        }

        private void OnExchangeData(JsonValue json)
        {
            if (json.Get("sc").GetInt() != 0)
            {
                return;
            }
            mFestivalEndTime = json.Get("endTime").GetLong();
            JsonValue infos = json.Get("exchangeInfo");
            for (int i = 0; i < infos.GetLength(); i++)
            {
                festivalExchangeNum[infos.Get(i).Get("id").GetInt()] = infos.Get(i).Get("count").GetInt();
            }
        }

        /// <summary>
        /// The game clock as a date in the server's zone.
        /// </summary>
        public DateTime GetNetTimeDate()
        {
            long now = GameManager.GetInstance().GetCurrentTime();
            DateTime utc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(now);
            if (NetTimeZone == -100)
            {
                return utc.ToLocalTime();
            }
            return new DateTime(utc.AddHours(NetTimeZone).Ticks);
        }

        /// <summary>
        /// Its tables are read on first use, by the newcomer activity screens.
        /// </summary>
        public ActivityNPConfig GetActNPConfig()
        {
            if (mNPConfig == null)
            {
                mNPConfig = new ActivityNPConfig();
            }
            return mNPConfig;
        }

        public ActivityNPData GetActNPData()
        {
            return mNPData;
        }

        /// <summary>
        /// The seven-day activity runs until the newcomer data's end time.
        /// </summary>
        public bool IsOpenNpAct()
        {
            return GameManager.GetInstance().GetCurrentTime() < mNPData.GetEndTime();
        }

        public bool IsHalfNpAct()
        {
            return GameManager.GetInstance().GetCurrentTime() < mNPData.GetHalfMEndTime();
        }

        public int GetShopBuyCount(int id)
        {
            int count;
            mShopBuyCountMap.TryGetValue(id, out count);
            return count;
        }

        /// <summary>
        /// Reads a newcomer shop reply's "shopInfo", an array of {"id", "count"}.
        /// </summary>
        public void UpdateNewPlayerShopInfo(JsonValue json)
        {
            JsonValue shopInfo = json.Get("shopInfo");
            for (int i = 0; i < shopInfo.GetLength(); i++)
            {
                mShopBuyCountMap[shopInfo.Get(i).Get("id").GetInt()] = shopInfo.Get(i).Get("count").GetInt();
            }
        }

        public List<int> GetOpenActIdList()
        {
            return mOpenActIdList;
        }

        public List<ActivityEventData> GetDataListByRecType(int recType)
        {
            return AllTimeActDataList.FindAll(d => d.receiveType == recType);
        }

        /// <summary>
        /// Null when no event has that id.
        /// </summary>
        public ActivityEventData GetDataByEventId(int eventId)
        {
            return AllTimeActDataList.Find(d => d.eventId == eventId);
        }
    }
}
