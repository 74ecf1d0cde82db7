using System.Collections.Generic;

/// <summary>
/// One rune step: rune id (step * 100 + position), the eidolon level it needs and what raising a
/// rune to it costs ("costCoin" and the items of "runCostInfo").
/// </summary>
public class EidolonRuneStepConfig
{
    public int id;
    public int needLevel;
    public int costCoin;
    private List<KnapsackItem> runCostInfo_ = new List<KnapsackItem>();

    public EidolonRuneStepConfig(JsonValue json)
    {
        id = JsonUtility.GetInt(json, "id", 0);
        needLevel = JsonUtility.GetInt(json, "needLevel", 0);
        costCoin = JsonUtility.GetInt(json, "costCoin", 0);
        JsonValue costs = json.Get("runCostInfo");
        for (int i = 0; i < costs.GetLength(); i++)
        {
            KnapsackItem item = new KnapsackItem();
            item.Init(costs.Get(i));
            runCostInfo_.Add(item);
        }
    }

    public List<KnapsackItem> GetRunCostInfo()
    {
        return runCostInfo_;
    }
}
