/*
 * Pithy row read from JSON: "level" and "step", with the step stored as the star. The full row is
 * kept until GetExtraProp first builds a BattleProp from its "propType"/"propVal" entries, then it
 * is cleared. Unlike the advance and enchant rows, GetAllPropMap returns the member map created
 * empty in the constructor, not the BattleProp's map.
 */
using System.Collections.Generic;

public class HeroEquipmentPithyConfig {
    private int level;
    private int star;
    private int attack;
    private int armor;
    private int hp;

    private int magicAttack;
    private int magicArmor;

    private Dictionary<string, int> mPropMaps;

    private BattleProp mExtraProp;

    private JsonValue mExtraTotalValue;

    public HeroEquipmentPithyConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        level = json.Get("level").GetInt();
        star = json.Get("step").GetInt();
        mPropMaps = new Dictionary<string, int>();
    }

    /// <summary>
    /// Returns a new empty map on each call, independent of any instance.
    /// </summary>
    public static Dictionary<string, int> GetInitPropMap()
    {
        return new Dictionary<string, int>();
    }

    public Dictionary<string, int> GetAllPropMap()
    {
        return mPropMaps;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetStar()
    {
        return star;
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
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
