using System;
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Escort and raid (rob) module state: the escorts on the map keyed by gpId, the player's
    /// used and bought counts, and the limits and costs from the global config.
    /// </summary>
    public class RobManager : IBaseManager
    {
        private static RobManager instance_ = null;
        // The command that loads the escorts on the map and the player's counts.
        private const short CMD_LOAD_ROB_MAP = 29101;
        // The slots of the map an escort goes along.
        private const int MAP_SLOT_COUNT = 30;

        private Dictionary<string, RobInfo> mRobInfoMap = new Dictionary<string, RobInfo>();
        private int mConvoyedCount;
        private int mBuyConvoyCount;
        private int mPillagedCount;
        private int mBoughtPillageCount;
        private int mCurrentType;
        private int mMyRobTime;
        private bool mRobIsShowRewardTip;

        public static RobManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new RobManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
            mRobInfoMap.Clear();
            mConvoyedCount = 0;
            mBuyConvoyCount = 0;
            mPillagedCount = 0;
            mBoughtPillageCount = 0;
            mCurrentType = 0;
            mMyRobTime = 0;
            mRobIsShowRewardTip = false;
        }

        public Dictionary<string, RobInfo> GetRobInfo()
        {
            return mRobInfoMap;
        }

        /// <summary>
        /// Null when that player has no escort on the map.
        /// </summary>
        public RobInfo GetRobInfoByGpid(string gpId)
        {
            RobInfo info;
            mRobInfoMap.TryGetValue(gpId, out info);
            return info;
        }

        public int GetPlayerConvoyMaxCount()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("playerConvoyMaxCount", 0);
        }

        public int GetPlayerPillageMaxCount()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("playerPillageMaxCount", 0);
        }

        public int GetConvoyOnceNeedTime()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("convoyOnceNeedTime", 0);
        }

        public int GetBuyPillageCountMoneyCost()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("buyPillageCountMoneyCost", 0);
        }

        /// <summary>
        /// Callers divide by this, so a missing value counts as 1.
        /// </summary>
        public int GetSpeedUpRevConvoyRewardTimeUnit()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("speedUpRevConvoyRewardTimeUnit", 1);
        }

        public int GetSpeedUpRevConvoyRewardTimeMoneyCost()
        {
            return GlobalConfig.GetInstance().GetGameIntByKey("speedUpRevConvoyRewardTimeMoneyCost", 0);
        }

        public int GetConvoyedCount()
        {
            return mConvoyedCount;
        }

        public void SetConvoyedCount(int count)
        {
            mConvoyedCount = count;
        }

        public int GetBuyConvoyCount()
        {
            return mBuyConvoyCount;
        }

        /// <summary>
        /// One more escort bought.
        /// </summary>
        public void AddRobCount()
        {
            mBuyConvoyCount++;
        }

        public void SetBoughtPillageCount(int count)
        {
            mBoughtPillageCount = count;
        }

        /// <summary>
        /// Raids left: the base max plus those bought, minus those made.
        /// </summary>
        public int GetPillagedCountLast()
        {
            return GetPlayerPillageMaxCount() + mBoughtPillageCount - mPillagedCount;
        }

        public void SetCurrentType(int type)
        {
            mCurrentType = type;
        }

        /// <summary>
        /// An escort has been started: the start reply set a convoy type.
        /// </summary>
        public bool GetIsRobGo()
        {
            return mCurrentType != 0;
        }

        public int GetMyRobTime()
        {
            return mMyRobTime;
        }

        public void SettMyRobTime(int time)
        {
            mMyRobTime = time;
        }

        public bool GetRobIsShowRewardTip()
        {
            return mRobIsShowRewardTip;
        }

        public void SetRobIsShowRewardTip(bool isShow)
        {
            mRobIsShowRewardTip = isShow;
        }
    
        /// <summary>
        /// Loads the escorts on the map ("convoys", each with its "timeGo") and the player's
        /// counts, places each escort on the map slot of its progress, then calls back.
        /// </summary>
        public void SendLoadRobMapCommand(SystemDelegate.VoidDelegate callback)
        {
            SocketNetCommand command = new SocketNetCommand(CMD_LOAD_ROB_MAP, delegate (JsonValue json)
            {
                OnLoadRobMap(json);
                if (callback != null)
                {
                    callback();
                }
            });
            SocketManager.GetInstance().Send(command);
        }

        private void OnLoadRobMap(JsonValue json)
        {
            mRobInfoMap.Clear();
            JsonValue convoys = json.Get("convoys");
            int needTime = Math.Max(GetConvoyOnceNeedTime(), 1);
            for (int i = 0; i < convoys.GetLength(); i++)
            {
                RobInfo info = new RobInfo();
                info.InitRob(convoys.Get(i), convoys.Get(i).Get("timeGo").GetInt());
                info.SetPositionNow(info.GetTimeGo() * MAP_SLOT_COUNT / needTime);
                mRobInfoMap[info.GetGpId()] = info;
            }
            mConvoyedCount = json.Get("convoyedCount").GetInt();
            mBuyConvoyCount = json.Get("buyConvoyCount").GetInt();
            mPillagedCount = json.Get("pillagedCount").GetInt();
            mBoughtPillageCount = json.Get("boughtPillageCount").GetInt();
            mCurrentType = json.Get("currentType").GetInt();
            mMyRobTime = json.Get("myRobTime").GetInt();
        }

        /// <summary>
        /// Raises the red dot of the arena screen's tab (index) when escorts or raids are left or
        /// an escort reward waits.
        /// </summary>
        public void CheckRobNotif(int index)
        {
            bool isNotif = mConvoyedCount < GetPlayerConvoyMaxCount() + mBuyConvoyCount
                || GetPillagedCountLast() > 0 || mRobIsShowRewardTip;
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("arena_tab_notif", index, isNotif);
        }
    }
}
