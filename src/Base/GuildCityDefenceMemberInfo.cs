namespace Base
{
	/// <summary>
	/// A guild member as a defender of a guild city.
	/// </summary>
	public class GuildCityDefenceMemberInfo
	{
		protected GuildMemberInfo mMemberInfo;

		public GuildCityDefenceMemberInfo(GuildMemberInfo memberInfo)
		{
			mMemberInfo = memberInfo;
		}
	}
}
