/*
 * Parses one guild daily task row into fields with getters; the reward is parsed from a JSON
 * string held in the row.
 */
namespace Base
{
	/// <summary>
	/// One row of the guild daily task table.
	/// </summary>
	public class GuildTaskConfig
	{
		protected int mTaskId;
		protected int mIcon;
		protected string mTitle;
		protected string mContent;
		protected int mTargetValue;
		protected int mGuideId;
		protected RewardInfo mRewardInfo;

		/// <summary>
		/// Every key is read without a default. The RewardInfo is built once here, and the same
		/// object is returned on every GetRewardInfo call.
		/// </summary>
		public GuildTaskConfig(JsonValue json)
		{
			mTaskId = json.Get("id").GetInt();
			mIcon = json.Get("icon").GetInt();
			mTitle = json.Get("title").GetString();
			mContent = json.Get("content").GetString();
			mTargetValue = json.Get("targetValue").GetInt();
			mGuideId = json.Get("guideId").GetInt();
			// rewardInfo is a JSON string inside the row.
			mRewardInfo = RewardInfo.CreateRewardInfo(JsonUtility.ToObjectFromJS(json.Get("rewardInfo").GetString()));
		}

		public int GetTaskId()
		{
			return mTaskId;
		}

		public int GetIcon()
		{
			return mIcon;
		}

		public string GetTitle()
		{
			return mTitle;
		}

		public string GetContent()
		{
			return mContent;
		}

		public int GetTargetValue()
		{
			return mTargetValue;
		}

		/// <summary>
		/// Returns the guide id read from guideId.
		/// </summary>
		public int GuideId()
		{
			return mGuideId;
		}

		public RewardInfo GetRewardInfo()
		{
			return mRewardInfo;
		}
	}
}
