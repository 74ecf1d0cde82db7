namespace Base
{
	/// <summary>
	/// A member's duty in the guild, as the server sends it ("guildDuty_" + number is its text key).
	/// </summary>
	public enum GuildDuty
	{
		GUILD_DUTY_NONE = -1,
		GUILD_DUTY_PRESIDENT = 0,
		GUILD_DUTY_MASTER = 0,
		GUILD_DUTY_VICEPRESIDENT = 1,
	}
}
