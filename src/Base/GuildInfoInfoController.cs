using UnityEngine;

namespace Base
{
	/// <summary>
	/// The info part of the guild main panel for the player's own guild: name, level and its stars,
	/// logo (a click opens the badge picker inside this part), notice and member
	/// count.
	/// </summary>
	public class GuildInfoInfoController
	{
		protected LSharpBehavior mBehavior;
		protected UISprite mLogo;

		public GuildInfoInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			GuildInfo info = GuildManager.GetInstance().GetGuildInfo();
			GuildSimpleInfo simpleInfo = new GuildSimpleInfo(info.GetGuildJson());
			new GuildSimpleInfoController(mBehavior).Refresh(simpleInfo);
			GuildStarController.Create(mBehavior.GetCtrl("guild_info_star_go"), info.GetGuildLevel(), 20);
			mLogo = mBehavior.GetSprite("guild_info_logo_icon");
			RefreshLogo(info.GetGuildLogoId());
			UIEventListener.Get(mLogo.gameObject).onClick = go => GuildChangeIconController.Create(GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId(), this);
			mBehavior.GetLabel("guild_info_notice_label").text = simpleInfo.GetGuildDes();
			RefreshMemberCount();
		}

		public void RefreshMemberCount()
		{
			GuildInfo info = GuildManager.GetInstance().GetGuildInfo();
			mBehavior.GetTextPair("guild_info_member_label").Refresh(info.GetGuildCurMemberCount().ToString(), info.GetGuildMaxMemberCount().ToString());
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
