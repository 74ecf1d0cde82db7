namespace Base
{
	/// <summary>
	/// One row of the daily task table: the task id, the progress that completes it and its reward.
	/// </summary>
	public class DailyTaskConfig
	{
		private int mTaskId;
		private int mTargetValue;
		private RewardInfo mRewardInfo;

		public DailyTaskConfig(JsonValue json)
		{
			mTaskId = json.Get("id").GetInt();
			mTargetValue = json.Get("targetValue").GetInt();
			// rewardInfo is a JSON string inside the row.
			mRewardInfo = RewardInfo.CreateRewardInfo(JsonUtility.ToObjectFromJS(json.Get("rewardInfo").GetString()));
		}

		public int GetTaskId()
		{
			return mTaskId;
		}

		public int GetTargetValue()
		{
			return mTargetValue;
		}

		public RewardInfo GetRewardInfo()
		{
			return mRewardInfo;
		}
	}
}
