/*
 * Holds the player's friend list, pending friend requests, blacklist and received-PP count as a
 * singleton. The lists are filled from socket responses. LoadFriendList parses friends and
 * requests, and LoadFriendBackList rebuilds the blacklist and its uid lookup dictionary.
 * FilterBlackList checks requests against that dictionary, so requests are only filtered once the
 * blacklist has loaded. Changes are announced through onNotifyRefreshLabel, onNotifyGetFriendList
 * and EventNotificationCenter broadcasts. Lookups by uid or name go through List.Find with static
 * predicates that read the static searchUid and searchName fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using enum2int;
using System.Linq;

public class FriendManager : MonoBehaviour,IBaseManager
{
    public delegate void OnNotifyGetFriendList();
    public SystemDelegate.VoidDelegate onNotifyRefreshLabel;

    public OnNotifyGetFriendList onNotifyGetFriendList;

    public const string NEED_REFRESH_EVENT = "friend_need_refresh_event";

    public const string REFRESH_ITEM = "refresh_item";
    public const string REFRESH_LABEL = "refresh_label";

    public static bool hasNewRequest = false;

    /// <summary>
    /// Set by the first Awake only; GetInstance returns null until then.
    /// </summary>
    private static FriendManager instance_ = null;

    private int recePpNum_ = 0;

    private List<FriendInfo> friendList_ = new List<FriendInfo>();
    private List<FriendInfo> friendRequestList_ = new List<FriendInfo>();
    private List<FriendInfo> friendBackList_ = new List<FriendInfo>();

    /// <summary>
    /// Maps each blacklisted uid to itself and serves as a set for quick membership tests.
    /// </summary>
    private Dictionary<int, int> friendBlackListDic = new Dictionary<int, int>();

    public FriendLimit mAddLimit;
    /// <summary>
    /// 搜索标志值，值为开始搜索的好友的uid或者昵称
    /// </summary>
    private static int searchUid;
    private static string searchName;
    /// <summary>
    /// Target of the last SendAddBlackList, read back by OnAddBlackListSuccess when the reply
    /// arrives.
    /// </summary>
    private int mTargetid;

    public static FriendManager GetInstance()
    {
        return instance_;
    }

    public void SendGetFriendRequest()
    {

        SocketNetCommand cmd = new SocketNetCommand(this, (short)GameProtocol.Protocol.PLAYER_FRIEND_OBTAIN_REQUEST, LoadFriendList);
        cmd.SetIsBlock(false);
        cmd.AddField("gpId",PlayerInfo.GetInstance().GetGpId());
        SocketManager.GetInstance().Send(cmd);
    }

    public void SendGetFriendBackListRequest()
    {
        SocketNetCommand cmd = new SocketNetCommand(this, (short)GameProtocol.Protocol.PLAYER_BLACKLIST_OBTAIN_REQUEST, LoadFriendBackList);
        cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        cmd.SetIsBlock(false);
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// Undoes Init's registrations and empties the friend and blacklist lists. The request list,
    /// the blacklist dictionary and recePpNum_ are left as they are.
    /// </summary>
    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        EventNotificationCenter.GetInstance().RemoveListener("sync_build_notify_event", new EventNotificationCenter.Callback(NotifyFriendRequest));
        friendList_.Clear();
        friendBackList_.Clear();
    }

    public List<FriendInfo> GetFriendBackList()
    {
        return friendBackList_;
    }

    public Dictionary<int, int> GetFriendBackListDic()
    {
        return friendBlackListDic;
    }

    public List<FriendInfo> GetFriendList()
    {
        return friendList_;
    }

    public int GetFriendCount()
    {
        return friendList_.Count;
    }

    public int GetFriendMaxCount()
    {
        // int.Parse throws if the config value is missing or not an integer.
        return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("maxFriendCount"));
    }

    public int GetFriendRecePpMaxCount()
    {
        return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("friendRecePpMaxCount"));
    }

    public bool CanAddFriend()
    {
        // With a maximum of 50, 49 friends gives true and 50 gives false.
        return GetFriendCount() < GetFriendMaxCount();
    }

    public int GetLimitType()
    {
        return mAddLimit.mAddType;
    }

    public void SetLimit(FriendLimit limit_)
    {
        mAddLimit = limit_;
    }

    public int GetLimitLevel()
    {
        return mAddLimit.mAddLevel;
    }




    public void LoadFriendList(JsonValue jsonValue)
    {
        // REFRESH_LABEL goes out after the friend list is replaced but before the request list is,
        // so listeners see the new friends with the old requests.
        friendList_ = ParseFriendList(jsonValue.Get("friends"));
        EventNotificationCenter.GetInstance().Broadcast(REFRESH_LABEL);
        // Blacklisted requesters are dropped here using the current blacklist dictionary. If the
        // blacklist has not loaded yet, nothing is filtered.
        friendRequestList_ = FilterBlackList(ParseFriendList(jsonValue.Get("requestFriends")));


        recePpNum_ = jsonValue.Get("recePpNum").GetInt();
        // Updates the friends badge from the new request count before the get-list callback runs.
        NotifyFriendRequest();
        if (onNotifyGetFriendList != null)
        {
            onNotifyGetFriendList();
        }
    }


    public void AddFriends(JsonValue json)
    {
        List<FriendInfo> infoList = ParseFriendList(json);
        foreach (FriendInfo info in infoList)
        {
            if (!friendList_.Exists(a => IsFrienByGpid(info.uid)))
            {
                AddFriend(info);
            }
        }
    }

    public void LoadFriendMsg(JsonValue jsonValue)
    {
        // Replaces the add-friend limit that GetLimitType and GetLimitLevel read. Those getters
        // fail on null until this or SetLimit has run.
        mAddLimit = new FriendLimit(jsonValue);

    }

    /// <summary>
    /// 该玩家是否已经添加到黑名单了
    /// </summary>
    /// <param name="gpid"></param>
    /// <returns></returns>
    public bool IsInBlackList(int gpid)
    {
        if (friendBlackListDic.ContainsKey(gpid))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Changes the given list in place and returns the same list object. Any blacklisted uids it
    /// removes are sent to the server in one PLAYER_REFUSE_INDEED command with an empty reply
    /// handler.
    /// </summary>
    public List<FriendInfo> FilterBlackList(List<FriendInfo> list)
    {
        List<FriendInfo> friendRequestList = list;
        JsonValue json = JsonValue.Array();
        bool isFind = false;
        for (int i = 0; i < friendRequestList.Count; i++)
        {
            if (friendBlackListDic.ContainsKey(friendRequestList[i].uid))
            {
                //需要后台过滤掉
                json.Add(friendRequestList[i].uid);
                isFind = true;
                friendRequestList.Remove(friendRequestList[i]);
                // Steps back so the element shifted into slot i is checked next. In [A,B,C] with A
                // blacklisted, A is removed, i becomes -1, and the loop then checks B at index 0.
                i--;
            }
        }
        // The command is sent only when at least one request was removed, so an empty or clean
        // list makes no network call.
        if (isFind)
        {
            SocketNetCommand command = new SocketNetCommand((short)GameProtocol.Protocol.PLAYER_REFUSE_INDEED, (json_) => { });
            command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            command.AddField("ids", json);
            SocketManager.GetInstance().Send(command);
        }
        return friendRequestList;
    }

    /// <summary>
    /// 黑名单是在好友等数据之后才接收到
    /// 所以会是请求好友数据之后统一的过滤
    /// </summary>
    /// <param name="jsonValue"></param>
    public void LoadFriendBackList(JsonValue jsonValue)
    {
        friendBackList_ = ParseFriendList(jsonValue.Get("blacklistInfo"));
        // Cleared first so uids that are no longer in the server's blacklist drop out of the
        // lookup.
        friendBlackListDic.Clear();
        for (int i = 0; i < friendBackList_.Count; i++)
        {
            friendBlackListDic[friendBackList_[i].uid] = friendBackList_[i].uid;

        }
    }

    public void NotifyFriendRequest()
    {
        // Sends true while any friend request is pending, which the side menu's FRIENDS entry uses
        // as its notice flag.
        EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", (int)SideFunctionManager.HDLIST.FRIENDS, friendRequestList_.Count > 0);
    }

    /// <summary>
    /// 是否可以添加黑名单，目前玩家好友黑名单上限是100
    /// </summary>
    public bool IsCanAddBlackList()
    {
        // 99 entries returns true and 100 returns false.
        if (friendBlackListDic.Count < 100)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 添加黑名单
    /// </summary>
    /// <param name="targetGpid">添加的目标GPID</param>
    public void SendAddBlackList(int targetGpid)
    {
        this.mTargetid = targetGpid;
        // The reply is routed to OnAddBlackListSuccess, which relies on mTargetid having been set
        // just above.
        SocketNetCommand command = new SocketNetCommand((short)GameProtocol.Protocol.PLAYER_ADD_BLACKLIST, OnAddBlackListSuccess);
        command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        command.AddField("targetGpId", targetGpid);
        SocketManager.GetInstance().Send(command);
    }
    /// <summary>
    /// 发送添加成功消息回调
    /// </summary>
    /// <param name="json"></param>
    void OnAddBlackListSuccess(JsonValue json)
    {
        // Only a current friend is moved from the friend list into the blacklist list. Otherwise
        // only the dictionary gains the uid.
        if (IsFrienByGpid(mTargetid))
        {
            FriendInfo info = GetFriendByUid(mTargetid);
            friendBackList_.Add(info);
            // DeleteFriendByUid also fires onNotifyRefreshLabel before REFRESH_ITEM is broadcast.
            GetInstance().DeleteFriendByUid(mTargetid);
            EventNotificationCenter.GetInstance().Broadcast(REFRESH_ITEM);
        }
        friendBlackListDic[mTargetid] = mTargetid;
    }
    /// <summary>
    /// 判断通过gpid判断这个玩家是否已经是这个玩家的好友
    /// </summary>
    /// <param name="gpid"></param>
    /// <returns></returns>
    public bool IsFrienByGpid(int gpid)
    {
        // Linear scan of the friend list comparing uid; returns false for an empty list.
        foreach (FriendInfo info in friendList_)
        {
            if (info.uid == gpid)
            {
                return true;
            }
        }
        return false;
    }




    public void RemoveFriendRequest(FriendInfo friendInfo)
    {
        // The badge and label refresh below run even when the request was not in the list.
        if (friendRequestList_.Contains(friendInfo))
        {
            friendRequestList_.Remove(friendInfo);
        }

        if (onNotifyRefreshLabel != null)
        {
            onNotifyRefreshLabel();
        }
        NotifyFriendRequest();
    }

    public List<FriendInfo> GetRequestFriendList()
    {
        return friendRequestList_;
    }

    public int GetRecePpNum()
    {
        return recePpNum_;
    }

    /// <summary>
    /// 手动增加体力币
    /// </summary>
    /// <param name="val"></param>
    public void SetRecePpNum(int val)
    {
        // Adds to the current value rather than replacing it: 3 plus 2 gives 5. SetRecePpNum1
        // assigns instead.
        recePpNum_ += val;
    }

    public void SetRecePpNum1(int val)
    {
        recePpNum_ = val;
    }

    public FriendInfo GetFriendByIndex(int index)
    {
        FriendInfo friendInfo = null;
        // Out-of-range indexes, negatives included, give null instead of throwing.
        if (index >= 0 && index < friendList_.Count)
        {
            friendInfo = friendList_[index];
        }
        return friendInfo;
    }

    public FriendInfo GetFriendByUid(int uid)
    {
        // equalWithUid reads this static field, so it must be set right before Find.
        searchUid = uid;
        return friendList_.Find(equalWithUid);
    }

    public FriendInfo GetFriendByName(string nickName)
    {
        searchName = nickName;
        return friendList_.Find(equalWithName);
    }

    public void DeleteFriendByIndex(int index)
    {
        // Out-of-range indexes are ignored, and no refresh callback fires here, unlike
        // DeleteFriendByUid.
        if (index >= 0 && index < friendList_.Count)
        {
            friendList_.RemoveAt(index);
        }
    }

    /// <summary>
    /// 删除黑名单玩家
    /// </summary>
    /// <param name="uid"></param>
    public void DeleteBlackListByUid(int uid)
    {
        foreach (FriendInfo info in friendBackList_)
        {
            if (info.uid == uid)
            {
                friendBackList_.Remove(info);
                // Leaving at once after Remove keeps the enumerator from running on over a changed
                // list, which would throw.
                break;
            }
        }
        // The dictionary is cleaned separately, so a uid present in only one of the two stores is
        // still removed from it.
        if (friendBlackListDic.ContainsKey(uid))
        {
            friendBlackListDic.Remove(uid);
        }
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    /// <param name="uid"></param>
    public void DeleteFriendByUid(int uid)
    {
        foreach (FriendInfo info in friendList_)
        {
            if (info.uid == uid)
            {
                friendList_.Remove(info);
                break;
            }
        }


        if (onNotifyRefreshLabel != null)
        {
            onNotifyRefreshLabel();
        }
    }

    /// <summary>
    /// Appends without a duplicate check and then fires the label refresh.
    /// </summary>
    public void AddFriend(FriendInfo friendInfo)
    {
        friendList_.Add(friendInfo);

        if (onNotifyRefreshLabel != null)
        {
            onNotifyRefreshLabel();
        }
    }

    private void Awake()
    {
        // A second FriendManager logs an error and leaves the first one as the instance.
        if (instance_ == null)
        {
            instance_ = this;
        }
        else
        {
            Debug.LogError("FriendManager has be create!");
        }

    }

    public IEnumerator Init()
    {
        MonitorManager.GetInstance().Add(this);
        // Re-broadcasts the request badge each time "sync_build_notify_event" fires. Clear removes
        // this listener.
        EventNotificationCenter.GetInstance().AddListener("sync_build_notify_event", new EventNotificationCenter.Callback(NotifyFriendRequest));
        yield return 0;
    }

    public static List<FriendInfo> ParseFriendList(JsonValue json)
    {
        List<FriendInfo> friendInfoList = new List<FriendInfo>();

        // An empty JSON array gives an empty list; each element becomes one FriendInfo.
        for (int i = 0; i < json.GetLength(); ++i)
        {
            FriendInfo friendInfo = new FriendInfo(json.Get(i));
            friendInfoList.Add(friendInfo);
        }

        return friendInfoList;
    }

    private static bool equalWithUid(FriendInfo friendInfo)
    {
        return friendInfo.uid == searchUid;
    }

    private static bool equalWithName(FriendInfo friendInfo)
    {
        return friendInfo.nickName == searchName;
    }

    public void OnAddFriendFail(JsonValue json)
    {
        // Each known code shows its own weak tip. A code matching none of the checks shows
        // nothing.
        int msgCode = json.Get("sc").GetInt();
        if (msgCode == (int)FriendErrorType.SC_PLAYER_IS_FRIEND)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.has_been_friend.ToString()), true);
        }

        if (msgCode == (int)FriendErrorType.SC_ADD_OVER_LIMIT)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.tip_friend_fail_add_count_to_max.ToString()), true);
        }

        if (msgCode == (int)FriendErrorType.SC_FRIENED_REQUEST_EXIST)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.has_send_friend_request.ToString()), true);
        }

        if (msgCode == (int)FriendErrorType.SC_CANT_ADD_SELF)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.can_not_ddd_self.ToString()), true);
        }

        if (msgCode == (int)FriendErrorType.SC_YOU_HAVE_REQUESTED)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("has_friend_request_toBe_processed"), true);
        }

        //好友添加分享名片失败
        if (msgCode == (int)FriendErrorType.SC_SHARE_LOVE_CODE_DISABLED || msgCode == (int)FriendErrorType.SC_SHARE_LOVE_NOT_FULL || msgCode == (int)FriendErrorType.SC_SHARE_LOVE_OUT_OF_VALUE || msgCode == (int)FriendErrorType.SC_SHARE_LOVE_MEMER_LIMIT_BLACKLIST)
        {
            // The text key is built from the code itself, so each share-card failure has its own
            // "chat_error_" entry.
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("chat_error_" + msgCode), true);
        }
    }

}
