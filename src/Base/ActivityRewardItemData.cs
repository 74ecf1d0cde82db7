namespace Base
{
    /// <summary>
    /// One target of a timed event: its index, the value to reach (a number, or a range "a-b"
    /// where b = 0 means no upper limit) and its reward. recState starts unreached; the event's
    /// owner sets it from ActivityEventData.GetReceiveState once the event is read.
    /// </summary>
    public class ActivityRewardItemData
    {
        public int targetIndex;
        public string targetValue;
        public RewardInfo rewardInfo;
        public ActRecStateType recState = ActRecStateType.cantReceive_noReach;

        public ActivityRewardItemData(JsonValue json, ActivityRewardData config, string value)
        {
            targetIndex = json.Get("targetIndex").GetInt();
            targetValue = json.Get("targetValue").GetString();
            rewardInfo = new RewardInfo(json);
        }
    }
}
