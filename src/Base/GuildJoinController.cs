/*
 * The constructor sets up the panel and asks the server for the guild list; each guild in the
 * answer becomes a clone of the template whose click opens that guild's view. mApplyInfo holds the
 * guild viewed last. The apply, success and failure handlers all read its HasApply flag to choose
 * between applying and cancelling, and to pick the matching tips and events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The guild join panel ("GuildJoinPanel", opened by GuildJudgeController for a player in no
	/// guild): the guild list; a row opens the guild's view, whose button applies to join or cancels
	/// the application. After an answer the guild entry is judged again, so a player the guild took
	/// in at once reaches the guild's main panel.
	/// </summary>
	public class GuildJoinController
	{
		/// <summary>
		/// Protocol numbers passed to GuildNetCommand: list the guilds, apply, and cancel an
		/// application.
		/// </summary>
		private const short GUILD_LIST = 23301;
		private const short GUILD_APPLY = 23305;
		private const short GUILD_CANCEL_APPLY = 23308;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UIGrid mGrid;
		private GameObject mPreItem;
		private GuildSimpleInfo mApplyInfo;

		public GuildJoinController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mGrid = mBehavior.GetGrid("guild_list_grid");
			mPreItem = mBehavior.GetCtrl("guild_list_item");
			mPreItem.SetActive(false);
			mBehavior.GetLabel("guild_list_title_label").text = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_list);
			UIEventListener.Get(mBehavior.GetCtrl("guild_join_close_btn")).onClick = go => mRoot.End();
			new GuildNetCommand(mBehavior, GUILD_LIST, OnGuildList).SendCommand();
		}

		private void OnGuildList(JsonValue json)
		{
			List<GuildSimpleInfo> guilds = GuildManager.ParseGuildSimpleInfoList(json.Get("societys"));
			foreach (GuildSimpleInfo info in guilds)
			{
				// Copied into a local so each row's click lambda captures its own guild.
				GuildSimpleInfo guild = info;
				GameObject go = NGUITools.AddChild(mGrid.gameObject, mPreItem);
				go.SetActive(true);
				go.name = guild.GetGuildName();
				go.GetControllerObj<GuildSimpleInfoController>().Refresh(guild);
				// guild_member_count is a format text filled with the current and the maximum
				// member count, for example 12 and 30.
				go.transform.Find("Members").GetComponent<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("guild_member_count"),
					guild.GetGuildCurMemberCount(), guild.GetGuildMaxMemberCount());
				// The Applied mark shows the pending state taken from the list answer.
				go.transform.Find("Applied").gameObject.SetActive(guild.HasApply());
				UIEventListener.Get(go).onClick = obj => OnView(guild);
			}
			mGrid.Reposition();
		}

		private void OnView(GuildSimpleInfo info)
		{
			mApplyInfo = info;
			GuildViewInfoController.Create(info).SetCallBack(OnApply);
		}

		private void OnApply(GameObject go)
		{
			// The flag comes from the list answer and is not updated here. A guild already applied
			// to therefore gets a cancel request, and any other guild gets an apply request.
			GuildNetCommand command = new GuildNetCommand(mBehavior, mApplyInfo.HasApply() ? GUILD_CANCEL_APPLY : GUILD_APPLY, OnApplySuccess, OnApplyFail);
			command.GetCommand().AddField("societyId", mApplyInfo.GetGuildId());
			command.SendCommand();
		}

		private void OnApplySuccess(JsonValue json)
		{
			GuildLanguageString str = GuildLanguageString.GetInstance();
			// The flag still holds the state from before the request, so it picks the tip and
			// event that match the request just sent.
			GuildCommonFunc.CreateWeakTipFromKey(mApplyInfo.HasApply() ? str.tip_send_cancel_apply_guild_success : str.tip_guild_send_apply_seccess);
			EventNotificationCenter.GetInstance().Broadcast(mApplyInfo.HasApply() ? GuildManager.EVENT_SEND_CANCEL_APPLY_GUILD_SUCCESS : GuildManager.EVENT_SEND_APPLY_GUILD_SUCCESS);
			mRoot.End();
			// The panel closes and the guild entry is judged again, which opens the panel that
			// fits the player's new state.
			GuildJudgeController.Create();
		}

		private void OnApplyFail(JsonValue json)
		{
			GuildLanguageString str = GuildLanguageString.GetInstance();
			GuildCommonFunc.CreateWeakTipFromKey(mApplyInfo.HasApply() ? str.tip_send_cancel_apply_guild_fail : str.tip_guild_send_apply_fail);
		}
	}
}
