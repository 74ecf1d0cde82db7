/*
 * Fills one row of the badge ranking. The constructor looks up the rank, icon, name and
 * badge-count widgets by name. Refresh writes one GuildFightBadgeRankInfo into them. Create clones
 * a template under a parent, shows the clone and calls Init, which goes to Refresh. The endless
 * list path calls Refresh directly on rows it reuses.
 */
using UnityEngine;

namespace Base
{
	public class GuildBadgeRankItemController
	{
		// Logic
		private LSharpBehavior mBehavior;

		// GameUI
		private UILabel mRankLabel;

		private UISprite mGuildIcon;

		private UILabel mName;

		private UILabel mBadgeNumLabel;


		public GuildBadgeRankItemController(LSharpBehavior behavior)
		{
			// Logic
			mBehavior = behavior;

			// GameUI
			mRankLabel = mBehavior.GetLabel("guild_ranknum_label");
			mGuildIcon = mBehavior.GetSprite("guild_icon_sprite");
			mName = mBehavior.GetLabel("guild_name_label");
			mBadgeNumLabel = mBehavior.GetLabel("guild_badgenums_label");
		}
		
		public static GuildBadgeRankItemController Create(GameObject parent, GameObject preItem, GuildFightBadgeRankInfo badgeRankInfo)
		{
			GameObject gui = NGUITools.AddChild(parent, preItem);
			// The template is kept hidden, so each clone must be made visible.
			gui.SetActive(true);
			GuildBadgeRankItemController ctrl = BaseBehavior.GetControllerObj<GuildBadgeRankItemController>(gui);
			ctrl.Init(badgeRankInfo);
			return ctrl;
		}


		// =======================================================
		private void Init(GuildFightBadgeRankInfo badgeRankInfo)
		{
			Refresh (badgeRankInfo);
		}
		
		public void Refresh(GuildFightBadgeRankInfo badgeRankInfo)
		{
			mRankLabel.text = badgeRankInfo.rank.ToString();
			// The icon is chosen by the logo id's decimal text; a logo id of 12 selects sprite
			// "12".
			mGuildIcon.spriteName = badgeRankInfo.guildLogoId.ToString();
			mName.text = badgeRankInfo.guildName;
			mBadgeNumLabel.text = badgeRankInfo.badgeNum.ToString();
		}
	}
}
