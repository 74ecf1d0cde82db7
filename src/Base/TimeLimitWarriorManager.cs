/*
 * Loads a reward config into per-event tables and tracks one time-limited event's open window and
 * free-use cooldown. Init reads each config row into a TimeLimitWarriorData and files it by type:
 * type 1 rows go into sorted score-reward lists, type 2 rows go into box tables keyed by their
 * start value, and type 3 rows are merged into one combined extra reward per event. The getters
 * pick the entry for neeId, so it must be set before they return event data. Server messages
 * supply the rest: player info fills the claimed box list and the last free time. An event
 * response sets the start and end times, which start or stop a timer that polls the cooldown and
 * broadcasts only when the free state flips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Base;

namespace Base
{
    public class TimeLimitWarriorData
    {
        public int eventId;        //活动id
        public int type;           //类型
        public int startValue;     //起始数值
        public int endValue;       //结束数值
        public int socreLimit;    //显示积分限制
        public RewardInfo reward;  //奖励
        public int stoneItemNum;   //砸碎的球可容纳的物品数
        public TimeLimitWarriorData()
        {

        }

        /// <summary>
        /// Every numeric field is read without a presence check. reward is always a fresh
        /// RewardInfo, and it is filled only when rewardInfo exists and holds a non-empty string,
        /// which is parsed as nested JSON text.
        /// </summary>
        public void Init(JsonValue json)
        {
            eventId = json.Get("configType").GetInt();
            type = json.Get("type").GetInt();
            startValue = json.Get("targetStart").GetInt();
            endValue = json.Get("targetEnd").GetInt();
            socreLimit = json.Get("scoreLimit").GetInt();
            stoneItemNum = json.Get("stoneItemNum").GetInt();
            reward = new RewardInfo();

            if (json.Get("rewardInfo") != null && json.Get("rewardInfo").GetString() != String.Empty)
            {
                reward.InitRewardInfo(JsonUtility.ToObjectFromJS(json.Get("rewardInfo").GetString()));
            }
        }
    }

    public class TimeLimitWarriorManager : IBaseManager
    {
        /// <summary>
        /// Type 1 rows per event id, ordered by SortData once loading is done.
        /// </summary>
        private Dictionary<int, List<TimeLimitWarriorData>> rewardData = new Dictionary<int, List<TimeLimitWarriorData>>();
        /// <summary>
        /// Type 3 rows per event id, held only while loading; CombineData merges them into
        /// additionReward and then empties this table.
        /// </summary>
        private Dictionary<int, List<TimeLimitWarriorData>> additionRewardList = new Dictionary<int, List<TimeLimitWarriorData>>();
        /// <summary>
        /// Built by CombineData, so it stays null until then.
        /// </summary>
        private Dictionary<int, RewardInfo> additionReward;
        /// <summary>
        /// Type 2 rows per event id, keyed by startValue. A second row with the same event id and
        /// startValue makes Dictionary.Add throw during Init.
        /// </summary>
        private Dictionary<int, Dictionary<int, TimeLimitWarriorData>> boxData = new Dictionary<int, Dictionary<int, TimeLimitWarriorData>>();

        private const string CONFIG_NAME = "GameConfigRewardNewEidolonInfo";

        private long startTime = 0;  // 活动开始时间
        private long endTime = 0;    // 活动结束时间
        /// <summary>
        /// Last free-use time from player info; RefreshFreeTime compares the current time against
        /// this value plus the configured cooldown.
        /// </summary>
        private long freeTime;

        private Timer timer;

        private LSharpBehavior mBehavior;
        /// <summary>
        /// The free state that was last broadcast, kept so the notice goes out only when the state
        /// changes.
        /// </summary>
        private bool isFree;

        /// <summary>
        /// Box entries already claimed, as sent in player info; InitFreeTime adds each value only
        /// once.
        /// </summary>
        public List<int> receivedBoxScore = new List<int>();

        public int neeId = 0;          //活动配置查询生成
        
        private static TimeLimitWarriorManager instance_;
        /// <summary>
        /// Each new manager replaces the static instance. The old instance removes its listeners
        /// first, so only the newest instance reacts to player info and event responses.
        /// </summary>
        public TimeLimitWarriorManager(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            if (instance_ != null)
            {
                instance_.Destroy();
            }
            instance_ = this;
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", InitFreeTime);
            EventNotificationCenter.GetInstance().AddListener<int, JsonValue>("RESPONSE_EVENT", SyncTime);
        }
        public static TimeLimitWarriorManager GetInstance()
        {
            return instance_;
        }


        private void Destroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", InitFreeTime);
            EventNotificationCenter.GetInstance().RemoveListener<int, JsonValue>("RESPONSE_EVENT", SyncTime);
        }

        /// <summary>
        /// Coroutine that registers with MonitorManager before loading, so registration happens
        /// even when the config is missing and the method stops early. Rows of any type other than
        /// 1, 2 or 3 are parsed but dropped. Sorting and merging run once, after every row is
        /// filed.
        /// </summary>
        public System.Collections.IEnumerator Init()
        {
            MonitorManager.GetInstance().Add(this);

            JsonValue json = BJUtility.LoadJsonConfig(CONFIG_NAME);
            if (JsonUtility.IsNull(json)) yield break;
            json = json.Get("root");

            for(int i = 0; i < json.GetLength(); i++)
            {
                TimeLimitWarriorData data = new TimeLimitWarriorData();
                data.Init(json.Get(i));

                if (data.type == 3) { // 追加奖励
                    if (!(additionRewardList.ContainsKey(data.eventId))) {
                        additionRewardList[data.eventId] = new List<TimeLimitWarriorData>();
                    }
                    additionRewardList[data.eventId].Add(data);
                }
                else if (data.type == 1) { // 积分奖励
                    if (!rewardData.ContainsKey(data.eventId)) {
                        rewardData[data.eventId] = new List<TimeLimitWarriorData>();
                    }
                    rewardData[data.eventId].Add(data);
                } else if(data.type == 2) {
                    if (!boxData.ContainsKey(data.eventId)) {
                        boxData[data.eventId] = new Dictionary<int, TimeLimitWarriorData>();
                    }
                    boxData[data.eventId].Add(data.startValue, data);
                }
            }

            SortData();
            CombineData();
            yield return 1;
        }

        /// <summary>
        /// Merges the claimed list into receivedBoxScore without repeats. freeTime is replaced only
        /// when its key is present, so a message without it keeps the previous value.
        /// </summary>
        private void InitFreeTime(JsonValue json)
        {
            if (json.HasKey("newEidolonEventRewardRecored"))
            {
                JsonValue temp = json.Get("newEidolonEventRewardRecored");
                for (int j = 0; j < temp.GetLength(); j++)
                {
                    int type;
                    type = temp.Get(j).GetInt();
                    if (!(receivedBoxScore.Contains(type)))
                    {
                        receivedBoxScore.Add(type);
                    }
                }
            }

            if (json.Get("newEidolonEventLastFreeTime") != null)
            {
                freeTime = json.Get("newEidolonEventLastFreeTime").GetLong();
            }
        }
        /// <summary>
        /// Timer callback; its time argument is not read. The state is free once the current time
        /// reaches freeTime plus the cooldown: with freeTime 1000 and a cooldown of 600, a current
        /// time of 1600 is free and 1599 is not. Notice 10070 is broadcast only when isFree
        /// changes.
        /// </summary>
        private void RefreshFreeTime(float time)
        {
            if (GameManager.GetInstance().GetCurrentTime() >= freeTime + GlobalConfig.GetInstance().newEidolonEventFreeTimeCd)
            {
                if(!isFree)
                {
                    isFree = true;
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10070, isFree);
                }
            }
            else
            {
                if(isFree)
                {
                    isFree = false;
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10070, isFree);
                }
            }
        }

        /// <summary>
        /// Orders each event's list by range. For type 1, a row whose endValue is below the other's
        /// startValue comes first, so a row covering 0 to 99 sorts before one covering 100 to 199.
        /// Overlapping ranges compare equal, and List.Sort is not stable, so their relative order
        /// is not guaranteed.
        /// </summary>
        private void SortData()
        {
            int[] keys = new int[rewardData.Count];
            rewardData.Keys.CopyTo(keys, 0);
            for (int i = 0; i < rewardData.Count; ++i)
            {
                rewardData[keys[i]].Sort((TimeLimitWarriorData a, TimeLimitWarriorData b) =>
                {
                    if (a.type < b.type)
                    {
                        return -1;
                    }
                    else if (a.type > b.type)
                    {
                        return 1;
                    }
                    else
                    {
                        if (a.type == 1)
                        {
                            if (a.startValue > b.endValue)
                            {
                                return 1;
                            }
                            else if (a.endValue < b.startValue)
                            {
                                return -1;
                            }
                        }
                        else if (a.type == 2)
                        {
                            if (a.startValue > b.endValue)
                            {
                                return -1;
                            }
                            if (a.endValue < b.startValue)
                            {
                                return 1;
                            }
                        }
                    }
                    return 0;
                });
            }
        }

        /// <summary>
        /// Folds every type 3 row of an event into one RewardInfo through CombineOtherReward, then
        /// clears the staging lists. After this, the per-row rewards are reachable only through
        /// additionReward.
        /// </summary>
        private void CombineData()
        {
            additionReward = new Dictionary<int, RewardInfo>();
            int[] keys = new int[additionRewardList.Count];
            additionRewardList.Keys.CopyTo(keys, 0);
            for (int i = 0; i < additionRewardList.Count; i++)
            {
                if (!(additionReward.ContainsKey(keys[i])))
                {
                    additionReward[keys[i]] = new RewardInfo();
                }
                foreach (TimeLimitWarriorData item in additionRewardList[keys[i]])
                {
                    additionReward[keys[i]].CombineOtherReward(item.reward);
                }
            }
            additionRewardList.Clear();
        }

        /// <summary>
        /// Unregisters from MonitorManager and empties the score, box and claimed tables;
        /// additionReward and the start, end and free times are left as they are.
        /// </summary>
        public void Clear()
        {
            MonitorManager.GetInstance().Remove(this);
            rewardData.Clear();
            boxData.Clear();
            receivedBoxScore.Clear();
        }

        /// <summary>
        /// Returns the stored list itself when neeId has data, so a caller's changes affect the
        /// manager. Otherwise it returns a new empty list that is not stored.
        /// </summary>
        public List<TimeLimitWarriorData> GetRewardData()
        {
            if (rewardData.ContainsKey(neeId))
            {
                return rewardData[neeId];
            }
            return new List<TimeLimitWarriorData>();
        }

        /// <summary>
        /// Like GetRewardData: returns the stored table for neeId, or a new empty one that is not
        /// kept.
        /// </summary>
        public Dictionary<int, TimeLimitWarriorData> GetBoxData()
        {
            if (boxData.ContainsKey(neeId))
            {
                return boxData[neeId];
            }
            return new Dictionary<int, TimeLimitWarriorData>();
        }
        
        /// <summary>
        /// Falls back to a new, empty RewardInfo when neeId has no merged extra reward.
        /// </summary>
        public RewardInfo GetAdditionReward()
        {
            if(additionReward.ContainsKey(neeId))
            {
                return additionReward[neeId];
            }
            return new RewardInfo();
        }

        public int RewardType
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the last three digits and moves them into the 70000 range: a RewardType of 1234
        /// gives 234 + 70000 = 70234.
        /// </summary>
        public int GetRewardType()
        {
            return RewardType % 1000 + 70000;
        }

        /// <summary>
        /// Acts only on responses that carry both neeBeginTime and neeEndTime; the code argument is
        /// ignored. The timer is created once, on the first response that finds the event open, and
        /// a later response that finds it closed stops the timer without discarding it.
        /// </summary>
        public void SyncTime(int code, JsonValue json)
        {
            if(json.HasKey("neeBeginTime") && json.HasKey("neeEndTime"))
            {
                startTime = json.Get("neeBeginTime").GetLong();
                endTime = json.Get("neeEndTime").GetLong();

                if (IsActiveOpen())
                {
                    if(timer == null)
                    {
                        timer = Timer.Create(mBehavior.gameObject, RefreshFreeTime);
                        timer.StartTimer();
                    }
                }
                else
                {
                    if(timer != null)
                    {
                        timer.StopTimer();
                    }
                }
            } 
        }
        public long GetEndTime()
        {
            return endTime;
        }
        /// <summary>
        /// Both bounds are exclusive, so at exactly startTime or exactly endTime the event counts
        /// as closed.
        /// </summary>
        public bool IsActiveOpen()
        {
            if (startTime < GameManager.GetInstance().GetCurrentTime() && endTime > GameManager.GetInstance().GetCurrentTime())
            {
                return true;
            }          
            return false;
        }
    }
}
