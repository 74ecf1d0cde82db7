/*
 * Reads one hero definition from JSON: ids and flags as ints, a description, and a skills field
 * that holds a JSON array as a string, which is parsed and copied into an int list.
 */
using System.Collections.Generic;

public class HeroConfig
{
    private int mHeroId;  
    private int mBattleType;
    private int mNature;
    private int mIsLong;
    private JsonValue mSkills;
    private List<int> mSkillList; 
    private string desc_;

    public HeroConfig(JsonValue json)
    {
        mHeroId = json.Get("heroId").GetInt();
        mNature = json.Get("nature").GetInt();
        mIsLong = json.Get("isLong").GetInt();
        desc_ = json.Get("desc").GetString();
        mSkillList = new List<int>();
        mSkills = JsonUtility.ToObjectFromJS(json.Get("skills").GetString());
        // Skill ids keep the order of the array; an empty array gives an empty list, not null.
        for (int i = 0; i < mSkills.GetLength(); i++)
        {
            mSkillList.Add(mSkills.Get(i).GetInt());
        }
        mBattleType = json.Get("battleType").GetInt();
    }

    public int GetId()
    {
        return mHeroId;
    }

    public List<int> GetSkills()
    {
        return mSkillList;
    }

    public int GetBattleType()
    {
        return mBattleType;
    }

    public int GetNature()
    {
        return mNature;
    }

    public int GetIsLong()
    {
        return mIsLong;
    }

    public string GetDesc()
    {
        return desc_;
    }
}
