/*
 * Enchant row: the JSON "step" field becomes the enchant level and "level" becomes the level. The
 * rest of the row is kept and turned into a BattleProp on the first GetExtraProp call.
 */
using System.Collections.Generic;

public class HeroEquipmentEnchantConfig {
    private int level;
    private int enchantLevel;
    private int attack;
    private int armor;
    private int hp;

    private int magicAttack;
    private int magicArmor;

    private Dictionary<string, int> mPropMaps;

    private BattleProp mExtraProp;

    private JsonValue mExtraTotalValue;
    public HeroEquipmentEnchantConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        enchantLevel = json.Get("step").GetInt();
        level = json.Get("level").GetInt();
        mPropMaps = new Dictionary<string, int>();
    }

    /// <summary>
    /// Goes through GetExtraProp, so the first call builds and caches the BattleProp.
    /// </summary>
    public Dictionary<string, string> GetAllPropMap()
    {
        return GetExtraProp().GetPropMap();
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetEnchantLevel()
    {
        return enchantLevel;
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
            // InitPropMore reads the "propType"/"propVal" keys. The JSON is dropped on the next
            // line, and later calls reuse the cache.
            mExtraProp.InitPropMore(mExtraTotalValue, "propType", "propVal");
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
