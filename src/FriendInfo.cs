/// <summary>
/// Another player as friend lists, chat and the world show them, read from a player record.
/// </summary>
public class FriendInfo
{
    public int uid;
    public string nickName;
    public int iconId;
    public int level;
    public int heroId;
    public int honorId;
    public int fightPower;
    // Seconds since the player was last online.
    public int fromLastUpdateTime;
    public int mVipLevel;
    public string mGuildName;
    public int mGuildDuty;
    public bool isFriend;
    private int titleType_;
    private string coupleName_;

    public FriendInfo(JsonValue json)
    {
        // Keys missing from the record read as 0, false or an empty string, since JsonValue's
        // reads give those for absent keys.
        uid = json.Get("gpId").GetInt();
        nickName = json.Get("name").GetString();
        iconId = json.Get("icon").GetInt();
        level = json.Get("level").GetInt();
        heroId = json.Get("heroId").GetInt();
        honorId = json.Get("honorId").GetInt();
        fightPower = json.Get("battleCombat").GetInt();
        fromLastUpdateTime = json.Get("fromLastUpdateTime").GetInt();
        mVipLevel = json.Get("vipLevel").GetInt();
        // The guild fields come from the record's society keys.
        mGuildName = json.Get("societyName").GetString();
        mGuildDuty = json.Get("societyDuty").GetInt();
        // Read with GetBoolean, so true, "true" or a non-zero number all count as a friend.
        isFriend = json.Get("isFriend").GetBoolean();
        titleType_ = json.Get("titleType").GetInt();
        coupleName_ = json.Get("coupleName").GetString();
    }

    public int GetTitleType()
    {
        return titleType_;
    }

    public void SetTitleType(int titleType)
    {
        // Changes only this object's title type; the record it was read from is not kept or
        // touched.
        titleType_ = titleType;
    }

    public string GetCoulpeName()
    {
        return coupleName_;
    }
}
