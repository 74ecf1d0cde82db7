using System.Collections.Generic;

namespace SGK
{
    /// <summary>
    /// One row of the fishing rank rewards: the ranks it covers and their rewards; rows are grouped by
    /// their rank list type (the fishing scene type).
    /// </summary>
    public class CatchFishRankRewardInfo
    {
        public int type;
        public string rank;
        public List<KnapsackItem> rewards;

        public void Init(JsonValue json)
        {
            type = json.Get("type").GetInt();
            rank = json.Get("rank").GetString();
            rewards = RewardInfo.CreateRewardInfo(JsonUtility.ToObjectFromJS(json.Get("reward").GetString())).GetItems();
        }
    }
}
