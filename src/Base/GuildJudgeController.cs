namespace Base
{
	/// <summary>
	/// The guild entry: fetches the player's guild info, then opens the guild main panel when the
	/// player is in a guild and the guild join panel when not.
	/// </summary>
	public class GuildJudgeController
	{
		private const string MAIN_PANEL = "GuildMainPanel";
		private const string JOIN_PANEL = "GuildJoinPanel";

		public static GuildJudgeController Create()
		{
			GuildJudgeController controller = new GuildJudgeController();
			GuildManager.GetInstance().RefreshGuildInfo(controller.OnGuildInfo);
			return controller;
		}

		private void OnGuildInfo()
		{
			string panel = GuildManager.GetInstance().HasLoadGuild() ? MAIN_PANEL : JOIN_PANEL;
			AssetBundleLoad.Instance.CreateGameObject(panel);
		}
	}
}
