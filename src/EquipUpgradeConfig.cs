/*
 * Holds one equipment upgrade row read from JSON: the current and next suit ids, a cost parsed
 * from a JSON string into a RewardInfo, and success rates copied from a JSON array string into an
 * int list.
 */
using System.Collections.Generic;

public class EquipUpgradeConfig
{
    private int mSuitId;
    private int mNextSuitId;
    private RewardInfo mCostInfo;
    private List<int> mSuccessRate = new List<int>();

    public EquipUpgradeConfig(JsonValue json)
    {
        mSuitId = json.Get("suitId").GetInt();
        mNextSuitId = json.Get("nextSuitId").GetInt();
        mCostInfo = RewardInfo.CreateCostInfo(JsonUtility.ToObjectFromJS(json.Get("costInfo").GetString()));
        JsonValue successRatejson = JsonUtility.ToObjectFromJS(json.Get("successRate").GetString());
        JsonUtility.CopyJsonToIntList(successRatejson, mSuccessRate);
    }

    public int GetNextSuitId()
    {
        return mNextSuitId;
    }

    public int GetSuitId()
    {
        return mSuitId;
    }

    public RewardInfo GetCostInfo()
    {
        return mCostInfo;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller are seen by every other caller.
    /// </summary>
    public List<int> GetSuccessRate()
    {
        return mSuccessRate;
    }
}
