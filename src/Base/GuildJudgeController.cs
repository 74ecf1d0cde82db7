using UnityEngine;

namespace Base
{
	/// <summary>
	/// The guild entry (nav 10026): fetches the player's guild info, then opens the guild main panel
	/// when the player is in a guild and the guild join panel when not. Its view holds nothing and
	/// goes once the answer is in.
	/// </summary>
	public class GuildJudgeController
	{
		private const string GUI_PATH = "GuildJudgePanel";
		private const string MAIN_PANEL = "GuildMainPanel";
		private const string JOIN_PANEL = "GuildJoinPanel";

		private LSharpBehavior mBehavior;

		public GuildJudgeController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			GuildManager.GetInstance().RefreshGuildInfo(OnGuildInfo);
		}

		public static GuildJudgeController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildJudgeController>(go);
		}

		private void OnGuildInfo()
		{
			if (mBehavior != null)
			{
				Object.Destroy(mBehavior.gameObject);
			}
			AssetBundleLoad.Instance.CreateGameObject(GuildManager.GetInstance().HasLoadGuild() ? MAIN_PANEL : JOIN_PANEL);
		}
	}
}
