/*
 * Step row for one equipment id, filled through public properties. Init must run after they are
 * set, because it replaces a missing cost list with an empty one and builds the base BattleProp
 * from propType and propVal. Until Init runs, GetBasePropInfo returns null.
 */
using System.Collections.Generic;

public class HeroEquipmentStepConfig
{
    public int equipmentId
    {
        get;
        set;
    }
    public int maxStep
    {
        get;
        set;
    }
    public int propType
    {
        get;
        set;
    }
    public int propVal
    {
        get;
        set;
    }
    public int step
    {
        get;
        set;
    }
    public List<KnapsackItem> costInfo
    {
        get;
        set;
    }

    public void Init()
    {
        if(costInfo == null)
        {
            costInfo = new List<KnapsackItem>();
        }
        basePropInfo = new BattleProp();
        // propVal is passed as a string; for example, 25 becomes "25".
        basePropInfo.InitProp(propType, propVal.ToString());
    }

    public int GetKey()
    {
        return equipmentId;
    }

    public int GetStep()
    {
        return step;
    }

    public int GetMaxStep()
    {
        return maxStep;
    }

    private BattleProp basePropInfo;
    public BattleProp GetBasePropInfo()
    {
        return basePropInfo;
    }

    public List<KnapsackItem> GetCostInfo()
    {
        return costInfo;
    }
}
