/*
 * Holds one eidolon's state, read by Init from a JSON record: exp, level, star, land and node,
 * guard building, combat value, battle props, fates, runes, skills and battle-prop gifts. Init
 * merges that record with static config from EidolonManager and GlobalConfig. Config skills that
 * the record lacks are added as new BattleSkill entries. One EidolonGiftInfo is built per
 * configured gift type, and it takes its value from the record when the type's name is a key
 * there. Getters return the internal dictionaries themselves, so callers see later changes.
 * Setters change single fields and do not rebuild the gift or skill maps.
 */
using enums;
using System;
using System.Collections.Generic;

public class EidolonInfo
{
    private const string EIDOLON_ICON_PREFIX = "player_icons";

    private int eidolonId_;

    private int exp_;

    private int level_;

    private int star_;

    private string landId_;

    private int nodeId_;

    private string guardBuildingId_;

    private int guardBuildingPos_;

    private long guardBeginTime_;

    private int battleCombat_;

    private int runesLevel_;

    /// <summary>
    /// -1 means not yet computed. Init sets it at its end, and GetStep fills it lazily if it is
    /// still -1.
    /// </summary>
    private int step_ = -1;

    private bool mIsTipOpen;

    private BattleProp battleProp_ = new BattleProp();

    /// <summary>
    /// Keyed by the id EidolonRuneInfo reports after its Init, with one entry per value in the
    /// record's runes array.
    /// </summary>
    private Dictionary<int, EidolonRuneInfo> runeInfoMap_ = new Dictionary<int, EidolonRuneInfo>();

    private Dictionary<int, EidolonGiftInfo> giftInfoMap_ = new Dictionary<int, EidolonGiftInfo>();

    /// <summary>
    /// Keyed by skill id; holds the record's skills plus each config skill the record lacks.
    /// </summary>
    private Dictionary<int, BattleSkill> skillsMap_ = new Dictionary<int, BattleSkill>();

    /// <summary>
    /// Assigned only when the record's battlePropGift is not null; otherwise it stays null.
    /// </summary>
    private JsonValue battlePropGift_;

    private JsonValue fates_;

    /// <summary>
    /// Replaced in Init by the config's list of gift types; position i also selects the open and
    /// interval levels from GlobalConfig.
    /// </summary>
    private List<int> mBattlePropGiftList = new List<int>();

    /// <summary>
    /// Keyed by fate id string; neither Init nor SetFateInfoMap overwrites an existing key.
    /// </summary>
    private Dictionary<string, FateLvInfo> fateInfoMap_ = new Dictionary<string, FateLvInfo>();

    private EidolonMaxStarProp mMaxStarProp;

    public EidolonInfo() { }

    public EidolonMaxStarProp GetEidolonMaxStarProp()
    {
        return mMaxStarProp;
    }

    /// <summary>
    /// Expects EidolonManager to have a config for the record's eidolonId, because the config is
    /// used without a null check. The maps are not cleared first, so a second call overwrites
    /// runes, skills and gifts by key but keeps earlier fate entries and their old levels.
    /// </summary>
    public void Init(JsonValue json)
    {
        eidolonId_ = json.Get("eidolonId").GetInt();
        exp_ = json.Get("exp").GetInt();
        level_ = json.Get("level").GetInt();
        runesLevel_ = json.Get("runesLevel").GetInt();
        star_ = json.Get("star").GetInt();
        landId_ = json.Get("landId").GetString();
        nodeId_ = json.Get("nodeId").GetInt();
        mMaxStarProp = new EidolonMaxStarProp(json.Get("maxStarProp"));
        // Any value above 0 opens the tip, so 0 or a negative value closes it.
        mIsTipOpen = JsonUtility.GetInt(json, "isShowTip", 1) > 0;
        guardBuildingId_ = json.Get("guardBuildingId").GetString();
        guardBuildingPos_ = json.Get("guardBuildingPos").GetInt();
        guardBeginTime_ = json.Get("guardBeginTime").GetLong();
        battleCombat_ = json.Get("battleCombat").GetInt();
        battleProp_.Init(json.Get("battleProp"));
        // When fates is null, fates_ and the fate map keep what they already held.
        if (!json.Get("fates").IsNull())
        {
            fates_ = json.Get("fates");
            
            foreach (string key in fates_.GetKeys())
            {
                if (!this.fateInfoMap_.ContainsKey(key))
                {
                    FateLvInfo temp = new FateLvInfo(key, fates_.Get(key).GetInt());
                    fateInfoMap_.Add(key, temp);
                }
            }
        }
        

        JsonValue runs = json.Get("runes");
        for (int j = 0; j < runs.GetLength(); j++)
        {
            EidolonRuneInfo info = new EidolonRuneInfo();
            // Each runes entry is a plain int paired with this eidolon's id; the map key is
            // whatever GetId then returns.
            info.Init(runs.Get(j).GetInt(), eidolonId_);
            runeInfoMap_[info.GetId()] = info;
        }
        JsonValue myskills = json.Get("skills");
        for (int j = 0; j < myskills.GetLength(); j++)
        {
            BattleSkill skillinfo = new BattleSkill();
            skillinfo.Init(myskills.Get(j));
            // A duplicate skill id in the record replaces the earlier entry.
            skillsMap_[skillinfo.GetSkillID()] = skillinfo;
        }
        EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_);
        for (int i = 0; i < config.GetSkills().Count; i++)
        {
            // Skills the record already carries keep their parsed data; only missing ones get a
            // fresh BattleSkill built from the id alone.
            if (!skillsMap_.ContainsKey(config.GetSkills()[i]))
            {
                skillsMap_[config.GetSkills()[i]] = new BattleSkill(config.GetSkills()[i]);
            }
        }
        this.mBattlePropGiftList = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_).GetBattlePropGift();

        // Without a battlePropGift object this stays four nulls, so no type name matches below and
        // each gift's value stays 0.
        string[] gifts = new string[4];

        if (!json.Get("battlePropGift").IsNull())
        {
            battlePropGift_ = json.Get("battlePropGift");
            gifts = battlePropGift_.GetKeys();
        }
        for (int i = 0; i < this.mBattlePropGiftList.Count; i++)
        {
            EidolonGiftInfo info = new EidolonGiftInfo();
            // Open and interval levels are chosen by the gift's position in the list, not by its
            // type.
            int openLV = GlobalConfig.GetInstance().GetTalentOpenLv(i);
            int intervalLv = GlobalConfig.GetInstance().GetGiftPropIntervalLv(i);
            int type = this.mBattlePropGiftList[i];
            string typename = string.Empty;
            int value = 0;

            // Finds the enum member name for the numeric type; with no match, typename stays empty
            // and value stays 0.
            foreach (BattlePropEnum val in Enum.GetValues(typeof(BattlePropEnum)))
            {
                if ((int)val == type)
                {
                    typename = Enum.GetName(typeof(BattlePropEnum), (int)val);
                    break;
                }
            }

            for (int j = 0; j < gifts.Length; j++)
            {
                if (gifts[j] == typename)
                {
                    value = GetBattlePropGift().Get(typename).GetInt();
                    break;
                }
            }
            // Star and level are captured as they are at this moment; a later SetLevel does not
            // update the gift.
            info.Init(GetStar(), type, typename, value, openLV, GetLevel(), intervalLv);
            // If two config entries have the same type, only the later gift remains.
            giftInfoMap_[info.GetGiftType()] = info;
        }
        step_ = EidolonTool.GetStarQuality(star_);
    }

    public int GetQuality()
    {
        EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_);
        return config.GetQuality();
    }

    public int GetRuneLv()
    {
        return this.runesLevel_;
    }

    public Dictionary<string, FateLvInfo> GetFateInfoMap()
    {
        return fateInfoMap_;
    }

    /// <summary>
    /// Reads the fate's level from the fates JSON kept by Init and adds it only when the id is new;
    /// an existing entry keeps its old level.
    /// </summary>
    public void SetFateInfoMap(string FateId)
    {
        FateLvInfo temp = new FateLvInfo(FateId, fates_.Get(FateId).GetInt());
        if (!this.fateInfoMap_.ContainsKey(FateId))
        {
            fateInfoMap_.Add(FateId, temp);
        }
    }

    /// <summary>
    /// An unknown id gives null here, while the rune, gift and skill lookups by id use the indexer
    /// and throw KeyNotFoundException.
    /// </summary>
    public FateLvInfo GetFateLvInfoByFateId(string FateId)
    {
        if (this.fateInfoMap_.ContainsKey(FateId))
            return fateInfoMap_[FateId];
        return null;
    }

    public int GetNature()
    {
        return EidolonManager.GetInstance().GetEidolonConfig(eidolonId_).GetNature();
    }

    public int GetEidolonID()
    {
        return eidolonId_;
    }

    public int GetExp()
    {
        return exp_;
    }

    /// <summary>
    /// Adds to exp with no level change; level moves only through SetLevel.
    /// </summary>
    public void Addexp(int val)
    {
        this.exp_ += val;
    }
    
    public void SetExp(int val)
    {
        exp_ = val;
    }

    public int GetLevel()
    {
        return level_;
    }

    public void SetLevel(int val)
    {
        level_ = val;
    }

    public int GetStar()
    {
        return star_;
    }

    public int GetStep()
    {
        if (step_ == -1)
        {
            step_ = EidolonTool.GetStarQuality(star_);
        }
        return step_;
    }

    public bool IsTipOpen()
    {
        return this.mIsTipOpen;
    }

    public void SetIsTipOpen(bool isTipOpen)
    {
        this.mIsTipOpen = isTipOpen;
    }

    public string GetLandId()
    {
        return landId_;
    }

    public int GetNodeId()
    {
        return nodeId_;
    }

    public string GetGuardBuildingId()
    {
        return guardBuildingId_;
    }

    public void SetGuardBuildingId(string buildId)
    {
        guardBuildingId_ = buildId;
    }

    public void SetGuardBuildingPos(int pos)
    {
        guardBuildingPos_ = pos;
    }

    public int GetGuardBuildingPos()
    {
        return guardBuildingPos_;
    }

    public long GetGuardBeginTime()
    {
        return guardBeginTime_;
    }

    public int GetBattleCombat()
    {
        return battleCombat_;
    }

    public JsonValue GetBattlePropGift()
    {
        return battlePropGift_;
    }

    public BattleProp GetBattleProp()
    {
        return battleProp_;
    }

    public Dictionary<int, BattleSkill> GetSkills()
    {
        return skillsMap_;
    }

    public BattleSkill GetSkillBySkillID(int skillid)
    {
        return skillsMap_[skillid];
    }

    public Dictionary<int, EidolonRuneInfo> GetRuneInfo()
    {
        return runeInfoMap_;
    }

    public Dictionary<int, EidolonGiftInfo> GetGiftInfo()
    {
        return giftInfoMap_;
    }

    public EidolonRuneInfo GetRuneInfoByRuneId(int id)
    {
        return runeInfoMap_[id];
    }

    public EidolonGiftInfo GetGiftInfoByGiftType(int type)
    {
        return giftInfoMap_[type];
    }

    /// <summary>
    /// 用于查找h_eidolon_star 和 h_eidolon_star_quality 配表的key
    /// </summary>
    /// <returns></returns>
    public string GetKeyFormat()
    {
        // Uses the step_ field as Init set it, not GetStep; e.g. id 1001, star 3, step 2 gives
        // "1001_3_2".
        return eidolonId_ + "_" + star_ + "_" + step_;
    }

    /// <summary>
    /// 用于查找h_eidolon_star 的下一星级key
    /// </summary>
    /// <returns></returns>
    public string GetNextKeyFormat()
    {
        // Uses only id and next star, e.g. id 1001 at star 3 gives "1001_4"; no max-star check is
        // made here.
        return eidolonId_ + "_" + (star_ + 1);
    }

    public static string GetAtlasName()
    {
        return GetAtlasName(false);
    }

    public static string GetGrayAtlasName()
    {
        return GetAtlasName(true);
    }

    public static string GetAtlasName(bool isGray)
    {
        // True gives "player_icons_gray"; false gives "player_icons".
        return isGray ? EIDOLON_ICON_PREFIX + "_gray" : EIDOLON_ICON_PREFIX;
    }

    public bool IsMaxLv()
    {
        int lvMax = GlobalConfig.GetInstance().GetEidolonMaxLevel();
        // Reaching the configured max exactly already counts as max.
        if (level_ >= lvMax)
        {
            return true;
        }
        return false;
    }

    public int GetMaxStar()
    {
        return GlobalConfig.GetInstance().GetEidolonMaxStar();
    }
}
