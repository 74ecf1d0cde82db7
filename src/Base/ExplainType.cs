namespace Base
{
	/// <summary>
	/// Which explanation the guild point message panel shows.
	/// </summary>
	public enum ExplainType
	{
		GuildOccupyExilain = 1,
	}
}
