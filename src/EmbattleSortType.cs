namespace Msg.GuildMsg
{
	/// <summary>
	/// How an embattle list of eidolons is ordered.
	/// </summary>
	public enum EmbattleSortType
	{
		// Level, then star, then nature, then exp, each high to low.
		LV_STAR_NATURE_EXP = 14,
	}
}
