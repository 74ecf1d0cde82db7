namespace Base
{
    /// <summary>
    /// One way of sending flowers to a player's zone: its id, the popularity each flower adds and
    /// what it costs ("costInfo").
    /// </summary>
    public class ZoneFlowerActionConfig
    {
        public int id;
        public int flower;
        public RewardInfo costinfo;

        public ZoneFlowerActionConfig(JsonValue json)
        {
            id = JsonUtility.GetInt(json, "id", 0);
            flower = JsonUtility.GetInt(json, "flower", 0);
            costinfo = new RewardInfo(json);
        }
    }
}
