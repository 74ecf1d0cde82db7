/*
 * Holds one guild read from a list record and exposes it through read-only getters. The fields are
 * set only in the constructor and are protected, so subclasses can reach them.
 */
namespace Base
{
	/// <summary>
	/// A guild as the guild search and recommend lists show it.
	/// </summary>
	public class GuildSimpleInfo
	{
		protected string mGuildId;
		protected string mGuildName;
		protected int mGuildLevel;
		protected int mGuildLogoId;
		protected string mGuildDes;
		protected int mCurMemberCount;
		protected int mMaxMemberCount;
		protected bool mHasApply;

		/// <summary>
		/// Reads these fixed keys: id, name, guildLevel, logoId, announcement, memberCount,
		/// maxMemberCount and hasApply.
		/// </summary>
		public GuildSimpleInfo(JsonValue json)
		{
			mGuildId = json.Get("id").GetString();
			mGuildName = json.Get("name").GetString();
			mGuildLevel = json.Get("guildLevel").GetInt();
			mGuildLogoId = json.Get("logoId").GetInt();
			// The description shown for the guild comes from the announcement key.
			mGuildDes = json.Get("announcement").GetString();
			mCurMemberCount = json.Get("memberCount").GetInt();
			mMaxMemberCount = json.Get("maxMemberCount").GetInt();
			// Fixed when the record is parsed; applying or cancelling does not change it, but a
			// new list answer does.
			mHasApply = json.Get("hasApply").GetBoolean();
		}

		public string GetGuildId()
		{
			return mGuildId;
		}

		public string GetGuildName()
		{
			return mGuildName;
		}

		public int GetGuildLevel()
		{
			return mGuildLevel;
		}

		public int GetGuildLogoId()
		{
			return mGuildLogoId;
		}

		public string GetGuildDes()
		{
			return mGuildDes;
		}

		public int GetGuildCurMemberCount()
		{
			return mCurMemberCount;
		}

		public int GetGuildMaxMemberCount()
		{
			return mMaxMemberCount;
		}

		/// <summary>
		/// Whether the player has an application to this guild waiting.
		/// </summary>
		public bool HasApply()
		{
			return mHasApply;
		}
	}
}
