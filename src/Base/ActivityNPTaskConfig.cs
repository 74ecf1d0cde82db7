namespace Base
{
    /// <summary>
    /// One newcomer task row: the day and tab it shows under, the achievement task it counts
    /// (taskId, whose type decides how progress is shown), the value to reach, its order in the
    /// list, the navigation guide its go-to button opens, and its reward.
    /// </summary>
    public class ActivityNPTaskConfig
    {
        public int Day;
        public int Tab;

        private int mId;
        private int mTaskId;
        private int mTaskType;
        private int mTargetValue;
        private int mOrderId;
        private int mGuideId;
        private RewardInfo mRewardInfo;

        public ActivityNPTaskConfig(JsonValue json)
        {
            mId = json.Get("id").GetInt();
            Day = json.Get("day").GetInt();
            Tab = json.Get("tab").GetInt();
            mTaskId = json.Get("taskId").GetInt();
            mTaskType = json.Get("taskType").GetInt();
            mTargetValue = json.Get("targetValue").GetInt();
            mOrderId = json.Get("orderId").GetInt();
            mGuideId = json.Get("guideId").GetInt();
            mRewardInfo = new RewardInfo(json);
        }

        public int GetId()
        {
            return mId;
        }

        public int GetTaskId()
        {
            return mTaskId;
        }

        public int GetTaskType()
        {
            return mTaskType;
        }

        public int GetTargetValue()
        {
            return mTargetValue;
        }

        public int GetOrderId()
        {
            return mOrderId;
        }

        public int GetGuideId()
        {
            return mGuideId;
        }

        public RewardInfo GetRewardInfo()
        {
            return mRewardInfo;
        }
    }
}
