/*
 * Singleton holding the fishing game's count rules and rank rewards. Init reads the first scene
 * config row into a per-scene price list and the buy and free limits, then groups reward rows by
 * type. The used and bought counts come from the player-info event or from RefreshCount. The query
 * methods compare those counts with the limits to give remaining free plays, remaining purchases
 * and the price of the next purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SystemDelegate;
using SGK;
using EventNotificationCenterNamespace;

namespace Base{ public class FishLSManager:IBaseManager
{
    private static FishLSManager instance_;
    private LSharpBehavior mBehavior;
    public const string GAME_CONFIG_FISH_SCENE = "GameConfigFishScene";
    public const string GAME_CONFIG_FISH_REWARD = "GameConfigFishReward";

    public int totalFreeCount { get; private set; }
    public int maxBuyCount { get; private set; }
    public int usedFishGameCount { get; private set; }
    public int boughtFishGameCount { get; private set; }
    private Dictionary<int,List<int>> buyCountDic = new Dictionary<int, List<int>>();

    private Dictionary<int, List<CatchFishRankRewardInfo>> catchFishRewardList = new Dictionary<int, List<CatchFishRankRewardInfo>>();

    public FishLSManager(LSharpBehavior behavior){
        mBehavior = behavior;

        if(instance_ != null)
        {
            // A previous instance stops listening before it is replaced, so player-info updates
            // reach only the newest one.
            instance_.Destroy();
        }

        instance_ = this;
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", RefreshCountInfo);

    }

    public static FishLSManager GetInstance()
    {
        return instance_;
    }

    private void Destroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", RefreshCountInfo);
    }

    public IEnumerator Init()
    {
        MonitorManager.GetInstance().Add(this);

        JsonValue json = BJUtility.LoadJsonConfig(GAME_CONFIG_FISH_SCENE);
        // If the scene config is missing, Init stops before loading the limits or the reward
        // table.
        if (JsonUtility.IsNull(json))
        {
            yield break;
        }

        // Only the first row under root is read, so only one scene gets a price list.
        json = json.Get("root").Get(0);
        // countCostMoney holds a JSON array inside a string; it is parsed here into the ordered
        // per-purchase prices.
        JsonValue costDicJson = JsonUtility.ToObjectFromJS(json.Get("countCostMoney").GetString());
        List<int> costList = new List<int>();
        for (int i = 0; i < costDicJson.GetLength(); i++)
        {
            costList.Add(costDicJson.Get(i).GetInt());
        }
        buyCountDic[json.Get("sceneId").GetInt()] = costList;
        maxBuyCount = json.Get("maxBuyCount").GetInt();
        totalFreeCount = json.Get("freeCount").GetInt();

        JsonValue rewardJson = BJUtility.LoadJsonConfig(GAME_CONFIG_FISH_REWARD);
        if(rewardJson == null || rewardJson.IsNull())
        {
            yield break;
        }

        rewardJson = rewardJson.Get("root");
        for(int i=0;i<rewardJson.GetLength();i++)
        {
            JsonValue data = rewardJson.Get(i);
            CatchFishRankRewardInfo rewardInfo = new CatchFishRankRewardInfo();
            rewardInfo.Init(data);
            // Rows are bucketed by type in file order; the first row of a type creates its list.
            if(!catchFishRewardList.ContainsKey(rewardInfo.type))
            {
                catchFishRewardList[rewardInfo.type] = new List<CatchFishRankRewardInfo>();
            }
            catchFishRewardList[rewardInfo.type].Add(rewardInfo);
        }
        yield return 1;
    }

    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        buyCountDic.Clear();
        catchFishRewardList.Clear();
        maxBuyCount = 0;
        totalFreeCount = 0;
        boughtFishGameCount = 0;
        usedFishGameCount = 0;
    }

    private void RefreshCountInfo(JsonValue json)
    {
        boughtFishGameCount = json.Get("boughtFishGameCount").GetInt();
        usedFishGameCount = json.Get("usedFishGameCount").GetInt();
    }

    public List<CatchFishRankRewardInfo> GetRankRewardList(int type)
    {
       if(catchFishRewardList.ContainsKey(type))
        {
            return catchFishRewardList[type];
        }
        return null;
    }

    public void RefreshCount(JsonValue json)
    {
        boughtFishGameCount = json.Get("boughtFishGameCount").GetInt();
        usedFishGameCount = json.Get("usedFishGameCount").GetInt();
    }

    public int GetCurrentBuyCountCost(int sceneId)
    {
        // Returns 0 while free plays remain. Otherwise the price is indexed by purchases already
        // made, and past the end of the list the last price repeats. With prices [10, 20, 50] the
        // first purchase costs 10 and the fourth or any later one costs 50. The sceneId must have
        // a price list from Init.
        if(CheckHasFreeCount())
        {
            return 0;
        }

        if (boughtFishGameCount>=buyCountDic[sceneId].Count)
        {
            return buyCountDic[sceneId][buyCountDic[sceneId].Count - 1];
        }
        else
        {
            return buyCountDic[sceneId][boughtFishGameCount];
        }
    }

    public bool CheckHasFreeCount()
    {
        return usedFishGameCount < totalFreeCount;
    }

    public int GetFreeCountRemain()
    {
        if (CheckHasFreeCount())
        {
            // Free plays left, never negative: 3 free with 1 used gives 2, and once used reaches
            // the total it gives 0.
            return totalFreeCount - usedFishGameCount;
        }
        return 0;
    }

    public bool CheckHasBuyChance()
    {
        return boughtFishGameCount < maxBuyCount;
    }

    public int GetBuyCountRemain()
    {
        if (CheckHasBuyChance())
        {
            // Purchases left, never negative: a limit of 5 with 2 bought gives 3.
            return maxBuyCount - boughtFishGameCount;
        }
        return 0;
    }
}} 
