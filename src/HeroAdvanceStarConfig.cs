/*
 * Star-advance row whose public properties are set from outside, not by a constructor. Init must
 * run after they are set so that a missing cost list becomes an empty one, which GetCostInfo and
 * GetCostItem rely on. GetKey and the static FormatKey build the same "heroId_star" string, so a
 * key taken from a config matches a key built from raw ids.
 */
using System.Collections.Generic;

public class HeroAdvanceStarConfig 
{
    public int heroId
    {get;set;}
    public int levelLimit
    {get;set;}
    public int star
    {get;set;}
    public int step
    {get;set;}
    public string starDesc
    {get;set;}
    public string desc
    {get;set;}
    public List<KnapsackItem> costInfo
    {get;set;}
    public int advancePropType
    {get;set;}
    public int mirrorLevelLimit
    {get;set;}
    public Dictionary<string, int> mirrorStrengthenInfo
    {get;set;}
    public bool needBattle
    {get;set;}
    public void Init()
    {
        // Without this check, a row with no cost would leave costInfo null, and GetCostItem would
        // throw when it loops over it.
        if(costInfo == null)
        {
            costInfo = new List<KnapsackItem>();
        }
    }

    public int GetId()
    {
        return heroId;
    }

    public int GetLevelLimit()
    {
        return levelLimit;
    }

    public bool IsNeedBattle()
    {
        return needBattle;
    }

    public Dictionary<string, int> GetMirrorStrength()
    {
        return mirrorStrengthenInfo;
    }

    public int GetMirrorLevelLimit()
    {
        return mirrorLevelLimit;
    }

    public int GetStar()
    {
        return star;
    }

    public int GetStep()
    {
        return step;
    }

    public string GetStarDesc()
    {
        return starDesc;
    }

    public string GetDesc()
    {
        return desc;
    }

    public List<KnapsackItem> GetCostInfo()
    {
        return costInfo;
    }
    
    public int GetAdvancePropType()
    {
        return advancePropType;
    }

    public string GetKey()
    {
        return heroId + "_" + star;
    }

    public static string FormatKey(int heroId, int star)
    {
        return heroId + "_" + star;
    }

    /// <summary>
    /// Returns the first cost entry whose item type equals t, or null when none matches. For
    /// example, with costs of types 1001 and 1002, t = 1002 gives the second entry.
    /// </summary>
    public KnapsackItem GetCostItem(int t)
    {
        KnapsackItem item = null;
        foreach(KnapsackItem temp in costInfo)
        {
            if(temp.GetItemType() == t)
            {
                item = temp;
                break;
            }
        }
        return item;
    }
}
