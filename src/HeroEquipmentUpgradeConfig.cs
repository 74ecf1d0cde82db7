/// <summary>
/// Upgrade row keyed by the equipment id as a string, holding a level and a max step; GetStep
/// returns the max step. The row JSON is kept for the object's lifetime, and the base BattleProp
/// and the cost RewardInfo are each built from it on first request and then cached. The JSON is not
/// cleared here because both getters read it.
/// </summary>
public class HeroEquipmentUpgradeConfig
{
    private int equipmentId_;
    private int level_;
    private int maxStep_;

    private BattleProp basePropInfo_;
    private RewardInfo costInfo_;

    private JsonValue mEquipJson;
    public HeroEquipmentUpgradeConfig(JsonValue json)
    {
        mEquipJson = json;
        equipmentId_ = json.Get("equipmentId").GetInt();
        level_ = json.Get("level").GetInt();
        maxStep_ = json.Get("maxStep").GetInt();
    }

    public string GetKey()
    {
        return equipmentId_.ToString();
    }
    
    public int GetLevel()
    {
        return level_;
    }

    public int GetStep()
    {
        return maxStep_;
    }

    public BattleProp GetBasePropInfo()
    {
        if (basePropInfo_ == null)
        {
            basePropInfo_ = new BattleProp();   
            basePropInfo_.Init(mEquipJson);
        }
        return basePropInfo_;
    }

    public RewardInfo GetCostInfo()
    {
        if (costInfo_ == null)
        {
            costInfo_ = new RewardInfo(mEquipJson);        
        }
        return costInfo_;
    }
}
