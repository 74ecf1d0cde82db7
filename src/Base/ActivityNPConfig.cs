/*
 * Loads the new-player activity's static tables once, in the constructor: the all-task rewards,
 * the tasks and the new-player shop. Tasks are indexed three ways: by id, by day then tab then id,
 * and as a list per day. Their days are split into a first-week list (day 7 or less) and a later
 * list. Shop rows are grouped by day into shopData when type is 1 and into halfShopData otherwise.
 * Getters return the stored collections, or new empty ones when a key is missing; GetTaskList and
 * GetAllRewardTaskList return copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class ActivityNPConfig
    {
        //新手任务
        private const string TASK_TYPE = "GameConfigNewPlayerTaskDay";
        //全任务奖励
        private const string ALL_REWARD = "GameConfigNewPlayerTaskReward";
        //任务表
        private const string TASK_ID = "GameConfigNewPlayerTask";
        //新手商城
        private const string GAME_CONFIG_NEWPLAYER_SHOP = "GameConfigNewPlayerShop";

        /// <summary>
        /// id任务Map
        /// </summary>
        private Dictionary<int, ActivityNPTaskConfig> mTaskMap = new Dictionary<int, ActivityNPTaskConfig>();
        /// <summary>
        /// 任务类型 天数据 表
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, ActivityNPTaskConfig>>> mTaskTabDayMap = new Dictionary<int, Dictionary<int, Dictionary<int, ActivityNPTaskConfig>>>();
        /// <summary>
        /// 天数据对任务配置
        /// </summary>
        private Dictionary<int, List<ActivityNPTaskConfig>> mTaskDayMap = new Dictionary<int, List<ActivityNPTaskConfig>>();
        /// <summary>
        /// 全任务配置
        /// </summary>
        private Dictionary<int, ActivityNPRewardConfig> mTaskAllRewardMap = new Dictionary<int, ActivityNPRewardConfig>();
        /// <summary>
        /// 新手礼包
        /// </summary>
        Dictionary<int, List<NewPlayerShopData>> shopData = new Dictionary<int, List<NewPlayerShopData>>();
        /// <summary>
        /// 半月礼包
        /// </summary>
        Dictionary<int, List<NewPlayerShopData>> halfShopData = new Dictionary<int, List<NewPlayerShopData>>();

        /// <summary>
        /// 7日活动的天数
        /// </summary>
        private List<int> mDayList = new List<int>();
        /// <summary>
        /// 半月的天数
        /// </summary>
        private List<int> mDayList2 = new List<int>();

        /// <summary>
        /// Each loader fills its own maps, so the three do not depend on one another's results.
        /// </summary>
        public ActivityNPConfig()
        {
            InitTaskRewardConfig();
            InitTaskConfig();
            InitNewplayerShop();
        }
        //初始化新手商城
        void InitNewplayerShop()
        {
            JsonValue jsonData = BJUtility.LoadJsonConfig(GAME_CONFIG_NEWPLAYER_SHOP);
            // If the shop config does not load, both shop maps stay empty and the shop getters
            // return empty lists.
            if (jsonData == null)
            {
                return;
            }
            var jsonmData = jsonData.Get("root");
            for (int i = 0; i < jsonmData.GetLength(); i++)
            {

                NewPlayerShopData data = new NewPlayerShopData(jsonmData.Get(i));
                // Any type other than 1 goes to the half-month map.
                if (data.type == 1)
                {
                    if (!shopData.ContainsKey(data.day))
                    {
                        shopData[data.day] = new List<NewPlayerShopData>();

                    }
                    shopData[data.day].Add(data);
                }
                else
                {
                    if (!halfShopData.ContainsKey(data.day))
                    {
                        halfShopData[data.day] = new List<NewPlayerShopData>();
                    }
                    halfShopData[data.day].Add(data);
                }

            }
        }
        /// <summary>
        /// 初始化任务数据
        /// </summary>
        private void InitTaskConfig()
        {
            JsonValue jsonData = BJUtility.LoadJsonConfig(TASK_ID);
            var jsonmData = jsonData.Get("root");
            for (int i = 0; i < jsonmData.GetLength(); i++)
            {
                ActivityNPTaskConfig data = new ActivityNPTaskConfig(jsonmData.Get(i));
                // With a duplicate id, mTaskMap keeps the first row. The day/tab map keeps the
                // last row, because the assignment below overwrites it, and the day list gets both
                // rows.
                if (!mTaskMap.ContainsKey(data.GetId()))
                {
                    mTaskMap.Add(data.GetId(), data);
                }
                if (!mTaskTabDayMap.ContainsKey(data.Day))
                {
                    // mTaskDayMap is created together with the day entry here, so both maps share
                    // the same day keys.
                    mTaskTabDayMap[data.Day] = new Dictionary<int, Dictionary<int, ActivityNPTaskConfig>>();
                    mTaskDayMap[data.Day] = new List<ActivityNPTaskConfig>();
                }
                if (!mTaskTabDayMap[data.Day].ContainsKey(data.Tab))
                {
                    mTaskTabDayMap[data.Day][data.Tab] = new Dictionary<int, ActivityNPTaskConfig>();
                }
                mTaskTabDayMap[data.Day][data.Tab][data.GetId()] = data;
                mTaskDayMap[data.Day].Add(data);
                // Days 8 and above go to mDayList2, and everything else goes to mDayList,
                // including 0 or negative days. Both lists follow the order in which days first
                // appear in the table, not sorted order.
                if (data.Day > 7)
                {
                    if (!mDayList2.Contains(data.Day))
                    {
                        mDayList2.Add(data.Day);
                    }
                }
                else
                {
                    if (!mDayList.Contains(data.Day))
                    {
                        mDayList.Add(data.Day);
                    }
                }

            }
        }
        /// <summary>
        /// 初始化奖励
        /// </summary>
        private void InitTaskRewardConfig()
        {
            JsonValue jsonData = BJUtility.LoadJsonConfig(ALL_REWARD);
            var jsonmData = jsonData.Get("root");
            for (int i = 0; i < jsonmData.GetLength(); i++)
            {
                ActivityNPRewardConfig data = new ActivityNPRewardConfig(jsonmData.Get(i));
                // Dictionary.Add throws on a duplicate reward id.
                mTaskAllRewardMap.Add(data.GetId(), data);
            }
        }
        /// <summary>
        /// 获得所有7日天数
        /// </summary>
        public List<int> GetDayIdList(bool isSenve)
        {
            // The internal list itself is returned, so any change a caller makes affects this
            // config.
            return isSenve ? mDayList : mDayList2;
        }
        /// <summary>
        /// 获得对应天任务列表
        /// </summary>
        public List<ActivityNPTaskConfig> GetTaskTypes(int day)
        {
            if (mTaskDayMap.ContainsKey(day))
            {
                // This returns the stored list, not a copy.
                return mTaskDayMap[day];
            }
            return new List<ActivityNPTaskConfig>();
        }
        /// <summary>
        /// 获得对应天对应任务id配置 
        /// </summary>
        public Dictionary<int, Dictionary<int, ActivityNPTaskConfig>> GetTaskDayTabs(int day)
        {
            if (mTaskTabDayMap.ContainsKey(day))
            {
                // This returns the stored nested dictionary, not a copy.
                return mTaskTabDayMap[day];
            }

            return new Dictionary<int, Dictionary<int, ActivityNPTaskConfig>>();
        }
        /// <summary>
        ///  获得对应天对应任务
        /// </summary>
        public Dictionary<int, ActivityNPTaskConfig> GetTaskDayTab(int day, int tab)
        {
            if (mTaskTabDayMap.ContainsKey(day) && mTaskTabDayMap[day].ContainsKey(tab))
            {
                // This returns the stored dictionary, not a copy.
                return mTaskTabDayMap[day][tab];
            }
            return new Dictionary<int, ActivityNPTaskConfig>();
        }
        /// <summary>
        /// 根据id获得任务对应配置
        /// </summary>
        public ActivityNPTaskConfig GetTaskById(int id)
        {
            if (mTaskMap.ContainsKey(id))
            {
                return mTaskMap[id];
            }
            // Unknown ids give null, so callers that read fields from the result need an id that
            // exists in the task table.
            return null;
        }
        /// <summary>
        /// 获得任务列表
        /// </summary>
        public List<ActivityNPTaskConfig> GetTaskList()
        {
            // This is a new list, so callers can change it without touching mTaskMap.
            return new List<ActivityNPTaskConfig>(mTaskMap.Values);
        }

        /// <summary>
        /// 获得全任务奖励配置
        /// </summary>
        public List<ActivityNPRewardConfig> GetAllRewardTaskList()
        {
            return new List<ActivityNPRewardConfig>(mTaskAllRewardMap.Values);
        }

        /// <summary>
        /// 根据天数获得 礼品
        /// </summary>
        public List<NewPlayerShopData> GetShopDataByDay(int day)
        {
            // An unknown day gives a new empty list; a known day gives the stored list.
            if (shopData.ContainsKey(day))
            {
                return shopData[day];
            }
            return new List<NewPlayerShopData>();
        }

        public List<NewPlayerShopData> GetHalfShopDataByDay(int day)
        {
            if (halfShopData.ContainsKey(day))
            {
                return halfShopData[day];
            }
            return new List<NewPlayerShopData>();
        }

    }
}
