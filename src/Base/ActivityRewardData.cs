namespace Base
{
    /// <summary>
    /// The config row of a timed event: its event id and the text key of its title, used when the
    /// server sends no name in the player's language.
    /// </summary>
    public class ActivityRewardData
    {
        public int eventId;
        public string activityKeyTitle;

        public ActivityRewardData(JsonValue json)
        {
            eventId = json.Get("eventId").GetInt();
            activityKeyTitle = json.Get("activityKeyTitle").GetString();
        }
    }
}
