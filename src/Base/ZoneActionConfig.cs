namespace Base
{
    /// <summary>
    /// The popularity a zone action (2: a visit, 3: a thumbs-up) adds.
    /// </summary>
    public class ZoneActionConfig
    {
        public int type;
        public int popularity;

        public ZoneActionConfig(JsonValue json)
        {
            type = JsonUtility.GetInt(json, "type", 0);
            popularity = JsonUtility.GetInt(json, "popularity", 0);
        }
    }
}
