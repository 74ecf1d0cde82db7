/*
 * Holds one activity event sent by the server. The constructor reads the json for the id, the
 * localized name, the type, the time window, the player's progress string, the claimed target
 * indexes and the target list. The query methods then derive the activity phase and the claim
 * state of each target. GetReceiveState and IsReachTarget compare the progress value with a
 * target's value string. The counting and selection helpers read the recState already stored on
 * each ActivityRewardItemData instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class ActivityEventData
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        public JsonValue Json;

        public ActivityType type { get; set; }              //活动类型
        public ActivityRewardData config { get; set; }    //活动配置数据
        public int eventId { get; set; }                    //活动id
        public string name_en { get; set; }                 //活动英文名
        public string eventName { get; set; }               //活动名称
        public int receiveType { get; set; }                //领取类型
        public long beginTime { get; set; }                 //开始时间
        public long endTime { get; set; }                   //结束时间
        public long endEventTime { get; set; }              //终止事件时间
        public List<ActivityRewardItemData> ItemLst { get; set; }     //活动数据
        public string value { get; set; }                            //玩家进度值
        public List<int> receivedId { get; set; }           //领取信息


        public ActivityEventData() { }
        /// <summary>
        /// The config is looked up before the name loop because the fallback title comes from
        /// config.activityKeyTitle when no language entry matches.
        /// </summary>
        public ActivityEventData(JsonValue json)
        {
            Json = json;
            eventId = json.Get("eventId").GetInt();
            config = ActivityDataManager.instance.GetActivityConfig(eventId);
            JsonValue event_nameLst = json.Get("eventName");
            eventName = string.Empty;
            for (int i = 0; i < event_nameLst.GetLength(); i++)
            {
                string lang = event_nameLst.Get(i).Get("lang").GetString();
                // A language code is matched by putting '_' in front of it, so an entry with lang
                // "en" matches a suffix "_en"; the first match wins.
                if (("_" + lang).Equals(LanguageManager.GetInstance().GetLanguageSuffix()))
                {
                    eventName = event_nameLst.Get(i).Get("value").GetString();
                    break;
                }
            }
            // This covers both cases: no entry matched, or the matching entry had an empty value.
            if (string.IsNullOrEmpty(eventName))
                eventName = LanguageManager.GetInstance().GetText(config.activityKeyTitle);
            int eventType = json.Get("eventType").GetInt();
            // Any eventType other than 0 counts as newPlayer.
            if (eventType == 0)
                type = ActivityType.normal;
            else
                type = ActivityType.newPlayer;

            receiveType = json.Get("receiveType").GetInt();
            beginTime = json.Get("beginTime").GetLong();
            endTime = json.Get("endTime").GetLong();
            endEventTime = json.Get("endEventTime").GetLong();
            value = json.Get("value").GetString();
            // A missing or empty progress becomes "0", so the string always holds a number.
            if (string.IsNullOrEmpty(value))
                value = "0";

            ItemLst = new List<ActivityRewardItemData>();
            receivedId = new List<int>();
            JsonValue receivedLst = json.Get("receivedIndexs");
            for (int i = 0; i < receivedLst.GetLength(); i++)
            {
                receivedId.Add(receivedLst.Get(i).GetInt());
            }

            JsonValue targetsLst = json.Get("targets");
            for (int i = 0; i < targetsLst.GetLength(); i++)
            {
                // Each target item gets the shared config and the same progress string.
                ActivityRewardItemData itemData = new ActivityRewardItemData(targetsLst.Get(i), config, value);
                ItemLst.Add(itemData);
            }
        }

        /// <summary>
        /// This returns 0 while there is no GameManager, and GetActivityState then reports ready
        /// whenever beginTime is positive.
        /// </summary>
        public long GetCurrentTime()
        {
            if (GameManager.GetInstance() == null)
                return 0;
            return GameManager.GetInstance().GetCurrentTime();
        }
        public ActivityStateType GetActivityState()
        {
            long curr = GetCurrentTime();
            // The windows are half-open on the left. With beginTime 100, endEventTime 200 and
            // endTime 300: a time of 150 gives begin, 250 gives endEvent, 50 gives ready, and 350
            // or exactly 100 gives endReward.
            if (curr > beginTime && curr <= endEventTime)
                return ActivityStateType.begin;
            else if (curr > endEventTime && curr <= endTime)
                return ActivityStateType.endEvent;
            else if (curr < beginTime)
                return ActivityStateType.ready;
            else
                return ActivityStateType.endReward;
        }
        /// <summary>
        /// This reads the clock from BJUtility.GetCurrentTimeStamp, not from GetCurrentTime.
        /// Receive type 0 allows claims anywhere in [beginTime, endTime]. Every other type allows
        /// claims only in [endEventTime, endTime].
        /// </summary>
        public ActRecStateType GetReceiveState(int target)
        {
            long currentTime = BJUtility.GetCurrentTimeStamp();
            if (receiveType == 0)
            {
                if (IsReachTarget(target))
                {
                    // receivedId holds target indexes, the same values passed to
                    // FindDataByTargetIndex.
                    if (receivedId.IndexOf(target) == -1)
                    {
                        if (currentTime >= beginTime && currentTime <= endTime)
                            return ActRecStateType.canReceive;
                        else
                            return ActRecStateType.cantReceive_outTime;
                    }
                    else
                        return ActRecStateType.cantReceive_received;
                }
                else
                {
                    return ActRecStateType.cantReceive_noReach;
                }
            }
            else if (currentTime >= endEventTime && currentTime <= endTime)
            {
                // Non-zero receive types get here only between endEventTime and endTime inclusive.
                // Outside that window, even after endTime, the caller gets cantReceive_waitTime.
                if (IsReachTarget(target))
                {
                    if (receivedId.IndexOf(target) == -1)
                        return ActRecStateType.canReceive;
                    else
                        return ActRecStateType.cantReceive_received;
                }
                else if (currentTime >= endEventTime && currentTime <= endTime)
                {
                    return ActRecStateType.cantReceive_noReach;
                }
                else
                {
                    return ActRecStateType.cantReceive_outTime;
                }
            }
            else
                return ActRecStateType.cantReceive_waitTime;
        }
        /// <summary>
        /// This checks the stored recState of each item and does not call GetReceiveState, so it
        /// reflects whatever state was last set on the items.
        /// </summary>
        public bool IsAtLeastOneCanReceive()
        {
            for (int i = 0; i < ItemLst.Count; i++)
            {
                if (ItemLst[i].recState == ActRecStateType.canReceive)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The comparison replaces the kept item when a later one has a larger index. With
        /// claimable indexes 2 and 5 it returns 5, and it returns null when nothing is claimable.
        /// </summary>
        public ActivityRewardItemData GetMinCanReceiveData()
        {
            ActivityRewardItemData data = null;
            for (int i = 0; i < ItemLst.Count; i++)
            {
                if (ItemLst[i].recState == ActRecStateType.canReceive)
                {
                    if (data == null || data.targetIndex < ItemLst[i].targetIndex)
                        data = ItemLst[i];
                }
            }
            return data;
        }

        private bool IsAlreadyReceived(int index)
        {
            return receivedId.Contains(index);
        }
        /// <summary>
        /// List.Find returns the first item with that index, or null when none has it.
        /// </summary>
        public ActivityRewardItemData FindDataByTargetIndex(int index)
        {
            return ItemLst.Find(d => d.targetIndex == index);
        }
        /// <summary>
        /// Every state except cantReceive_noReach counts: claimed, claimable and outTime items are
        /// all included.
        /// </summary>
        public int GetReachTargetNum()
        {
            int num = 0;
            for (int i = 0; i < ItemLst.Count; i++)
            {
                if (ItemLst[i].recState != ActRecStateType.cantReceive_noReach)
                    num++;
            }
            return num;
        }
        /// <summary>
        /// Among items not in cantReceive_noReach, this returns the one with the smallest
        /// targetIndex. With indexes 1 to 4 where 3 and 4 are reached, it returns 3. If none is
        /// reached it returns the item with the largest index, and it returns null for an empty
        /// list.
        /// </summary>
        public ActivityRewardItemData GetNowReachTarget()
        {
            ActivityRewardItemData minItem = null;
            ActivityRewardItemData data_back = null;
            for (int i = 0; i < ItemLst.Count; i++)
            {
                if (data_back == null || data_back.targetIndex < ItemLst[i].targetIndex)
                    data_back = ItemLst[i];
                if (ItemLst[i].recState != ActRecStateType.cantReceive_noReach)     //当前进度
                {
                    if (minItem == null || minItem.targetIndex > ItemLst[i].targetIndex)
                        minItem = ItemLst[i];
                }
            }
            if (minItem == null)
            {
                minItem = data_back;
                return minItem;
            }
            //当前进度显示
            return minItem;
        }
        /// <summary>
        /// The selection is the same as GetNowReachTarget. The result then steps back one index, so
        /// a smallest reached index of 3 gives item 2, while index 1 stays 1.
        /// </summary>
        public ActivityRewardItemData GetNextReachTarget()
        {
            ActivityRewardItemData minItem = null;
            ActivityRewardItemData data_back = null;
            for (int i = 0; i < ItemLst.Count; i++)
            {
                if (data_back == null || data_back.targetIndex < ItemLst[i].targetIndex)
                    data_back = ItemLst[i];
                if (ItemLst[i].recState != ActRecStateType.cantReceive_noReach)     //当前进度
                {
                    if (minItem == null || minItem.targetIndex > ItemLst[i].targetIndex)
                        minItem = ItemLst[i];
                }
            }
            if (minItem == null)
            {
                minItem = data_back;
                return minItem;
            }
            //当前进度显示
            if (minItem.targetIndex == 1)
            {
                minItem = FindDataByTargetIndex(minItem.targetIndex);
            }
            else
            {
                // If no item carries the lower index, Find gives null.
                minItem = FindDataByTargetIndex(minItem.targetIndex - 1);
            }
            return minItem;
        }
        /// <summary>
        /// A target is either one number or a "low-high" range. Negative progress or a negative
        /// bound never counts as reached.
        /// </summary>
        private bool IsReachTarget(int tIndex)
        {
            int playerValue = BJUtility.ParseStringToInt(value);
            string target = FindDataByTargetIndex(tIndex).targetValue;

            int[] regionTarget = null;
            if (target.Contains("-"))
            {
                // Only the first two parts of the split are used.
                string[] tagArray = target.Split('-');
                regionTarget = new int[2];
                regionTarget[0] = BJUtility.ParseStringToInt(tagArray[0]);
                regionTarget[1] = BJUtility.ParseStringToInt(tagArray[1]);
            }

            if (regionTarget != null)
            {
                if (playerValue < 0 || regionTarget[0] < 0 || regionTarget[1] < 0)
                {
                    return false;
                }
                else if (playerValue >= regionTarget[0])
                {
                    // A high bound of 0 means the range has no top. With "10-20", progress 15 is
                    // reached and 25 is not. With "10-0", any progress from 10 up is reached.
                    if (playerValue <= regionTarget[1] || regionTarget[1] == 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
            {
                if (playerValue < 0 || BJUtility.ParseStringToInt(target) < 0)
                {
                    return false;
                }
                else if (playerValue >= BJUtility.ParseStringToInt(target))
                    return true;
                else
                    return false;
            }
        }
    }
}
