/*
 * Tracks the player's marriage state in one shared instance: whether married, ring level, point
 * levels per property type, unspent ring points, received gift packets and couple-task counters.
 * It also holds two config tables. Init must run first, as a coroutine: it loads ring rows keyed
 * by level and point-property rows keyed by id, then level. Each "fetch_player_info" event calls
 * InitRingInfo, which reads the server's marriage info, seeds a level for every configured point
 * id and works out the unspent points from both tables. The battle-map methods add up
 * string-valued stat bonuses from those tables, and RefreshNotif sets the red dot on UI 10125 when
 * the packet count or task counters change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Base;

namespace Base
{
    public class MarriageManager : IBaseManager
    {
        /// <summary>
        /// The latest constructed manager. The constructor replaces it and first detaches the
        /// previous one's event listener.
        /// </summary>
        static MarriageManager instance_;

        /// <summary>
        /// Config names passed to BJUtility.LoadJsonConfig in Init: point-property levels first,
        /// then ring levels.
        /// </summary>
        const string POINT_LEVEL_CONFIG = "GameConfigRingProp";
        const string RING_LEVEL_CONFIG = "GameConfigRing";

        /// <summary>
        /// Stored by the constructor and not read anywhere in this class.
        /// </summary>
        LSharpBehavior mBehavior;
        /// <summary>
        /// Written only through isMarried, so that every change also toggles the buttons 10117 and
        /// 10125.
        /// </summary>
        bool mIsMarried = false;
		/// <summary>
		/// Number of entries in marryInfo.recvGiftList. While married, any positive value turns the
		/// red dot on.
		/// </summary>
		int mMoneyPacket = 0;

		/// <summary>
		/// Copied straight from the fetch_player_info payload; this class does not read it.
		/// </summary>
		public int weeklyPayMoney;
		public int weeklyMoneyGiftCount;

        /// <summary>
        /// Point id to current level. It holds exactly the ids configured in mPointLevelConfigs,
        /// and InitRingInfo seeds each of them.
        /// </summary>
        Dictionary<int, int> mPointsLevel = new Dictionary<int, int>();
        Dictionary<int, MarriageRingLevelConfig> mRingLevelConfigs = new Dictionary<int, MarriageRingLevelConfig>();
        /// <summary>
        /// Outer key is the point id, inner key is its level. An id has only the levels its config
        /// rows list.
        /// </summary>
        Dictionary<int, Dictionary<int, RingPointPropLevelConfig>> mPointLevelConfigs = new Dictionary<int, Dictionary<int, RingPointPropLevelConfig>>();

        public MarriageManager(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            // Detaching the old instance keeps InitRingInfo from running twice for each
            // fetch_player_info event.
            if (instance_ != null)
            {
                instance_.Destroy();
            }
            instance_ = this;

			EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", InitRingInfo);
        }

        public bool isMarried
        {
            get
            {
                return mIsMarried;
            }
            // Married closes button 10117 and opens 10125; not married does the reverse. Every
            // assignment broadcasts, even when the value is unchanged.
            set
            {
                mIsMarried = value;
                if (value)
                {
                    EventNotificationCenter.GetInstance().Broadcast<int>("close_button", 10117);
                    EventNotificationCenter.GetInstance().Broadcast<int>("open_button", 10125);
                }
                else
                {
                    EventNotificationCenter.GetInstance().Broadcast<int>("open_button", 10117);
                    EventNotificationCenter.GetInstance().Broadcast<int>("close_button", 10125);
                }
            }
        }

        public int MoneyPacket
        {
            get
            {
                return mMoneyPacket;
            }

            // Every assignment re-runs RefreshNotif, so the red dot follows the packet count.
            set
            {
                mMoneyPacket = value;
                RefreshNotif();
            }
        }

        public long mMarriedTime
        {
            get;
            set;
        }

        /// <summary>
        /// A nonzero value marks the player as married in InitRingInfo.
        /// </summary>
        public int mCouple
        {
            get;
            set;
        }

        public int mRingLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Ring points not yet spent: the sum of addPropPoint_ for ring levels 0 to mRingLevel,
        /// minus the sum of all point levels. For example, levels 0 and 1 grant 2 and 3, mRingLevel
        /// is 1 and the point levels are 1 and 2, which gives 5 - 3 = 2.
        /// </summary>
        public int mRemainPoint
        {
            get;
            set;
        }

        private int pauseCount = 0;

        public int PauseCount
        {
            get
            {
                return pauseCount;
            }
            // Until the couple task reward is received, each change broadcasts
            // "refresh_married_task" and also re-checks the red dot. MsgCount and BattleCount only
            // broadcast.
            set
            {
                pauseCount = value;
                if (!isReceive)
                {
                    EventNotificationCenter.GetInstance().Broadcast("refresh_married_task");
                    RefreshNotif();
                }
            }
        }

        private int msgCount = 0;

        public int MsgCount
        {
            get
            {
                return msgCount;
            }
            set
            {
                msgCount = value;
                if (!isReceive)
                {
                    EventNotificationCenter.GetInstance().Broadcast("refresh_married_task");
                }
            }
        }

        private int battleCount = 0;

        public int BattleCount
        {
            get
            {
                return battleCount;
            }
            set
            {
                battleCount = value;
                if (!isReceive)
                {
                    EventNotificationCenter.GetInstance().Broadcast("refresh_married_task");
                }
            }
        }

        /// <summary>
        /// Set from "coupleTaskRecv" == 1. When true, the counter setters stay silent and
        /// RefreshNotif never turns the dot on through the task check.
        /// </summary>
        private bool isReceive = false;

        public bool IsReceive
        {
            get
            {
                return isReceive;
            }
            // Setting this neither broadcasts nor refreshes the red dot.
            set
            {
                isReceive = value;
            }
        }


        /// <summary>
        /// Returns null until the first manager is constructed.
        /// </summary>
        public static MarriageManager GetInstance()
        {
            return instance_;
        }

        private void Destroy()
        {
			EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", InitRingInfo);

        }

        /// <summary>
        /// Coroutine that yields once after each table is loaded. A null config leaves its table
        /// empty. Two rows with the same id and level, or with the same ring level, leave only the
        /// later row.
        /// </summary>
        public IEnumerator Init()
        {
            // Clear removes this registration again.
            MonitorManager.GetInstance().Add(this);
           
			JsonValue PointConfigs = BJUtility.LoadJsonConfig(POINT_LEVEL_CONFIG);
			if (PointConfigs != null) {
                JsonValue root = PointConfigs.Get("root");
				for (int i = 0; i < root.GetLength(); i++) {
					RingPointPropLevelConfig config = new RingPointPropLevelConfig(root.Get(i));
					// The inner dictionary is created the first time an id appears, and later rows
					// with that id add their levels to it.
					if (!mPointLevelConfigs.ContainsKey(config.id_))
					{
						mPointLevelConfigs[config.id_] = new Dictionary<int, RingPointPropLevelConfig>();
					}
					mPointLevelConfigs[config.id_][config.level_] = config;
				}
			}
            yield return 1;
			JsonValue ringLevelConfigs = BJUtility.LoadJsonConfig(RING_LEVEL_CONFIG);
			if (ringLevelConfigs != null) {
				JsonValue root = ringLevelConfigs.Get("root");
				for (int i = 0; i < root.GetLength(); i++) {
					MarriageRingLevelConfig config = new MarriageRingLevelConfig(root.Get(i));
					mRingLevelConfigs[config.level_] = config;
				}
            }
            yield return 1;
        }

        /// <summary>
        /// Empties both config tables but keeps mPointsLevel, the marriage state and the event
        /// listener.
        /// </summary>
        public void Clear()
        {
            MonitorManager.GetInstance().Remove(this);
            mRingLevelConfigs.Clear();
            mPointLevelConfigs.Clear();
        }

		/// <summary>
		/// Handler for "fetch_player_info". It reads the marriage info and recomputes the point
		/// totals, so it relies on the tables loaded by Init.
		/// </summary>
		private void InitRingInfo(JsonValue json) {
			IsReceive = json.Get ("coupleTaskRecv").GetInt () == 1 ? true : false;
			weeklyPayMoney = json.Get ("weeklyPayMoney").GetInt ();
			weeklyMoneyGiftCount = json.Get ("weeklyMoneyGiftCount").GetInt ();
			// With no marryInfo, the marriage state, levels and points keep their earlier values
			// and only RefreshNotif runs.
			JsonValue value = json.Get("marryInfo");
            if (value != null)
            {
                // An absent or empty "couple" means not married. Otherwise the player counts as
                // married only when the id is nonzero.
                if (value.HasKey("couple") && value.Get("couple").GetString() != string.Empty)
                {
                    mCouple = value.Get("couple").GetInt();
                    if (mCouple != 0)
                    {
                        isMarried = true;
                    }
                    else
                    {
                        isMarried = false;
                    }
                }
                else
                {
                    isMarried = false;
                }
                // Without recvGiftList, MoneyPacket keeps its earlier value.
                if (value.HasKey("recvGiftList") && value.Get("recvGiftList").GetString() != string.Empty)
                {
                    MoneyPacket = value.Get("recvGiftList").GetLength();
                }
                if (value.HasKey("marryTime") && value.Get("marryTime").GetString() != string.Empty)
                {
                    mMarriedTime = value.Get("marryTime").GetLong();
                }
                mRingLevel = value.Get("ringLevel").GetInt();
                // pointMap keys are point ids as strings. Configured ids missing from the map go
                // to level 0, and map ids with no config are ignored.
                JsonValue pmap = value.Get("pointMap");
                foreach (var info in mPointLevelConfigs)
                {
                    if (pmap.HasKey(info.Key.ToString()))
                    {
                        mPointsLevel[info.Key] = pmap.Get(info.Key.ToString()).GetInt();
                    }
                    else
                    {
                        mPointsLevel[info.Key] = 0;
                    }
                }
                // Reset before the total is rebuilt, so a repeated fetch does not add the points
                // twice.
                mRemainPoint = 0;
                if (isMarried)
                {
                    EventNotificationCenter.GetInstance().Broadcast<int>("close_button", 10117);
                    EventNotificationCenter.GetInstance().Broadcast<int>("open_button", 10125);
                }
                else
                {
                    EventNotificationCenter.GetInstance().Broadcast<int>("open_button", 10117);
                    EventNotificationCenter.GetInstance().Broadcast<int>("close_button", 10125);
                }
                // The loop is inclusive and reads each level through the indexer. A ring config
                // must exist for every level from 0 to mRingLevel, or a KeyNotFoundException is
                // thrown. mRingLevel 2 sums levels 0, 1 and 2.
                for (int i = 0; i <= mRingLevel; i++)
                {
                    mRemainPoint += mRingLevelConfigs[i].addPropPoint_;
                }
                // Each point level spent is taken away from the grant, one point per level.
                foreach (int id in mPointLevelConfigs.Keys)
                {
                    mRemainPoint -= mPointsLevel[id];
                }

            }
            // Runs even when marryInfo is absent.
            RefreshNotif();
        }
        /// <summary>
        /// 根据等级获取婚戒配置信息
        /// </summary>
        public MarriageRingLevelConfig GetRingLevelConfig(int level)
        {
            // A missing level is logged and gives null. Callers treat null as "no ring bonus".
            if (mRingLevelConfigs.ContainsKey(level))
            {
                return mRingLevelConfigs[level];
            }
            else
            {
                BJDebug.LogCR("婚戒等级 " + level + " 配置为空");
            }
            return null;
        }

        /// <summary>
        /// 根据等级获取婚戒附加属性配置信息
        /// </summary>
        public RingPointPropLevelConfig GetRingPointPropLevelConfig(int type, int level)
        {
            // Both a missing type and a missing level log the same message and return null.
            if (mPointLevelConfigs.ContainsKey(type))
            {
                if (mPointLevelConfigs[type].ContainsKey(level))
                {
                    return mPointLevelConfigs[type][level];
                }
                else
                {
                    BJDebug.LogCR("取附加属性类型：" + type + "等级：" + level + " 配置为空");
                }
            }
            else
            {
                BJDebug.LogCR("取附加属性类型：" + type + "等级：" + level + " 配置为空");
            }
            return null;
        }

        /// <summary>
        /// 根据对应的等级综合加成属性
        /// </summary>
        public Dictionary<string, string> GetBattleMap()
        {
            // Adds the ring bonus for the current level to each point type's bonus at its current
            // level. Values for keys they share are added with int.Parse. A ring {"atk":"10"} and
            // a point {"atk":"5","def":"3"} give {"atk":"15","def":"3"}. When not married the
            // result is an empty dictionary.
            if (isMarried)
            {
                Dictionary<string, string> battleMap = new Dictionary<string, string>();
                // This stays empty when the level has no config, so the ring then adds nothing.
                Dictionary<string, string> ringAddDic = new Dictionary<string, string>();
                if (GetRingLevelConfig(mRingLevel) != null)
                    ringAddDic = GetRingLevelConfig(mRingLevel).battlePorpDic_;
                foreach (var data in ringAddDic)
                {
                    if (battleMap.ContainsKey(data.Key))
                    {
                        battleMap[data.Key] = (int.Parse(battleMap[data.Key]) + int.Parse(data.Value)).ToString();
                    }
                    else
                    {
                        battleMap[data.Key] = data.Value;
                    }
                }
                foreach (int key in mPointLevelConfigs.Keys)
                {
                    // The indexer needs a seeded level for every configured id, which InitRingInfo
                    // provides. A type whose current level has no config row is skipped, after the
                    // getter logs it.
                    if (GetRingPointPropLevelConfig(key, mPointsLevel[key]) == null)
                        continue;
                    foreach (KeyValuePair<string,string> data in GetRingPointPropLevelConfig(key, mPointsLevel[key]).battlePorpDic_)
                    {
                        if (battleMap.ContainsKey(data.Key))
                        {
                            battleMap[data.Key] = (int.Parse(battleMap[data.Key]) + int.Parse(data.Value)).ToString();
                        }
                        else
                        {
                            battleMap[data.Key] = data.Value;
                        }
                    }
                }
                return battleMap;
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// 根据升级婚戒升级后的等级综合加成属性
        /// </summary>
        public Dictionary<string, string> GetNextBattleMap()
        {
            // Same merge as GetBattleMap, except the ring part uses mRingLevel + 1 while the point
            // levels stay current. At the top ring level the ring part is empty (and logged), so
            // only the point bonuses remain.
            if (isMarried)
            {
                Dictionary<string, string> nextBattleMap = new Dictionary<string, string>();
                Dictionary<string, string> nextRingAdd = new Dictionary<string, string>();
                if(GetRingLevelConfig(mRingLevel + 1) != null)
                    nextRingAdd = GetRingLevelConfig(mRingLevel + 1).battlePorpDic_;
                foreach (KeyValuePair<string, string> data in nextRingAdd)
                {
                    if (nextBattleMap.ContainsKey(data.Key))
                    {
                        nextBattleMap[data.Key] = (int.Parse(nextBattleMap[data.Key]) + int.Parse(data.Value)).ToString();
                    }
                    else
                    {
                        nextBattleMap[data.Key] = data.Value;
                    }
                }
                foreach (int key in mPointLevelConfigs.Keys)
                {
                    if (GetRingPointPropLevelConfig(key, mPointsLevel[key]) == null)
                        continue;
                    foreach (KeyValuePair<string,string> data in GetRingPointPropLevelConfig(key, mPointsLevel[key]).battlePorpDic_)
                    {
                        if (nextBattleMap.ContainsKey(data.Key))
                        {
                            nextBattleMap[data.Key] = (int.Parse(nextBattleMap[data.Key]) + int.Parse(data.Value)).ToString();
                        }
                        else
                        {
                            nextBattleMap[data.Key] = data.Value;
                        }
                    }
                }

                return nextBattleMap;
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// 羽毛升级部分加成属性
        /// </summary>
        public Dictionary<string, string> GetPointBattleMap()
        {
            // Only the point-property part of GetBattleMap, without the ring bonus.
            if (isMarried)
            {
                Dictionary<string, string> battleMap = new Dictionary<string, string>();
                foreach (int key in mPointLevelConfigs.Keys)
                {
                    if (GetRingPointPropLevelConfig(key, mPointsLevel[key]) == null)
                        continue;
                    foreach (KeyValuePair<string,string> data in GetRingPointPropLevelConfig(key, mPointsLevel[key]).battlePorpDic_)
                    {
                        if (battleMap.ContainsKey(data.Key))
                        {
                            battleMap[data.Key] = (int.Parse(battleMap[data.Key]) + int.Parse(data.Value)).ToString();
                        }
                        else
                        {
                            battleMap[data.Key] = data.Value;
                        }
                    }
                }
                return battleMap;
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes a caller makes alter this manager's
        /// state.
        /// </summary>
        public Dictionary<int, int> GetAllPointsLevel()
        {
            return mPointsLevel;
        }

        /// <summary>
        /// 根据对应的类型获取等级
        /// </summary>
        public int GetPonitLevelByType(int id)
        {
            // Unknown ids read as level 0.
            if (mPointsLevel.ContainsKey(id))
            {
                return mPointsLevel[id];
            }
            return 0;
        }

        /// <summary>
        /// 重置附加属性点
        /// </summary>
        public void ResetPoint()
        {
            // Sets every configured point id to level 0 and gives back the full grant for the
            // current ring level. Nothing is broadcast.
            foreach (int key in mPointLevelConfigs.Keys)
            {
                mPointsLevel[key] = 0;
            }
            mRemainPoint = 0;
            // As InitRingInfo counts them: the points of ring levels 0 to the current one.
            for (int i = 0; i <= mRingLevel; i++)
            {
                mRemainPoint += mRingLevelConfigs[i].addPropPoint_;
            }
        }

        /// <summary>
        /// 设置对应的附加属性类型的等级
        /// </summary>
        public void SetPointLevel(int id_, int v)
        {
            // Changes only the level; mRemainPoint and the red dot are left as they are.
            mPointsLevel[id_] = v;
        }

        /// <summary>
        /// 红点提示
        /// </summary>
        public void RefreshNotif()
        {
            // Checked in order: not married closes 10125; any gift packet turns the dot on;
            // otherwise the dot goes off. Then, if the task reward is not yet received, the dot
            // goes on only when every marriage task has reached its target. Tasks at 3/3 and 1/2
            // leave it off.
            if (!isMarried)
            {
                EventNotificationCenter.GetInstance().Broadcast<int>("close_button", 10125);
                return;
            }
            if (MoneyPacket > 0)
            {
                EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10125, true);
                return;
            }
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10125, false);
			if (isReceive)
				EventNotificationCenter.GetInstance ().Broadcast<int, bool> ("notif_ui", 10125, false);
			else {
				// An empty task map skips the loop and turns the dot on.
				foreach (var info in DailyTaskManager.GetInstance().GetMarriageTaskMap()) {
					if (DailyTaskManager.GetInstance ().GetDailyTaskInfo (info.Key).GetDtv() < info.Value.GetTargetValue())
						return;
				}
				EventNotificationCenter.GetInstance ().Broadcast<int, bool> ("notif_ui", 10125, true);
			}
        }
    }
}
