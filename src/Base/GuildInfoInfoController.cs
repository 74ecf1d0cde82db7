using UnityEngine;

namespace Base
{
	/// <summary>
	/// The guild info panel of the player's own guild; the badge picker opens inside it.
	/// </summary>
	public class GuildInfoInfoController
	{
		protected LSharpBehavior mBehavior;
		protected UISprite mLogo;

		public GuildInfoInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mLogo = mBehavior.GetSprite("guild_info_logo_icon");
		}

		public GameObject GetPanelObj()
		{
			return mBehavior.gameObject;
		}

		public void RefreshLogo(int logoId)
		{
			mLogo.spriteName = logoId.ToString();
		}
	}
}
