namespace Base
{
    /// <summary>
    /// One festival exchange row: its id, how many times it can be used, and the trade (the reward
    /// items and the cost items of the same row).
    /// </summary>
    public class FestivalExchangeInfo
    {
        public int id;
        public int limite;
        public RewardInfo reward;

        public FestivalExchangeInfo(JsonValue json)
        {
            id = json.Get("id").GetInt();
            limite = json.Get("limite").GetInt();
            reward = new RewardInfo(json);
        }
    }
}
