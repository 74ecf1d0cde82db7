/// <summary>
/// Equipment definition read from JSON: type, category, star, suit, level limit and extra-prop
/// settings as ints or raw JSON, plus a recycling reward and a compose cost, each parsed from a
/// JSON string into a RewardInfo. Name and description are looked up in GlobalConfig by type. The
/// full row JSON stays referenced until GetExtraProp first builds and caches a BattleExtraProp from
/// it; after that the reference is cleared.
/// </summary>
public class HeroEquipmentConfig
{

    private int type_;	 
    private int category_;
    private int star_;
    private int suitId_;
    private int levelLimit_;	
    private int extraPropNum_;
    private JsonValue extraProps_;
    private JsonValue extraPropRate_;
    private BattleExtraProp mExtraProp;
    private JsonValue mExtraTotalValue;

    private RewardInfo recyclingRewardInfo_;
    private RewardInfo composeCostInfo_;

	private int fusionEquipNum_;
	public HeroEquipmentConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        type_ = json.Get("type").GetInt();
        category_ = json.Get("category").GetInt();
        star_ = json.Get("star").GetInt();
        suitId_ = json.Get("suitId").GetInt();
        levelLimit_ = json.Get("levelLimit").GetInt();
        extraPropNum_ = json.Get("extraPropNum").GetInt();
        extraPropRate_ = json.Get("extraPropRate");
        extraProps_ = json.Get("extraProps");
		// The JSON key is "fusionEquipmentNum", while the accessor is named GetFusionEquipNum.
		fusionEquipNum_ = json.Get("fusionEquipmentNum").GetInt();
        // The recycling reward is built with CreateRewardInfo and the compose cost with
        // CreateCostInfo, so each goes through its own RewardInfo factory.
        recyclingRewardInfo_ = RewardInfo.CreateRewardInfo(JsonUtility.ToObjectFromJS(json.Get("recyclingRewardInfo").GetString()));
        composeCostInfo_ = RewardInfo.CreateCostInfo(JsonUtility.ToObjectFromJS(json.Get("composeCostInfo").GetString()));
    }

	public int GetFusionEquipNum()
	{
		return fusionEquipNum_;
	}

    public RewardInfo GetrecyclingRewardInfo()
    {
        return recyclingRewardInfo_;
    }

    public RewardInfo GetComposeCostInfo()
    {
        return composeCostInfo_;
    }
    
    public int GetEquipmentType()
    {
        return type_;
    }

    public int GetCategory()
    {
        return category_;
    }
    
    public int GetStar()
    {
        return star_;
    }

    public int GetSuitId()
    {
        return suitId_;
    }

    public int GetLevelLimit()
    {
        return levelLimit_;
    }
    
    public int GetExtraPropNum()
    {
        return extraPropNum_;
    }

    public JsonValue GetExtraPropRate()
    {
        return extraPropRate_;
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
            mExtraProp.Init(mExtraTotalValue);
            // After this line, later calls skip Init and return the cache; Init is never given the
            // cleared JSON.
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
