/// <summary>
/// Holds one convoy entry from the map data, filled by InitRob from a convoyInfo JSON object plus
/// an elapsed-time value passed in separately. The convoy fields are always read. The player block
/// and relationship are read only when playerInfo is present; otherwise they keep their previous
/// values. Map position is not parsed here: it is set through SetPositionNow and read back by
/// RobController.RefreshItem to choose a slot. GetIsMyGpId compares the stored id with the local
/// player's id.
/// </summary>
public class RobInfo
{
    private JsonValue convoyInfo;
    private string mGpId;
    private int mTimeGo;
    private int mPillagedCount;
    private JsonValue team;
    private int mDragonId;
    private int mRewardType;
    private JsonValue rewardInfo;
    private JsonValue playerInfo;
    private string mName;
    private int mHeroId;
    private int mIcon;
    private int mLevel;
    private int mBattleCombat;
    private string mSocietyName;
    private JsonValue teamInfo;
    private int mRelationship;
    private int mPositionNow;

    public RobInfo()
    {
    }

    public void InitRob(JsonValue convoyInfo, int time)
    {
        this.mGpId = convoyInfo.Get("gpId").GetString();
        // Elapsed time comes from the caller, not from convoyInfo. ReFreshMap compares it with the
        // need time to pick the stage.
        this.mTimeGo = time;
        this.mPillagedCount = convoyInfo.Get("pillagedCount").GetInt();
        this.team = convoyInfo.Get("team");
        this.mDragonId = convoyInfo.Get("dragonId").GetInt();
        this.mRewardType = convoyInfo.Get("rewardType").GetInt();
        this.rewardInfo = convoyInfo.Get("rewardInfo");
        // An entry without playerInfo returns here, so on a fresh instance the name, hero, icon,
        // level, combat, society, team info and relationship stay null or zero.
        if (convoyInfo.Get("playerInfo").IsNull())
        {
            return;
        }
        this.playerInfo = convoyInfo.Get("playerInfo");
        this.mName = this.playerInfo.Get("name").GetString();
        this.mHeroId = this.playerInfo.Get("heroId").GetInt();
        this.mIcon = this.playerInfo.Get("icon").GetInt();
        this.mLevel = this.playerInfo.Get("level").GetInt();
        this.mBattleCombat = this.playerInfo.Get("battleCombat").GetInt();
        this.mSocietyName = this.playerInfo.Get("societyName").GetString();
        this.teamInfo = this.playerInfo.Get("teamInfo");
        this.mRelationship = convoyInfo.Get("relationship").GetInt();
    }

    public string GetGpId()
    {
        return this.mGpId;
    }

    public bool GetIsMyGpId()
    {
        return this.mGpId == PlayerInfo.GetInstance().GetGpId();
    }

    public int GetTimeGo()
    {
        return this.mTimeGo;
    }

    public int GetPillagedCount()
    {
        return this.mPillagedCount;
    }

    public JsonValue GetTeam()
    {
        return this.team;
    }

    public int GetDragonId()
    {
        return this.mDragonId;
    }

    public int GetRewardType()
    {
        return this.mRewardType;
    }

    public JsonValue GetRewardInfo()
    {
        return this.rewardInfo;
    }

    public JsonValue GetPlayerInfo()
    {
        return this.playerInfo;
    }

    public string GetName()
    {
        return this.mName;
    }

    public int GetHeroId()
    {
        return this.mHeroId;
    }

    public int GetIcon()
    {
        return this.mIcon;
    }

    public int GetLevel()
    {
        return this.mLevel;
    }

    public int GetBattleCombat()
    {
        return this.mBattleCombat;
    }

    public string GetSocietyName()
    {
        return this.mSocietyName;
    }

    public JsonValue GetTeamInfo()
    {
        return this.teamInfo;
    }

    public int GetRelationship()
    {
        return this.mRelationship;
    }

    public void SetPositionNow(int position)
    {
        this.mPositionNow = position;
    }

    public int GetPositionNow()
    {
        return this.mPositionNow;
    }
}
