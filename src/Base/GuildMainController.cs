/*
 * Builds the guild main panel from GuildManager's data and keeps its lists in step with the
 * server. The constructor captures the templates and grids and reads the player's duty once into
 * mPresident. It labels the quit button, shows the applicant list only to the president and vice
 * president and fetches it for them, and registers the panel with GuildUIManager. It then draws
 * the members and the function tiles. Answering an application refetches both the applicant list
 * and the guild info, so a new member appears. Closing removes the panel from GuildUIManager
 * before ending it.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The guild main panel ("GuildMainPanel", opened by GuildJudgeController): the guild's info
	/// (GuildInfoInfoController), its members, and the function tiles that enter the guild's panels.
	/// The donate tile is a building of its own (GuildDonateBuildView); the others are
	/// GuildViewInfoItemController tiles, locked until the guild's level opens their sub module.
	/// </summary>
	public class GuildMainController
	{
		/// <summary>
		/// Highest function tile id. Tiles run from 2 up to this value, ten in all.
		/// </summary>
		private const int FUNCTION_COUNT = 11;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UIGrid mMemberGrid;
		private GameObject mPreMember;
		private bool mPresident;
		private UIGrid mApplicantGrid;
		private GameObject mPreApplicant;
		private UIGrid mFunctionGrid;

		public GuildMainController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mMemberGrid = mBehavior.GetGrid("guild_member_grid");
			mPreMember = mBehavior.GetCtrl("guild_member_item");
			mPreMember.SetActive(false);
			mFunctionGrid = mBehavior.GetGrid("guild_function_grid");
			UIEventListener.Get(mBehavior.GetCtrl("guild_main_close_btn")).onClick = OnClose;
			// Read once when the panel is built; a duty change while the panel is open does not
			// alter the quit button or OnQuit.
			mPresident = GuildManager.GetInstance().GetPlayerGuildDuty() == GuildDuty.GUILD_DUTY_PRESIDENT;
			GameObject quit = mBehavior.GetCtrl("guild_quit_btn");
			// The president's button dismisses the guild and everyone else's quits it, matching
			// the choice in OnQuit.
			quit.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(mPresident ? GuildLanguageString.GetInstance().guild_dismiss : GuildLanguageString.GetInstance().guild_quit);
			UIEventListener.Get(quit).onClick = OnQuit;
			mApplicantGrid = mBehavior.GetGrid("guild_applicant_grid");
			mPreApplicant = mBehavior.GetCtrl("guild_applicant_item");
			mPreApplicant.SetActive(false);
			// The president and the vice president answer the applications.
			bool manager = mPresident || GuildManager.GetInstance().GetPlayerGuildDuty() == GuildDuty.GUILD_DUTY_VICEPRESIDENT;
			GameObject applicants = mBehavior.GetCtrl("guild_applicant_root");
			applicants.SetActive(manager);
			applicants.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_apply_list_title);
			// The template's button labels are set before any clone is made, so every applicant
			// row copies them.
			mPreApplicant.transform.Find("AgreeBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_application_agree);
			mPreApplicant.transform.Find("RefuseBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_application_refuse);
			if (manager)
			{
				// Only managers fetch the list; CreateApplicants runs when it arrives.
				GuildManager.GetInstance().GetGuildApplicantListFromServer(CreateApplicants);
			}
			// Registered here and unregistered in OnClose.
			GuildUIManager.GetInstance().RegistGuildPanel(mRoot);

			CreateMembers();
			CreateFunctions();
		}

		private void CreateMembers()
		{
			// Old rows are cleared first, so a redraw after an answered application does not
			// duplicate members.
			NGUIUtility.ClearChildren(mMemberGrid.gameObject);
			foreach (GuildMemberInfo member in GuildManager.GetInstance().GetGuildMemberList())
			{
				GameObject go = NGUITools.AddChild(mMemberGrid.gameObject, mPreMember);
				go.SetActive(true);
				go.name = member.GetId();
				GuildHeadIconController.Create(go.transform.Find("Head").gameObject, member.GetIconId());
				go.transform.Find("Name").GetComponent<UILabel>().text = member.GetName();
				go.transform.Find("Level").GetComponent<UILabel>().text = "Lv" + member.GetLevel();
				go.transform.Find("Duty").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(GetDutyKey(member.GetDuty()));
			}
			mMemberGrid.Reposition();
			// The info block's member count is refreshed together with the member rows.
			mBehavior.transform.Find("Info").gameObject.GetControllerObj<GuildInfoInfoController>().RefreshMemberCount();
		}

		private void CreateApplicants()
		{
			NGUIUtility.ClearChildren(mApplicantGrid.gameObject);
			foreach (GuildApplicantInfo applicant in GuildManager.GetInstance().GetApplicantList())
			{
				GameObject go = NGUITools.AddChild(mApplicantGrid.gameObject, mPreApplicant);
				go.SetActive(true);
				go.name = applicant.GetId();
				go.transform.Find("Name").GetComponent<UILabel>().text = applicant.GetName();
				go.transform.Find("Level").GetComponent<UILabel>().text = "Lv" + applicant.GetLevel();
				// Local copy so each row's buttons act on their own applicant.
				GuildApplicantInfo info = applicant;
				UIEventListener.Get(go.transform.Find("AgreeBtn").gameObject).onClick = btn => GuildManager.GetInstance().SendAgreeJoinGuildCommand(info, OnApplicantAnswered, OnAgreeFailed);
				// Refusal passes no failure handler, so only a failed agree shows a tip and may
				// refetch the list.
				UIEventListener.Get(go.transform.Find("RefuseBtn").gameObject).onClick = btn => GuildManager.GetInstance().SendRefuseJoinGuildCommand(info, OnApplicantAnswered, null);
			}
			mApplicantGrid.Reposition();
		}

		private void OnApplicantAnswered(JsonValue json)
		{
			GuildManager.GetInstance().GetGuildApplicantListFromServer(CreateApplicants);
			GuildManager.GetInstance().RefreshGuildInfo(CreateMembers);
		}

		// An application withdrawn meanwhile (3015) leaves the list.
		private void OnAgreeFailed(JsonValue json)
		{
			// The tip's text key is global_error_ followed by the status code, for example
			// global_error_3015.
			BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("global_error_" + json.Get("sc").GetInt()), true);
			if (json.Get("sc").GetInt() == 3015)
			{
				GuildManager.GetInstance().GetGuildApplicantListFromServer(CreateApplicants);
			}
		}

		private static string GetDutyKey(GuildDuty duty)
		{
			GuildLanguageString str = GuildLanguageString.GetInstance();
			if (duty == GuildDuty.GUILD_DUTY_PRESIDENT)
			{
				return str.guild_duty_president;
			}
			// Any duty other than president or vice president shows as a plain member.
			return duty == GuildDuty.GUILD_DUTY_VICEPRESIDENT ? str.guild_duty_vicepresident : str.guild_duty_member;
		}

		/// <summary>
		/// Tile id i opens sub module i; a tile is named after its id.
		/// </summary>
		private void CreateFunctions()
		{
			GameObject preItem = mBehavior.GetCtrl("guild_function_item");
			// Ids of the sub modules open now, gathered before any tile is made and passed to
			// every tile.
			System.Collections.Generic.List<int> opened = new System.Collections.Generic.List<int>();
			for (int id = 2; id <= FUNCTION_COUNT; id++)
			{
				if (GuildManager.GetInstance().HasOpenSubModule(id))
				{
					opened.Add(id);
				}
			}
			for (int id = 2; id <= FUNCTION_COUNT; id++)
			{
				// Ids missing from the open level table get level 0.
				int level = GuildManager.GetInstance().GetMinOpenLevel().ContainsKey(id) ? GuildManager.GetInstance().GetMinOpenLevel(id) : 0;
				GuildViewInfoItemController.Create(mFunctionGrid.gameObject, preItem, id, level, opened.ToArray());
				// The newest tile is taken to be the grid's last child, then named by its id.
				GameObject tile = mFunctionGrid.transform.GetChild(mFunctionGrid.transform.childCount - 1).gameObject;
				tile.name = id.ToString();
				// Local copy so each tile's click keeps its own id.
				int function = id;
				UIEventListener.Get(tile).onClick = go => OnEnterFunction(function);
			}
			mFunctionGrid.Reposition();
		}

		private void OnEnterFunction(int id)
		{
			// A locked tile shows a tip with the level that opens it instead of entering.
			if (!GuildManager.GetInstance().HasOpenSubModule(id))
			{
				string tip = LanguageManager.GetInstance().GetText("guild_build_unlock_level_tip");
				WeakTipController.Create(string.Format(tip, GuildManager.GetInstance().GetMinOpenLevel(id)), true);
				return;
			}
			switch (id)
			{
				case 2:
					GuildLogInfoController.Create().Init();
					break;
				case 3:
					GuildTaskController.Create();
					break;
				case 4:
					GuildWorshipIncentiveController.Create();
					break;
				case 5:
					GuildLockDemonController.Create();
					break;
				case 6:
					GuildLandQuickOccupyPanelController.Create();
					break;
				case 7:
					// Skill data is fetched first, and the panel opens in the callback.
					GuildManager.GetInstance().GetGuildSkillInfo(() => GuildSkillController.Create());
					break;
				case 8:
					GuildBattleMainPanelCtr.Create(null);
					break;
				case 9:
					GuildBadgeRankController.Create();
					break;
				case 10:
					GuildChangeBadgeInfoController.Create();
					break;
				case 11:
					GuildAttackLogController.Create(GuildManager.GetInstance().GetGuildId());
					break;
			}
		}

		/// <summary>
		/// A member leaves the guild; the president dismisses it, refused while others remain.
		/// </summary>
		private void OnQuit(GameObject go)
		{
			if (mPresident)
			{
				GuildManager.GetInstance().SendDismissGuildCommand();
			}
			else
			{
				GuildManager.GetInstance().SendQuitGuildCommand();
			}
		}

		private void OnClose(GameObject go)
		{
			// Unregistered before the panel ends, undoing the constructor's registration.
			GuildUIManager.GetInstance().RemoveGuildPanel(mRoot);
			mRoot.End();
		}
	}
}
