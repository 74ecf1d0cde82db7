/*
 * Holds one arena battle log entry read from a JSON object. For both the battle side and the
 * target side it keeps rank, id, name, icon, level, combat power, buff id and VIP level, plus the
 * result and creation time. The constructor copies each key into a private field once, and the
 * read-only properties return the values unchanged. ToJson writes a subset of the keys back under
 * the same names. CompareTo orders entries by creation time, so a sorted list puts the newest
 * first.
 */
using System;
using SimpleFramework;

public class ArenaLogsInfo : IComparable<ArenaLogsInfo>
{
    private string mId;
    private int    mBattleRank;
    private string mBattleGpId;
    private string mBattleName;
    private int    mBattleIcon;
    private int    mBattleLevel;
    private int    mTargetRank;
    private string mTargetGpId;
    private string mTargetName;
    private int    mTargetIcon;
    private int    mTargetLevel;
    /// <summary>
    /// Kept as the raw integer from the "isWin" key; it is not converted to a bool here, so callers
    /// compare it themselves.
    /// </summary>
    private int    mIsWin;
    private long   mCreatedAt;

    /// <summary>
    /// Filled from the "battleCombat" and "targetCombat" keys; the attackPower and defendPower
    /// properties widen these ints to long.
    /// </summary>
    private int    mAttackerBattlePower;
    private int    mDefenderBattlePower;

    private int mBattleBuffId;
    private int mBattleVip;
    private int mTargetBuffId;
    private int mTargetVip;

    /// <summary>
    /// No key is checked with IsNull first, unlike GoodsInfo.Init, so whatever Get returns for an
    /// absent key goes straight to the typed getter.
    /// </summary>
    public ArenaLogsInfo(JsonValue json)
    {
        mId = json.Get("id").GetString();
        mBattleRank = json.Get("battleRank").GetInt();
        mBattleGpId = json.Get("battleGpId").GetString();
        mBattleName = json.Get("battleName").GetString();
        mBattleIcon = json.Get("battleIcon").GetInt();
        mBattleLevel = json.Get("battleLevel").GetInt();
        mTargetRank = json.Get("targetRank").GetInt();
        mTargetGpId = json.Get("targetGpId").GetString();
        mTargetName = json.Get("targetName").GetString();
        mTargetIcon = json.Get("targetIcon").GetInt();
        mTargetLevel = json.Get("targetLevel").GetInt();
        mIsWin = json.Get("isWin").GetInt();
        mCreatedAt = json.Get("createdAt").GetLong();

        mAttackerBattlePower = json.Get("battleCombat").GetInt();
        mDefenderBattlePower = json.Get("targetCombat").GetInt();

        mBattleBuffId = json.Get("battleBuffId").GetInt();
        mBattleVip = json.Get("battleVipLevel").GetInt();
        mTargetBuffId = json.Get("targetBuffId").GetInt();
        mTargetVip = json.Get("targetVipLevel").GetInt();
    }

    public string id { get { return mId; } }

    public int battleBuffId { get { return mBattleBuffId; } }
    public int battleVip { get { return mBattleVip; } }
    public int targetBuffId { get { return mTargetBuffId; } }
    public int targetVip { get { return mTargetVip; } }

    public int battleRank  { get { return mBattleRank; } }
    public string battleGpId { get { return mBattleGpId; } }
    public string battleName { get { return mBattleName; } }
    public int battleIcon { get { return mBattleIcon; } }
    public int battleLevel { get { return mBattleLevel; } }
    public int targetRank { get { return mTargetRank; } }
    public string targetGpId { get { return mTargetGpId; } }
    public string targetName { get { return mTargetName; } }
    public int targetIcon { get { return mTargetIcon; } }
    public int targetLevel { get { return mTargetLevel; } }
    public int isWin { get { return mIsWin; } }
    public long createdAt { get { return mCreatedAt; } }
    public long attackPower { get { return mAttackerBattlePower; } }
    public long defendPower { get { return mDefenderBattlePower; } }

    /// <summary>
    /// Uses the key names the constructor reads, including "battleCombat" and "targetCombat" for
    /// the power fields; the buff id and VIP level fields are not written.
    /// </summary>
    public JsonValue ToJson()
    {
        JsonValue result = new JsonValue();
        result.Add("id", mId);
        result.Add("battleRank", mBattleRank);
        result.Add("battleGpId", mBattleGpId);
        result.Add("battleName", mBattleName);
        result.Add("battleIcon", mBattleIcon);
        result.Add("battleLevel", mBattleLevel);
        result.Add("targetRank", mTargetRank);
        result.Add("targetGpId", mTargetGpId);
        result.Add("targetName", mTargetName);
        result.Add("targetIcon", mTargetIcon);
        result.Add("targetLevel", mTargetLevel);
        result.Add("isWin", mIsWin);
        result.Add("createdAt", mCreatedAt);
        result.Add("battleCombat", mAttackerBattlePower);
        result.Add("targetCombat", mDefenderBattlePower);
        return result;
    }

    /// <summary>
    /// Sorts newest first: a later createdAt gives -1. Equal times compare as 0.
    /// </summary>
    public int CompareTo(ArenaLogsInfo other)
    {
        // A createdAt of 100 against another of 200 returns 1, so this entry sorts after the newer
        // one, while 200 against 100 returns -1. other must be non-null, because its createdAt is
        // read directly.
        if (createdAt < other.createdAt)
        {
            return 1;
        }

        return createdAt == other.createdAt ? 0 : -1;
    }
}
