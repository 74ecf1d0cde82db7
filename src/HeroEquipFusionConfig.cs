/// <summary>
/// Holds one fusion row: equipment type, star, raw extraProps JSON, and a fusion cost parsed from a
/// JSON string. Name and description come from GlobalConfig by type. The whole row JSON is kept
/// until GetExtraProp first builds a BattleExtraProp from its "propType"/"propVal" fields, caches
/// it and drops the JSON.
/// </summary>
public class HeroEquipFusionConfig
{
    private int type_;
    private int star_;
    private JsonValue extraProps_;
    private BattleExtraProp mExtraProp;
    private JsonValue mExtraTotalValue;
    private RewardInfo funsionCostInfo_;

    public HeroEquipFusionConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        type_ = json.Get("type").GetInt();
        star_ = json.Get("star").GetInt();
        extraProps_ = json.Get("extraProps");
        funsionCostInfo_ = RewardInfo.CreateCostInfo(JsonUtility.ToObjectFromJS(json.Get("fusionCostInfo").GetString()));
    }

    public RewardInfo GetFunsionCostInfo()
    {
        return funsionCostInfo_;
    }

    public int GetEquipmentType()
    {
        return type_;
    }
    
    public int GetStar()
    {
        return star_;
    }
    
    public JsonValue GetExtraPropJs()
    {
        return extraProps_;
    }

    public string GetName()
    {
        return GlobalConfig.GetKnapsackName(type_);
    }
    
    public string GetDesc()
    {
        return GlobalConfig.GetKnapsackDesc(type_);
    }
    
    public BattleExtraProp GetExtraProp()
    {
        if (mExtraProp == null)
        {
            mExtraProp = new BattleExtraProp();
            mExtraProp.InitProp(mExtraTotalValue, "propType", "propVal");
            // From this point the cache is the only source; the null check on mExtraProp keeps
            // InitProp from being called again with the cleared JSON.
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
