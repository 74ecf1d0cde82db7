/*
 * Builds the player's hero from the "hero" object of the given JSON: plain ints, battle props
 * through BattleProp.Init, fashion ids appended to a list, and learned skills keyed by skill id.
 * Every skill id in the hero's HeroConfig that is still missing then gets a BattleSkill made from
 * its id alone, so the map holds all configured skills, learned or not. Afterwards only AddExp and
 * SetLevel change level and exp. GetNature looks the config up again on each call. The getters
 * return the live list and map, so callers' changes show here.
 */
using System.Collections.Generic;

/// <summary>
/// The player's hero, read from the "hero" record of the player profile or of a reply that
/// changes it: character id, level, exp, star, battle value and stats, skills and worn fashions.
/// </summary>
public class HeroInfo
{
    private int charactorId_;
    private int level_;
    private int exp_;
    private int star_;
    private int battleCombat_;
    private BattleProp battleProp_ = new BattleProp();
    private List<int> fashions_ = new List<int>();
    private Dictionary<int, BattleSkill> skillsMap_ = new Dictionary<int, BattleSkill>();

    public HeroInfo(JsonValue userJson)
    {
        JsonValue hero = userJson.Get("hero");
        charactorId_ = hero.Get("heroId").GetInt();
        level_ = hero.Get("level").GetInt();
        exp_ = hero.Get("exp").GetInt();
        star_ = hero.Get("star").GetInt();
        battleCombat_ = hero.Get("battleCombat").GetInt();
        battleProp_.Init(hero.Get("battleProp"));
        JsonUtility.CopyJsonToIntList(hero.Get("fashions"), fashions_);
        JsonValue skills = hero.Get("skills");
        for (int i = 0; i < skills.GetLength(); i++)
        {
            BattleSkill skill = new BattleSkill();
            skill.Init(skills.Get(i));
            // Two entries with the same skill id leave only the later one.
            skillsMap_[skill.GetSkillID()] = skill;
        }
        // Skills of the hero's config not yet learned are listed too, as EidolonInfo does.
        HeroConfig config;
        // A hero id missing from the hero map adds no unlearned skills and raises no error.
        if (HeroManager.GetInstance().GetHeroMap().TryGetValue(charactorId_, out config))
        {
            foreach (int skillId in config.GetSkills())
            {
                if (!skillsMap_.ContainsKey(skillId))
                {
                    skillsMap_[skillId] = new BattleSkill(skillId);
                }
            }
        }
    }

    public int GetCharactorId()
    {
        return charactorId_;
    }

    public int GetLevel()
    {
        return level_;
    }

    public int GetExp()
    {
        return exp_;
    }

    /// <summary>
    /// Only exp grows here; the level stays until SetLevel sets level and exp together.
    /// </summary>
    public void AddExp(int exp)
    {
        exp_ += exp;
    }

    public void SetLevel(int level, int exp)
    {
        level_ = level;
        exp_ = exp;
    }

    public int GetStar()
    {
        return star_;
    }

    public int GetNature()
    {
        return HeroManager.GetInstance().GetHeroConfigById(charactorId_).GetNature();
    }

    public int GetBattleCombat()
    {
        return battleCombat_;
    }

    public BattleProp GetBattleProp()
    {
        return battleProp_;
    }

    public List<int> GetFashions()
    {
        return fashions_;
    }

    public Dictionary<int, BattleSkill> GetSkillList()
    {
        return skillsMap_;
    }
}
