/*
 * The player state lives in one instance made on first use. Init subscribes NetLoadInfo to
 * "fetch_player_info", and each payload overwrites the fields. Clear unsubscribes and resets
 * everything, so Init must run again after Clear before broadcasts reach it. The creation time
 * comes only through SetCreateTime, and the VIP level is not kept here but asked of VipManager on
 * each call.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The signed-in player's own state: id, name, icon, battle value and today's buy counts. It is
/// filled from the game profile that "fetch_player_info" carries.
/// </summary>
public class PlayerInfo : IBaseManager
{
    private static PlayerInfo instance_;

    private string gpId_ = string.Empty;
    private string name_ = string.Empty;
    private int icon_;
    private int battleVal_;
    private long createTime_;
    private CoinPpInfo buyCoinInfo_ = new CoinPpInfo();
    private CoinPpInfo buyPpInfo_ = new CoinPpInfo();
    private CoinPpInfo buyHscInfo_ = new CoinPpInfo();
    // Ids of the VIP gifts already bought.
    private List<int> buyGiftList_ = new List<int>();

    public string CoupleName_ = string.Empty;
    public int TitleType_;
    public int ESCanBuyCount;

    public static PlayerInfo GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new PlayerInfo();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
        // The single yield makes Init a coroutine that finishes on its first step.
        yield return 0;
    }

    public void Clear()
    {
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", NetLoadInfo);
        gpId_ = string.Empty;
        name_ = string.Empty;
        icon_ = 0;
        battleVal_ = 0;
        createTime_ = 0;
        CoupleName_ = string.Empty;
        TitleType_ = 0;
        ESCanBuyCount = 0;
        // Clear swaps in new buy records, while NetLoadInfo reloads the existing ones in place, so
        // a record taken from a getter before Clear keeps the old data.
        buyCoinInfo_ = new CoinPpInfo();
        buyPpInfo_ = new CoinPpInfo();
        buyHscInfo_ = new CoinPpInfo();
        buyGiftList_.Clear();
    }

    /// <summary>
    /// Every field but the creation time is read; createTime_ is left as it was.
    /// </summary>
    private void NetLoadInfo(JsonValue json)
    {
        gpId_ = json.Get("gpId").GetString();
        name_ = json.Get("name").GetString();
        icon_ = json.Get("icon").GetInt();
        battleVal_ = json.Get("battleVal").GetInt();
        CoupleName_ = json.Get("coupleName").GetString();
        TitleType_ = json.Get("titleType").GetInt();
        ESCanBuyCount = json.Get("esCanBuyCount").GetInt();
        buyCoinInfo_.Init(json.Get("buyCoinInfo"));
        buyPpInfo_.Init(json.Get("buyPpInfo"));
        buyHscInfo_.Init(json.Get("buyHscInfo"));
        // Cleared first so the list holds only this payload's ids instead of adding to the old
        // ones.
        buyGiftList_.Clear();
        JsonUtility.CopyJsonToIntList(json.Get("buyGiftList"), buyGiftList_);
    }

    public string GetGpId()
    {
        return gpId_;
    }

    public string GetName()
    {
        return name_;
    }

    public void SetName(string name)
    {
        name_ = name;
    }

    public int GetIcon()
    {
        return icon_;
    }

    public void SetIcon(int icon)
    {
        icon_ = icon;
    }

    /// <summary>
    /// The level VipManager works out from the VIP score.
    /// </summary>
    public int GetVipLevel()
    {
        return Base.VipManager.GetInstance().GetVipLevel();
    }

    public int GetBattleVal()
    {
        return battleVal_;
    }

    public long GetCreateTime()
    {
        return createTime_;
    }

    public void SetCreateTime(long createTime)
    {
        createTime_ = createTime;
    }

    public CoinPpInfo GetBuyCoinInfo()
    {
        return buyCoinInfo_;
    }

    public CoinPpInfo GetBuyPpInfo()
    {
        return buyPpInfo_;
    }

    public CoinPpInfo GetBuyHscInfo()
    {
        return buyHscInfo_;
    }

    /// <summary>
    /// This is the live list, not a copy; changes made by callers change this state.
    /// </summary>
    public List<int> GetBuyGiftList()
    {
        return buyGiftList_;
    }

    /// <summary>
    /// Adds one id and ignores duplicates: adding 3 twice leaves a single 3.
    /// </summary>
    public void SetBuyGiftList(int giftId)
    {
        if (!buyGiftList_.Contains(giftId))
        {
            buyGiftList_.Add(giftId);
        }
    }
}
