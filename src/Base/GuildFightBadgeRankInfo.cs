namespace Base
{
	/// <summary>
	/// One guild's row of the guild fight badge ranking.
	/// </summary>
	public class GuildFightBadgeRankInfo
	{
		public int rank;
		public int guildLogoId;
		public string guildName;
		public int badgeNum;

		public GuildFightBadgeRankInfo(JsonValue json)
		{
			rank = json.Get("rank").GetInt();
			guildLogoId = json.Get("logoId").GetInt();
			guildName = json.Get("name").GetString();
			badgeNum = json.Get("badgeNum").GetInt();
		}
	}
}
