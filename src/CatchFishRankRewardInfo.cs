namespace SGK
{
    /// <summary>
    /// One row of the fishing rank rewards; rows are grouped by their rank list type.
    /// </summary>
    public class CatchFishRankRewardInfo
    {
        public int type;

        public void Init(JsonValue json)
        {
            type = json.Get("type").GetInt();
        }
    }
}
