/*
 * Represents one owned piece of equipment, built either from JSON or from explicit values. Both
 * constructors resolve the equipment, step and suit configs through the HeroManager singleton and
 * then load the suit's skill ids, so those configs must already be loaded. The enchant level is
 * derived from accumulated exp against the category's enchant table. Other methods combine this
 * piece's configs with HeroManager state: suit info lookup, counting pieces of the same suit, a
 * combined sort value and a name colour for each suit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroEquipmentInfo {

    private const string HERO_EQUIPMENT_ICON = "equipment_icons_atlas";
    private const string HERO_EQUIPMENT_ICON_GRAY = "equipment_icons_gray_atlas";
    /// <summary>
    /// Weights for GetEquipmentComBatValue. The suit outranks the star and the star outranks the
    /// step, as long as star and step each stay below 100.
    /// </summary>
    private const int SUIT_PARAM = 100000;
    private const int STAR_PARAM = 1000;
    private const int STEP_PARAM = 10;
    
    private string id_;
    private int equipmentId_;
    private int step_;
    private int star_;
    private JsonValue extraProp_;

    private int level_;
    private int enchantExp_;
    private int enchantLv_;

    //配置
    private HeroEquipmentConfig equipmentConfig_;
    private HeroEquipmentStepConfig equipmentStepConfig_;
    private HeroEquipmentUpgradeConfig upgradeConfig_;

    //套装
    private HeroSuitConfig suitConfig_;
    private HeroSuitInfoConfig suitInfoConfig_;
    /// <summary>
    /// Filled by GetSuitInfoBySuitId and returned from it.
    /// </summary>
    private Dictionary<int, HeroSuitInfoConfig> curSuitInfoMap_ = new Dictionary<int, HeroSuitInfoConfig>();

    private List<int> curSkillIdList_ = new List<int>();

    private HeroInfo heroInfo_;
	
	public HeroEquipmentInfo(JsonValue json)
    {
        id_ = json.Get("id").GetString();
        equipmentId_ = json.Get("equipmentId").GetInt();
        step_ = json.Get("step").GetInt();
        star_ = json.Get("star").GetInt();
        extraProp_ = json.Get("extraProp");
        enchantExp_ = json.Get("exp").GetInt();
        // Must come after equipmentId_ and enchantExp_ are set, because ParseEnchantLv finds the
        // category through the id and compares against the exp.
        enchantLv_ = ParseEnchantLv();
        equipmentConfig_ = HeroManager.GetInstance().GetEquipmentByType(equipmentId_);
        equipmentStepConfig_ = HeroManager.GetInstance().GetEquipmentStepByKey(equipmentId_, step_);
        level_ = json.Get("level").GetInt();

        // The suit is looked up through the equipment config found above, so that lookup must
        // succeed first.
        suitConfig_ = HeroManager.GetInstance().GetHeroSuitById(equipmentConfig_.GetSuitId());
        InitSuitSkill();
    }

    /// <summary>
    /// Star, exp and enchant level are not set here and stay 0, so GetStar, GetEnchantExp and
    /// GetEnchantLv return 0 for objects built this way.
    /// </summary>
    public HeroEquipmentInfo(string id, int equipmentid, int step, JsonValue extraProp, int upgradeLv)
    {
        id_ = id;
        equipmentId_ = equipmentid;
        step_ = step;
        extraProp_ = extraProp;

        equipmentConfig_ = HeroManager.GetInstance().GetEquipmentByType(equipmentId_);
        equipmentStepConfig_ = HeroManager.GetInstance().GetEquipmentStepByKey(equipmentid, step);
        level_ = upgradeLv;

        suitConfig_ = HeroManager.GetInstance().GetHeroSuitById(equipmentConfig_.GetSuitId());
        InitSuitSkill();
    }

    private void InitSuitSkill()
    {
        // The suit config's skills field holds a JSON array as a string; it is parsed and each id
        // is appended to the list in order.
        JsonValue skillIdsJV = JsonUtility.ToObjectFromJS(suitConfig_.GetSkills().GetString());

        for (int i = 0; i < skillIdsJV.GetLength(); i++)
        {
            curSkillIdList_.Add(skillIdsJV.Get(i).GetInt());
        }
    }

    public List<int> GetSuitSkillIdList()
    {
        return curSkillIdList_;
    }

    /// <summary>
    /// Builds a battle skill for the suit's skill id. Its step is the current HeroManager hero's
    /// star once that star reaches the skill's unlock star, and 0 otherwise. For example, with
    /// unlock star 3, a hero at star 5 gives step 5 and a hero at star 2 gives step 0.
    /// </summary>
    public BattleSkill GetSuitChangeShapSkill()
    {
        int skillId = suitConfig_.GetSkillId();
        SkillConfig skillConfig = SkillManager.GetInstance().GetSkillMapByID(skillId);

        int skillStep = 0;
        if (HeroManager.GetInstance().GetHeroInfo().GetStar() >= skillConfig.GetUnlockStar())
        {
            skillStep = HeroManager.GetInstance().GetHeroInfo().GetStar();
        }

        BattleSkill skill = new BattleSkill();
        skill.Init(skillId, skillStep, 0);
        return skill;
    }

    public int GetUpgradeLevel()
    {
        return level_;    
    }

    public string GetId()
    {
        return id_;
    }

    public int GetEquipmentId()
    {
        return equipmentId_;
    }

    public int GetStep()
    {
        return step_;
    }

    public void SetStep(int val)
    {
        step_ = val;
    }
	
	public int GetStar()
    {
        return star_;
    }

    public int GetLimitLv()
    {
        return equipmentConfig_.GetLevelLimit();
    }

    public string GetName()
    {
        return equipmentConfig_.GetName();
    }

    public int GetSuitId()
    {
        return equipmentConfig_.GetSuitId();
    }

    public JsonValue GetExtraProp()
    {
        return extraProp_;
    }

    /// <summary>
    /// True only when the step is 0, the level is 1 and the enchant exp is 0.
    /// </summary>
    public bool IsZero()
    {
        return step_ == 0 && level_ == 1 && enchantExp_ == 0;
    }

    /// <summary>
    /// Returns the index i where table[i] exp &lt;= exp &lt; table[i+1] exp, or the last index once
    /// the loop reaches it, and 0 for an empty table. For example, with thresholds 0, 100 and 300,
    /// exp 150 gives 1 and exp 500 gives 2.
    /// </summary>
    public int ParseEnchantLv()
    {
        EquipmentEnchantConfig[] enchantConfigs = HeroManager.GetInstance().GetEquipEnchantConfigs(GetEquipmentCategroyInt());
        for (int i = 0; i < enchantConfigs.Length; i++)
        {
            int curExp = enchantConfigs[i].GetUpgradeExp();
            if (i >= enchantConfigs.Length - 1)//最大的情况
            {
                return i;
            }
            int nextExp = enchantConfigs[i + 1].GetUpgradeExp();
            if (enchantExp_ >= curExp && enchantExp_ < nextExp)
            {
                return i;
            }
        }
        return 0;
    }

    public int GetEnchantLv()
    {
        return enchantLv_;
    }

    public int GetEnchantExp()
    {
        return enchantExp_;
    }

    public string GetCategroyNameByType()
    {
        // Turns the category int into the name of its HeroEquipmentEnum member; Enum.GetName
        // returns null if no member has that value.
        return Enum.GetName(typeof(HeroEquipmentEnum), HeroManager.GetInstance().GetEquipmentByType(equipmentId_).GetCategory());
    }

    public int GetEquipmentCategroyInt()
    {
        return HeroManager.GetInstance().GetEquipmentByType(equipmentId_).GetCategory();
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
        return isGray ? HERO_EQUIPMENT_ICON_GRAY : HERO_EQUIPMENT_ICON;
    }

    /// <summary>
    /// For example, suit 502, star 3 and step 4 give 50200000 + 3000 + 40 = 50203040.
    /// </summary>
    public int GetEquipmentComBatValue()
    {
        return GetSuitId() * SUIT_PARAM + GetStar() * STAR_PARAM + step_ * STEP_PARAM;
    }

    public HeroSuitConfig GetSuitConfig()
    {
        return suitConfig_;
    }

    public HeroSuitInfoConfig GetSuitInfoConfig()
    {
        return suitInfoConfig_;
    }

    public HeroEquipmentConfig GetEquipmentConfig()
    {
        return equipmentConfig_;
    }

    public HeroEquipmentStepConfig GetEquipmentStepConfig()
    {
        return equipmentStepConfig_;
    }

    /// <summary>
    /// Copies every suit-info entry that matches this piece's suit from HeroManager's map into the
    /// member dictionary and returns that same dictionary. Entries are added or overwritten across
    /// calls but never removed.
    /// </summary>
    public Dictionary<int, HeroSuitInfoConfig> GetSuitInfoBySuitId()
    {
        Dictionary<int, HeroSuitInfoConfig> map = HeroManager.GetInstance().GetHeroSuitInfoMap();
        foreach (KeyValuePair<int, HeroSuitInfoConfig> suitInfoKv in map)
        {
            if (suitInfoKv.Value.GetSuitId() == equipmentConfig_.GetSuitId())
            {
                curSuitInfoMap_[suitInfoKv.Key] = suitInfoKv.Value;
            }
        }
        return curSuitInfoMap_;
    }

    /// <summary>
    /// Counts pieces in HeroManager's suit map that share this suit id, then looks up suit info by
    /// suit id and that count. For example, three suit-502 pieces give the key for (502, 3).
    /// </summary>
    public HeroSuitInfoConfig GetCurHeroPutSuitInfo()
    {
        Dictionary<string, HeroEquipmentInfo> map = HeroManager.GetInstance().GetSuitMap();
        int suitId = equipmentConfig_.GetSuitId();
        int num = 0;
        foreach (KeyValuePair<string, HeroEquipmentInfo> suitKV in map)
        {
            if (suitKV.Value.GetEquipmentConfig().GetSuitId() == suitId)
            {
                num++;
            }
        }

        string suitKey = HeroSuitInfoConfig.GetSuitInfoByKey(suitId, num);

        return HeroManager.GetInstance().GetHeroSuitInfoByKey(suitKey);
    }

    //不同装备套装 套装名字颜色改变
    public Color RefreshEquipNameClor()
    {
        // Suit ids 502, 503, 504, 506 and 507 each get a fixed colour whose 0–255 components are
        // divided by 255; any other suit is white.
        int suitId = equipmentConfig_.GetSuitId();
        Color suitNameColor;
        suitNameColor = new Color();
        if (suitId == 502)
        {
            suitNameColor = new Color(00f/255f,192f/255f,255f/255f);
        }
        else if(suitId == 503)
        {
            suitNameColor = new Color(141/255f, 1f, 0f/255f);
        }
        else if (suitId == 504)
        {
            suitNameColor = new Color(208/255f, 77/255f, 77/255f);
        }
        else if (suitId == 506)
        {
            suitNameColor = new Color(165/255f, 106/255f, 238/255f);
        }
        else if (suitId == 507)
        {
            suitNameColor = new Color(1f, 191/255f, 0f/255f);
        }
        else
        {
            suitNameColor = Color.white;
        }
        return suitNameColor;
    }
}
