/*
 * Holds one hero suit config read from JSON: suit, hero, skill and connect ids, a name, a
 * description, a nature value with its own description, a max star count and the raw "skills"
 * node. The constructor reads each value once, and getters only expose them; names and
 * descriptions come back as stored, with no LanguageManager lookup here.
 */
using LitJson;
using UnityEngine;
using SimpleFramework;

public class HeroSuitConfig
{
    public HeroSuitConfig(JsonValue json)
    {
        suitId_ = json.Get("suitId").GetInt();
        name_ = json.Get("name").GetString();
        desc_ = json.Get("desc").GetString();
        natureDesc_ = json.Get("natureDesc").GetString();
        heroId_ = json.Get("heroId").GetInt();
        nature_ = json.Get("nature").GetInt();
        skillId_ = json.Get("skillId").GetInt();
        // Kept as the JsonValue node itself rather than parsed, so callers read its structure
        // through GetSkills.
        skills_ = json.Get("skills");
        connectId_ = json.Get("connectId").GetInt();
        maxStar_ = json.Get("maxStar").GetInt();
    }

    public int GetMaxStar()
    {
        return maxStar_;
    }

    public int GetId()
    {
        return suitId_;
    }

    public string GetName()
    {
        return name_;
    }

    public string GetDesc()
    {
        return desc_;
    }

    public string GetNaturDesc()
    {
        return natureDesc_;
    }

    public int GetHeroId()
    {
        return heroId_;
    }

    public int GetNature()
    {
        return nature_;
    }

    public int GetSkillId()
    {
        return skillId_;
    }

    public JsonValue GetSkills()
    {
        return skills_;
    }

    public int GetConnectId()
    {
        return connectId_;
    }

    private const string MONSTER_NAME_PREFIX = "knapsack_item_";

    private int suitId_;
    private string name_;
    private string desc_;
    private string natureDesc_;
    private int heroId_;
    private int nature_;
    private int skillId_;
    private JsonValue skills_;
    private int connectId_;
    private int maxStar_;
}
