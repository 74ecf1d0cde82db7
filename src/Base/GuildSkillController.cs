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
				go.transform.Find("Level").GetComponent<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("guild_skill_level"),
					GetLevel(skillId), GetMaxLevel(skillId));
				UIEventListener.Get(go).onClick = obj => ShowCost(skillId);
			}
			mList.Reposition();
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
		/// </summary>
		private void ShowCost(int skillId)
		{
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
	}
}
