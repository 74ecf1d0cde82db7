/*
 * Advance row keyed by level and step. The whole JSON row is kept until the first GetExtraProp
 * call turns it into a BattleProp through InitPropMore with the "propType"/"propVal" keys, after
 * which the JSON is released. GetAllPropMap goes through GetExtraProp, so it also triggers that
 * build.
 */
using System.Collections.Generic;

public class HeroEquipmentAdvanceConfig {
    private int level;
    private int step;
    private int attack;
    private int armor;
    private int hp;

    private int magicAttack;
    private int magicArmor;

    private Dictionary<string, int> mPropMaps;
    
    private BattleProp mExtraProp;

    private JsonValue mExtraTotalValue;

    public HeroEquipmentAdvanceConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        level = json.Get("level").GetInt();
        step = json.Get("step").GetInt();
        mPropMaps = new Dictionary<string, int>();
    }

    /// <summary>
    /// Returns a new empty map on each call, so callers can fill it without sharing state.
    /// </summary>
    public static Dictionary<string, string> GetInitPropMap()
    {
        return new Dictionary<string, string>();
    }

    public Dictionary<string, string> GetAllPropMap()
    {
        return GetExtraProp().GetPropMap();
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetStep()
    {
        return step;
    }

    public int GetAttack()
    {
        return attack;
    }

    public int GetArmor()
    {
        return armor;
    }

    public int GetHp()
    {
        return hp;
    }

    public int GetMagicAttack()
    {
        return magicAttack;
    }

    public int GetMagicArmor()
    {
        return magicArmor;
    }

    public BattleProp GetExtraProp()
    {
        if (mExtraProp == null)
        {
            mExtraProp = new BattleProp();
            mExtraProp.InitPropMore(mExtraTotalValue, "propType", "propVal");
            // Clearing the JSON lets it be collected; later calls return the cached BattleProp
            // because mExtraProp is no longer null.
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
