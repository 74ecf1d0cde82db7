namespace Base
{
	/// <summary>
	/// The "type" of a guild log entry; the numbers follow the order of the log_* keys in
	/// GuildLanguageString, from 1.
	/// </summary>
	public enum GuildLogType
	{
		GUILD_LOG_DEVOTE = 7,
	}
}
