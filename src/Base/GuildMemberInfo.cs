namespace Base
{
	/// <summary>
	/// One member of the player's guild, from the member list of the guild info reply.
	/// </summary>
	public class GuildMemberInfo
	{
		protected string mGpId;
		protected string mName;
		protected int mIconId;
		protected int mLevel;
		protected GuildDuty mDuty;

		public GuildMemberInfo(JsonValue json)
		{
			mGpId = json.Get("gpId").GetString();
			mName = json.Get("name").GetString();
			mIconId = json.Get("icon").GetInt();
			mLevel = json.Get("level").GetInt();
			mDuty = (GuildDuty)json.Get("duty").GetInt();
		}

		public string GetId()
		{
			return mGpId;
		}

		public string GetName()
		{
			return mName;
		}

		public int GetIconId()
		{
			return mIconId;
		}

		public int GetLevel()
		{
			return mLevel;
		}

		public GuildDuty GetDuty()
		{
			return mDuty;
		}

		public void SetDuty(GuildDuty duty)
		{
			mDuty = duty;
		}
	}
}
