/*
 * Keeps the player's bag of holiday gifts. GiftInfo wraps one gift's title, description, time
 * window and reward. When "fetch_player_info" fires, the manager waits a moment and then asks the
 * server for gifts. The reply replaces the bag and broadcasts "refresh_gift_Event" with whether
 * any gift is left. Removing the last gift broadcasts false.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameProtocol;


public class GiftInfo
{

    private string title_;
    private string desc_;
    private long endtime_;
    private long begintime_;
    private string id_;
    private RewardInfo reward_;

    public GiftInfo()
    {
    }

    public void Init(JsonValue jsonData)
    {
        title_ = jsonData.Get("title").GetString();
        desc_ = jsonData.Get("desc").GetString();
        begintime_ = jsonData.Get("begin").GetLong();
        endtime_ = jsonData.Get("end").GetLong();
        id_ = jsonData.Get("giftId").GetString();
        // The reward is read from the same gift object, not from a nested field.
        reward_ = new RewardInfo(jsonData);
    }

    public long GetBeginTime()
    {
        return begintime_;
    }

    public long GetEndTime()
    {
        return endtime_;
    }

    public string GetTitle()
    {
        return title_;
    }

    public string GetDesc()
    {
        return desc_;
    }

    public string GetID()
    {
        return id_;
    }

    public RewardInfo GetReward()
    {
        return reward_;
    }

    public int GetRemainDay()
    {
        // Whole days from the game's clock until the end time.
        return TimeSpan.FromSeconds(endtime_ - GameManager.GetInstance().GetCurrentTime()).Days;
    }

}


/// <summary>
/// 节日礼物管理
/// </summary>
public class GiftManager : MonoBehaviour,IBaseManager
{

    private static GiftManager instance_;

    /// <summary>
    /// Seconds waited by DelayPull before pulling gifts; WaitForSeconds still resumes on a later
    /// frame.
    /// </summary>
    public const float delayPull = 0.001f;

    private List<GiftInfo> bagGifts_;

    /// <summary>
    /// The bag exists from construction, so Reset and Add work before Init runs.
    /// </summary>
    public GiftManager()
    {
        bagGifts_ = new List<GiftInfo>();
    }

    public static GiftManager GetInstance()
    {
        return instance_;
    }

    public void Awake()
    {
        instance_ = this;
    }

    public IEnumerator Init()
    {
        MonitorManager.GetInstance().Add(this);
        Reset();
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);

        yield return 0;
    }

    private void Reset()
    {
        bagGifts_.Clear();
    }

    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        Reset();
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
    }

    public void SetGifts(JsonValue jsonData)
    {
        // Only the bag is emptied; the monitor entry and the fetch_player_info listener stay.
        Reset();
        // A null gift list leaves the bag empty and sends no refresh broadcast.
        if (jsonData.IsNull())
        {
            return;
        }

        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            GiftInfo info = new GiftInfo();
            info.Init(jsonData.Get(i));
            Add(info);
        }
        EventNotificationCenter.GetInstance().Broadcast<bool>("refresh_gift_Event",HasBagGift());
    }



    //处理延遲更新问题
    public IEnumerator DelayPull()
    {
        // Puts the request after the current "fetch_player_info" handling instead of running it
        // inside that broadcast.
        yield return new WaitForSeconds(delayPull);
        PullGift();
    }



    public void OnLoadNetInfo(JsonValue json)
    {
        StartCoroutine(DelayPull());
    }


    public void Add(GiftInfo gift)
    {
        bagGifts_.Add(gift);
    }

    public void Remove(GiftInfo gift)
    {
        Debug.Log("isRemove");
        bagGifts_.Remove(gift);
        // Broadcasts only when the bag has just become empty, so the value sent is always false.
        if (!HasBagGift())
            EventNotificationCenter.GetInstance().Broadcast<bool>("refresh_gift_Event", HasBagGift());
    }

    public List<GiftInfo> GetBagGifts()
    {
        return bagGifts_;
    }

    public bool HasBagGift()
    {
        return bagGifts_.Count > 0;
    }

    public GiftInfo GetTopBagGift()
    {
        // Returns null for an empty bag; otherwise the first gift in server order.
        if (bagGifts_.Count <= 0)
        {
            return null;
        }
        return bagGifts_[0];
    }

    public void PullGift()
    {
        // Sent without blocking; PullGiftSuccess passes the "gifts" field to SetGifts.
        SocketNetCommand cmd = new SocketNetCommand(this, (short)Protocol.PLAYER_GIFT_OBTAIN_REQUEST, PullGiftSuccess);
        cmd.SetIsBlock(false);
        SocketManager.GetInstance().Send(cmd);
    }

    private void PullGiftSuccess(JsonValue jsonData)
    {
        SetGifts(jsonData.Get("gifts"));
    }


}
