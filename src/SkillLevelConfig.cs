using System.Collections.Generic;

/// <summary>
/// One level of a skill: the values it adds at its base level, their growth per level above it,
/// the cost to reach it and the role level it needs.
/// </summary>
public class SkillLevelConfig
{
    private int skillId_;
    private int level_;
    private int baseLevel_;
    private int needLevel_;
    private List<int> baseValues_ = new List<int>();
    private List<int> valueGrowth_ = new List<int>();
    private List<KnapsackItem> costReward_ = new List<KnapsackItem>();

    public SkillLevelConfig(JsonValue json)
    {
        skillId_ = JsonUtility.GetInt(json, "skillId", 0);
        level_ = JsonUtility.GetInt(json, "level", 0);
        baseLevel_ = JsonUtility.GetInt(json, "baseLevel", level_);
        needLevel_ = JsonUtility.GetInt(json, "needLevel", 0);
        JsonUtility.CopyJsonToIntList(json.Get("baseValues"), baseValues_);
        JsonUtility.CopyJsonToIntList(json.Get("valueGrowth"), valueGrowth_);
        JsonValue cost = json.Get("cost");
        for (int i = 0; i < cost.GetLength(); i++)
        {
            KnapsackItem item = new KnapsackItem();
            item.Init(cost.Get(i));
            costReward_.Add(item);
        }
    }

    public int GetSkillId()
    {
        return skillId_;
    }

    public int GetLevel()
    {
        return level_;
    }

    public int GetBaseLevel()
    {
        return baseLevel_;
    }

    public int GetNeedLevel()
    {
        return needLevel_;
    }

    public List<int> GetBaseValues()
    {
        return baseValues_;
    }

    public List<int> GetValueGrowth()
    {
        return valueGrowth_;
    }

    public List<KnapsackItem> GetCostReward()
    {
        return costReward_;
    }
}
