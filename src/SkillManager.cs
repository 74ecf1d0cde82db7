using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Module manager for skills and buffs: the skill, skill level and buff tables.
/// </summary>
public class SkillManager : IBaseManager
{
    private const string SKILL_CONFIG_PATH = "GameConfigSkill";
    private const string SKILL_LEVEL_CONFIG_PATH = "GameConfigSkillLevel";
    private const string BUFF_CONFIG_PATH = "GameConfigBuff";

    private static SkillManager instance_ = null;

    private Dictionary<int, SkillConfig> skillMap_ = new Dictionary<int, SkillConfig>();
    // skill id -> level -> row
    private Dictionary<int, SortedDictionary<int, SkillLevelConfig>> skillLevelMap_ = new Dictionary<int, SortedDictionary<int, SkillLevelConfig>>();
    private Dictionary<int, BuffConfig> buffMap_ = new Dictionary<int, BuffConfig>();

    public static SkillManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new SkillManager();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        JsonValue value = BJUtility.LoadJsonConfig(SKILL_CONFIG_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            SkillConfig config = new SkillConfig(value.Get(i));
            skillMap_[config.GetID()] = config;
        }
        yield return 0;
        value = BJUtility.LoadJsonConfig(SKILL_LEVEL_CONFIG_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            SkillLevelConfig config = new SkillLevelConfig(value.Get(i));
            if (!skillLevelMap_.ContainsKey(config.GetSkillId()))
            {
                skillLevelMap_[config.GetSkillId()] = new SortedDictionary<int, SkillLevelConfig>();
            }
            skillLevelMap_[config.GetSkillId()][config.GetLevel()] = config;
        }
        yield return 0;
        value = BJUtility.LoadJsonConfig(BUFF_CONFIG_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            BuffConfig config = new BuffConfig(value.Get(i));
            buffMap_[config.GetId()] = config;
        }
        yield return 0;
    }

    public void Clear()
    {
        skillMap_.Clear();
        skillLevelMap_.Clear();
        buffMap_.Clear();
    }

    /// <summary>
    /// Null for an unknown skill.
    /// </summary>
    public SkillConfig GetSkillMapByID(int skillId)
    {
        SkillConfig config;
        skillMap_.TryGetValue(skillId, out config);
        return config;
    }

    /// <summary>
    /// Null when the skill has no row at that level.
    /// </summary>
    public SkillLevelConfig GetSkillUpInfoByIdAndLv(int skillId, int level)
    {
        SortedDictionary<int, SkillLevelConfig> levels;
        SkillLevelConfig config = null;
        if (skillLevelMap_.TryGetValue(skillId, out levels))
        {
            levels.TryGetValue(level, out config);
        }
        return config;
    }

    /// <summary>
    /// The row a skill at this level levels up to.
    /// </summary>
    public SkillLevelConfig GetNextLevel(int skillId, int level)
    {
        return GetSkillUpInfoByIdAndLv(skillId, level + 1);
    }

    /// <summary>
    /// The values the level adds before growth; zeros (one per original value) without a row.
    /// </summary>
    public List<int> GetSkillBaseValue(int skillId, int level)
    {
        SkillLevelConfig config = GetSkillUpInfoByIdAndLv(skillId, level);
        if (config != null && config.GetBaseValues().Count > 0)
        {
            return config.GetBaseValues();
        }
        SkillConfig skill = GetSkillMapByID(skillId);
        return new List<int>(new int[skill != null ? skill.GetOriginalValues().Length : 0]);
    }

    /// <summary>
    /// The highest level of the skill; 0 when it has no levels.
    /// </summary>
    public int GetSkillLvMax(int skillId)
    {
        return GetSkillLvMax_byNow(skillId, int.MaxValue);
    }

    /// <summary>
    /// The highest level a role of roleLevel may raise the skill to.
    /// </summary>
    public int GetSkillLvMax_byNow(int skillId, int roleLevel)
    {
        int max = 0;
        SortedDictionary<int, SkillLevelConfig> levels;
        if (skillLevelMap_.TryGetValue(skillId, out levels))
        {
            foreach (SkillLevelConfig config in levels.Values)
            {
                if (config.GetNeedLevel() <= roleLevel && config.GetLevel() > max)
                {
                    max = config.GetLevel();
                }
            }
        }
        return max;
    }

    public BuffConfig GetBuffByID(int buffId)
    {
        BuffConfig config;
        buffMap_.TryGetValue(buffId, out config);
        return config;
    }
}
