/*
 * Tracks a player's progress in the new-player activity against an ActivityNPConfig. Init is
 * called after the empty constructor: it stores the config, then reads from the server json the
 * per-task current values, the login days and recharge values for two special task ids, the
 * claimed task and all-reward ids, and the two end times, then runs RefreshCanRecList. That
 * refresh rebuilds the claimable task list and the claimable all-reward list. AddRecId,
 * AddAllRecId and the public ChangeTaskCurValue each run it again after changing state, and the
 * IsXxxCanRec queries read the cached lists. A day unlocks by calendar days counted from the
 * session's create time.
 */
using System;
using System.Collections.Generic;

namespace Base
{
    public class ActivityNPData
    {
        /// <summary>
        /// 活动配置
        /// </summary>
        private ActivityNPConfig mConfig;
        /// <summary>
        /// 活动结束时间
        /// </summary>
        private long mEndTime;
        /// <summary>
        /// 半月礼活动结束时间
        /// </summary>
        private long halfMonthEndTime;
        /// <summary>
        /// 1天的时间
        /// </summary>
        private const long DAY_TIME = 24 * 3600;
        /// <summary>
        /// 登陆任务id
        /// </summary>
        private const int LoginTaskId = 24001;
        /// <summary>
        /// 充值任务id
        /// </summary>
        private const int RechargeTaskId = 57001;
        /// <summary>
        /// 任务当前值
        /// </summary>
        private Dictionary<int, int> mTaskCurValueMap = new Dictionary<int, int>();
        ///登陆天数
        private List<int> loginDay = new List<int>();
        /// 充值数
        private List<int> Recharges = new List<int>();
        /// <summary>
        /// 已领取数据
        /// </summary>
        private List<int> mReceivedIdList = new List<int>();
        /// <summary>
        /// 可领取列表
        /// </summary>
        private List<int> mCanRecIdList = new List<int>();
        /// <summary>
        /// 已领取数据
        /// </summary>
        private List<int> mAllRewardRecIdList = new List<int>();
        /// <summary>
        /// 可领取列表
        /// </summary>
        private List<int> mAllRewardCanRecIdList = new List<int>();
        public ActivityNPData()
        {
        }
        /// <summary>
        /// If json is null the config is still stored, but every list stays empty and no refresh
        /// runs, so nothing is claimable.
        /// </summary>
        public void Init(JsonValue json, ActivityNPConfig config)
        {
            mConfig = config;
            if (JsonUtility.IsNull(json))
            {
                return;
            }
            JsonValue taskTag = json.Get("scheduleInfo");
            for (int i = 0; i < taskTag.GetLength(); i++)
            {
                JsonValue tagData = taskTag.Get(i);
                int taskId = tagData.Get("achieveTaskId").GetInt();
                // For the login task the server sends the day numbers on which the player logged
                // in, not a single current value.
                if (taskId == LoginTaskId)
                {
                    for (int j = 0; j < tagData.Get("currentArrayValue").GetLength(); j++)
                    {
                        int day = tagData.Get("currentArrayValue").Get(j).GetInt();
                        if (!loginDay.Contains(day))
                        {
                            loginDay.Add(day);
                        }
                    }
                }
                else if (taskId == RechargeTaskId)
                {
                    // Recharge values are rebuilt on each entry, while login days build up across
                    // Init calls.
                    Recharges.Clear();
                    for (int j = 0; j < tagData.Get("currentArrayValue").GetLength(); j++)
                    {
                        int day = tagData.Get("currentArrayValue").Get(j).GetInt();
                        if (!Recharges.Contains(day))
                        {
                            Recharges.Add(day);
                        }
                    }
                }
                else
                {
                    int taskCurValue = tagData.Get("currentValue").GetInt();
                    // A later entry for the same task id overwrites an earlier one.
                    mTaskCurValueMap[taskId] = taskCurValue;
                }

            }

            JsonValue reciveTag = json.Get("recieveInfo");
            for (int i = 0; i < reciveTag.GetLength(); i++)
            {
                int taksId = reciveTag.Get(i).GetInt();
                if (!mReceivedIdList.Contains(taksId))
                {
                    mReceivedIdList.Add(taksId);
                }
            }

            JsonValue reciveTag2 = json.Get("numRewardRecieveInfo");
            for (int i = 0; i < reciveTag2.GetLength(); i++)
            {
                // Unlike the task claim list, these ids are added without a duplicate check.
                mAllRewardRecIdList.Add(reciveTag2.Get(i).GetInt());
            }

            mEndTime = json.Get("endTime").GetLong();
            halfMonthEndTime = json.Get("halfMonthEndTime").GetLong();
            RefreshCanRecList();
        }
        //判断是否解锁
        public bool IsDayLock(int day)
        {
            long localTime = SessionManager.GetInstance().GetCreateTime();
            long nowTime = GameManager.GetInstance().GetCurrentTime();

            if (day > (GetPassDay(localTime, nowTime) + 1))
            {
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The start is cut back to midnight but the end is not, and TimeSpan.Days rounds down. A
        /// start at 23:00 and an end at 01:00 the next day gives 25 hours, which is 1 day.
        /// </summary>
        public static int GetPassDay(long startTime, long endTime)
        {
            DateTime time2 = ToDataTimeSec(startTime);
            DateTime endDate = ToDataTimeSec(endTime);
            DateTime startDate = new DateTime(time2.Year, time2.Month, time2.Day, 0, 0, 0);
            return (endDate - startDate).Days;
        }

        /// <summary>
        /// A NetTimeZone of -100 selects the device's local zone; any other value shifts the epoch
        /// by that many hours, so 8 means +8 hours.
        /// </summary>
        public static DateTime ToDataTimeSec(long time)
        {
            int zone = ActivityDataManager.instance.NetTimeZone;
            DateTime dateTime = new DateTime(1970, 1, 1);
            if (zone != -100)
            {
                dateTime = dateTime.AddSeconds(zone * 3600);
            }
            else
            {
                dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0));
            }

            // Appending seven zeros multiplies the seconds by 10^7, which turns them into
            // 100-nanosecond ticks for TimeSpan.
            long lTime = long.Parse(time + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dateTime.Add(toNow);
        }

        //根据任务id获得天数
        private int GetDayById(int id)
        {
            // GetTaskById returns null for an unknown id, so the id must exist in the config.
            return mConfig.GetTaskById(id).Day;
        }
        /// <summary>
        /// 刷新能领取列表
        /// </summary>
        private void RefreshCanRecList()
        {
            mCanRecIdList.Clear();

            List<ActivityNPTaskConfig> allData = mConfig.GetTaskList();
            // First-week tasks can be claimed only while the activity end time is still in the
            // future.
            bool isPass = (mEndTime - GameManager.GetInstance().GetCurrentTime()) > 0;
            // Tasks after the first week open once day 8 is unlocked, which means at least 7
            // calendar days have passed.
            bool isSevenOpen = !IsDayLock(8);
            for (int i = 0; i < allData.Count; i++)
            {
                if (mReceivedIdList.IndexOf(allData[i].GetId()) < 0)
                {
                    int curValue = 0;
                    int targetValue = allData[i].GetTargetValue();
                    bool isLock = true;


                    // The tab 2 tasks of day 8 are never added here.
                    if (allData[i].Day == 8 && allData[i].Tab == 2)//专属也不要
                    {
                        continue;
                    }

                    //7 只能7内
                    if (allData[i].Day > 7 && !isSevenOpen)
                    {
                        continue;
                    }
                    if (allData[i].Day <= 7 && !isPass)
                    {
                        continue;
                    }

                    // The server value is looked up by the task's task id, but the lock check uses
                    // its config id. A task with no server value keeps curValue 0 and stays
                    // locked, so it can only become claimable through the login or recharge
                    // branches.
                    if (mTaskCurValueMap.ContainsKey(allData[i].GetTaskId()))
                    {
                        curValue = mTaskCurValueMap[allData[i].GetTaskId()];
                        isLock = IsDayLock(GetDayById(allData[i].GetId()));

                    }

                    if (!isLock)
                    {
                        // Task types 46 and 17 use a reversed comparison: a non-zero value at or
                        // below the target is claimable. With target 10, a value of 3 qualifies
                        // and 12 does not. Neither type falls through to the general check.
                        if (allData[i].GetTaskType() == 46
                        || allData[i].GetTaskType() == 17)
                        {
                            if (curValue != 0 && curValue <= targetValue)
                            {
                                mCanRecIdList.Add(allData[i].GetId());
                            }
                            continue;
                        }
                    }

                    if (!isLock && curValue >= targetValue)
                    {
                        mCanRecIdList.Add(allData[i].GetId());
                    }
                    else
                    {
                        if (allData[i].GetTaskId() == LoginTaskId)
                        {
                            isLock = IsDayLock(GetDayById(allData[i].GetId()));
                            // A login task is claimable once its day is unlocked and the player
                            // logged in on that day.
                            if (!isLock && loginDay.Contains(allData[i].Day))
                            {
                                mCanRecIdList.Add(allData[i].GetId());
                                continue;
                            }
                        }
                        if (allData[i].GetTaskId() == RechargeTaskId)
                        {
                            isLock = IsDayLock(GetDayById(allData[i].GetId()));
                            // A recharge task needs an exact match: with target 100, it is
                            // claimable only if 100 is in the recharge list.
                            if (!isLock && Recharges.Contains(allData[i].GetTargetValue()))
                            {
                                mCanRecIdList.Add(allData[i].GetId());
                                continue;
                            }
                        }
                    }
                }
            }
            mAllRewardCanRecIdList.Clear();
            List<ActivityNPRewardConfig> rewardData = mConfig.GetAllRewardTaskList();
            // The progress toward an all-task reward is the number of claimed tasks. With 5
            // claimed and a target of 5, the reward becomes claimable.
            int taskCount = mReceivedIdList.Count;
            for (int i = 0; i < rewardData.Count; i++)
            {
                if (mAllRewardRecIdList.IndexOf(rewardData[i].GetId()) < 0)
                {
                    int targetValue = rewardData[i].GetTargetValue();
                    if (taskCount >= targetValue)
                    {
                        mAllRewardCanRecIdList.Add(rewardData[i].GetId());
                    }
                }
            }
        }
        /// <summary>
        /// 获得任务当前值
        /// </summary>
        public int GetTaskCurValue(int taskId)
        {
            if (mTaskCurValueMap.ContainsKey(taskId))
            {
                return mTaskCurValueMap[taskId];
            }
            return 0;
        }
        /// <summary>
        /// 判断任务是否被领取
        /// </summary>
        public bool IsTaskReceived(int id)
        {
            return mReceivedIdList.IndexOf(id) >= 0 ? true : false;
        }
        /// <summary>
        /// 判断任务是否被领取
        /// </summary>
        public bool IsAllTaskReceived(int id)
        {
            return mAllRewardRecIdList.IndexOf(id) >= 0 ? true : false;
        }

        /// <summary>
        /// 获得活动结束实践
        /// </summary>
        public long GetEndTime()
        {
            return mEndTime;
        }

        public long GetHalfMEndTime()
        {
            return halfMonthEndTime;
        }
        /// <summary>
        /// 添加领取id
        /// </summary>
        public void AddRecId(int id)
        {
            if (mReceivedIdList.IndexOf(id) < 0)
            {
                mReceivedIdList.Add(id);
            }
            RefreshCanRecList();
        }
        /// <summary>
        /// 添加领取id
        /// </summary>
        public void AddAllRecId(int id)
        {
            if (mAllRewardRecIdList.IndexOf(id) < 0)
            {
                mAllRewardRecIdList.Add(id);
            }
            RefreshCanRecList();
        }
        /// <summary>
        /// 服务端改变任务当前值
        /// </summary>
        public void ChangeTaskCurValue(JsonValue js)
        {
            if (js.IsNull())
                return;

            // The value is re-parsed from its string form before taskId and currentValue are read.
            JsonValue json = JsonUtility.ToObjectFromJS(js.ToString());
            ChangeTaskCurValue(json.Get("taskId").GetInt(), json.Get("currentValue").GetInt());
            RefreshCanRecList();
        }
        /// <summary>
        /// 改变任务当前值
        /// </summary>
        private void ChangeTaskCurValue(int taskId, int curValue)
        {
            // This adds a new task id or overwrites the value of an existing one.
            if (mTaskCurValueMap.ContainsKey(taskId))
            {

                mTaskCurValueMap[taskId] = curValue;

            }
            else
            {

                mTaskCurValueMap.Add(taskId, curValue);
            }
        }
        /// <summary>
        /// 判断在某天里有没有可领取
        /// </summary>
        public bool IsDayTaskCanRec(int day)
        {
            // A day counts as claimable when any of its task ids is in the cached claimable list.
            List<ActivityNPTaskConfig> allData = mConfig.GetTaskTypes(day);
            bool isCanRec = false;
            for (int i = 0; i < allData.Count; i++)
            {
                if (mCanRecIdList.Contains(allData[i].GetId()))
                {
                    isCanRec = true;
                    break;
                }
            }
            return isCanRec;
        }
        /// <summary>
        /// 判断在任务类型中有没有可领取
        /// </summary>
        public bool IsTaskTypeCanRec(int day, int tabId)
        {
            Dictionary<int, ActivityNPTaskConfig> allDic = mConfig.GetTaskDayTab(day, tabId);
            foreach (int id in allDic.Keys)
            {
                if (mCanRecIdList.Contains(id))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 判断任务是否可以领取
        /// </summary>
        public bool IsTaskCanReceive(int id)
        {
            return mCanRecIdList.IndexOf(id) >= 0 ? true : false;
        }
        /// <summary>
        /// 判断全任务是否可以领取
        /// </summary>
        public bool IsAllRewardTaskCanRec(int id)
        {
            return mAllRewardCanRecIdList.IndexOf(id) >= 0 ? true : false;
        }
        /// <summary>
        /// 判断全任务是否已经领取
        /// </summary>
        public bool IsAllRewardTaskHasRec(int id)
        {
            return mAllRewardRecIdList.IndexOf(id) >= 0 ? true : false;
        }
        /// <summary>
        /// 判断是否有可领取
        /// </summary>
        public bool IsHaveCanReceive(bool isSeven)
        {
            // isSeven chooses between the first-week days (7 or less) and the later days. The
            // first match in either group returns true.
            for (int i = 0; i < mCanRecIdList.Count; i++)
            {
                if (isSeven)
                {
                    if (mConfig.GetTaskById(mCanRecIdList[i]).Day <= 7)
                    {
                        return true;
                    }
                }
                else
                {
                    if (mConfig.GetTaskById(mCanRecIdList[i]).Day > 7)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool IsAllRewardHaveCanReceive()
        {
            return mAllRewardCanRecIdList.Count > 0 ? true : false;
        }
        /// <summary>
        /// 获得领取数量
        /// </summary>
        public int GetReceiveListCount()
        {
            return mReceivedIdList.Count;
        }
        /// <summary>
        /// 获得全任务领取数量
        /// </summary>
        public int GetReceiveAllRewardCount()
        {
            return mAllRewardRecIdList.Count;
        }
    }
}
