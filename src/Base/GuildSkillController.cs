using UnityEngine;

namespace Base
{
	/// <summary>
	/// The guild skill panel, a stand window: one row per skill of the skill table with the level
	/// the player learned and the highest the guild allows (GuildManager.GetGuildSkillInfo fills
	/// both); a row picked shows the cost of its next level, the item paid with and how many the
	/// bag holds.
	/// </summary>
	public class GuildSkillController
	{
		private const string GUI_PATH = "GuildSkillPanel";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private GuildStandScrollViewController mList;
		private GameObject mPreItem;
		private GameObject mCostObj;
		private GuildStandItemHeadInfoController mHeadInfo;
		private GuildStandCostController mCost;
		private GameObject mRaiseBtn;
		private int mSkillId;

		public GuildSkillController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			BaseStandWindowUiController window = new BaseStandWindowUiController(mBehavior, "guild_title_skill");
			window.actOnClose = () => mRoot.End();
			mList = new GuildStandScrollViewController(mBehavior);
			mPreItem = mBehavior.GetCtrl("guild_skill_item");
			mPreItem.SetActive(false);
			mCostObj = mBehavior.GetCtrl("guild_skill_cost_go");
			mCostObj.SetActive(false);
			mRaiseBtn = mBehavior.GetCtrl("guild_skill_raise_btn");
			mRaiseBtn.SetActive(false);
			GameObject learn = mBehavior.GetCtrl("guild_skill_learn_btn");
			learn.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("guild_skill_learn");
			UIEventListener.Get(learn).onClick = OnLearn;
			UIEventListener.Get(mRaiseBtn).onClick = OnRaise;
		}

		public static GuildSkillController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			GuildSkillController controller = BaseBehavior.GetControllerObj<GuildSkillController>(go);
			controller.Init();
			return controller;
		}

		private void Init()
		{
			foreach (int id in GuildManager.GetInstance().GetGuildSkillFiveConfig().Keys)
			{
				int skillId = id;
				GameObject go = NGUITools.AddChild(mList.grid.gameObject, mPreItem);
				go.SetActive(true);
				go.name = skillId.ToString();
				go.transform.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("guild_skill_name_" + skillId);
				ShowLevel(skillId);
				UIEventListener.Get(go).onClick = obj => ShowCost(skillId);
			}
			mList.Reposition();
		}

		private void ShowLevel(int skillId)
		{
			mList.grid.transform.Find(skillId.ToString()).Find("Level").GetComponent<UILabel>().text = string.Format(
				LanguageManager.GetInstance().GetText("guild_skill_level"), GetLevel(skillId), GetMaxLevel(skillId));
		}

		private static int GetLevel(int skillId)
		{
			GuildSkillInfo info = GuildManager.GetInstance().GetGuildSkillMemberIdInfo(skillId);
			return info == null ? 0 : info.GetLevel();
		}

		private static int GetMaxLevel(int skillId)
		{
			GuildSkillInfo info = GuildManager.GetInstance().GetGuildSkillSocietyIdInfo(skillId);
			return info == null ? 0 : info.GetMaxLevel();
		}

		/// <summary>
		/// A skill at the guild's highest level, or with no next level in the table, shows no cost.
		/// The president raises the guild's highest level for its GuildSkillUpConfig cost.
		/// </summary>
		private void ShowCost(int skillId)
		{
			mSkillId = skillId;
			GuildSkillUpConfig up = GuildManager.GetInstance().GetGuildSkillUpConfigByIdAndLevel(skillId, GetMaxLevel(skillId) + 1);
			mRaiseBtn.SetActive(up != null && GuildManager.GetInstance().GetPlayerGuildDuty() == GuildDuty.GUILD_DUTY_PRESIDENT);
			if (up != null)
			{
				mRaiseBtn.transform.Find("Label").GetComponent<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("guild_skill_raise"), up.costInfo[0].GetNum());
			}
			int next = GetLevel(skillId) + 1;
			GuildSkillConfig config;
			bool hasNext = next <= GetMaxLevel(skillId)
				&& GuildManager.GetInstance().GetGuildSkillLevelConfig().TryGetValue(skillId * 1000 + next, out config) && config.costInfo.Count > 0;
			mCostObj.SetActive(hasNext);
			if (!hasNext)
			{
				return;
			}
			KnapsackItem cost = GuildManager.GetInstance().GetGuildSkillLevelConfigByIdLevel(skillId, next).costInfo[0];
			if (mHeadInfo == null)
			{
				mHeadInfo = new GuildStandItemHeadInfoController(mBehavior, cost.GetItemType());
				mCost = new GuildStandCostController(mBehavior, cost.GetItemType(), cost.GetNum());
				return;
			}
			mHeadInfo.Refresh(cost.GetItemType());
			mCost.Refresh(cost.GetItemType(), cost.GetNum());
		}

		/// <summary>
		/// Learning the next level of the picked skill (23350) and raising the guild's highest level
		/// (23351): the server takes the cost and answers the new level.
		/// </summary>
		private void OnLearn(GameObject go)
		{
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23350, OnLearned);
			command.AddField("skillId", mSkillId);
			SocketManager.GetInstance().Send(command);
		}

		private void OnLearned(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false);
			GuildSkillInfo info = new GuildSkillInfo();
			info.InitMember(json.Get("memberSkillInfo"));
			GuildManager.GetInstance().AddGuildSkillMemberInfo(info);
			ShowLevel(info.GetMemberSkillId());
			ShowCost(info.GetMemberSkillId());
		}

		private void OnRaise(GameObject go)
		{
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23351, OnRaised);
			command.AddField("skillId", mSkillId);
			SocketManager.GetInstance().Send(command);
		}

		private void OnRaised(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false);
			GuildSkillInfo info = new GuildSkillInfo();
			info.InitSociety(json.Get("societySkillInfo"));
			GuildManager.GetInstance().AddGuildSkillSocietyIdInfo(info);
			ShowLevel(info.GetSocietySkillId());
			ShowCost(info.GetSocietySkillId());
		}
	}
}
