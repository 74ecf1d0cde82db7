namespace Base
{
	/// <summary>
	/// One row of the guild skill table.
	/// </summary>
	public class GuildSkillFiveConfig
	{
		protected int mId;

		public GuildSkillFiveConfig(JsonValue json)
		{
			mId = json.Get("id").GetInt();
		}

		public int GetId()
		{
			return mId;
		}
	}
}
