/// <summary>
/// Today's purchases of one currency (coins, stamina or hsc) bought with diamonds: how many were
/// bought, how many are left, and what the next purchase gives and costs.
/// </summary>
public class CoinPpInfo
{
    public int CurBuyTimes;
    public int RemainTimes;
    public int NextBuyNum;
    public int NextCostNum;

    public void Init(JsonValue json)
    {
        CurBuyTimes = json.Get("curBuyTimes").GetInt();
        RemainTimes = json.Get("remainTimes").GetInt();
        NextBuyNum = json.Get("nextBuyNum").GetInt();
        NextCostNum = json.Get("nextCostNum").GetInt();
    }

    public int TotalTimes()
    {
        return CurBuyTimes + RemainTimes;
    }
}
