namespace Base
{
	/// <summary>
	/// One city on the guild fight map; GuildManager maps each defending member's gpId to the
	/// city they hold.
	/// </summary>
	public class GuildCityItemController
	{
		protected LSharpBehavior mBehavior;

		public GuildCityItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}
	}
}
