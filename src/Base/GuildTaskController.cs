/*
 * Lists the guild daily tasks and refreshes their progress. Create loads the panel and asks
 * GuildManager for task info, building the items only when that info arrives. CreateItems makes an
 * item for each config that has task info and records its id at the same index in mTaskIds.
 * RefreshItem refetches the info and walks both lists in step, giving each item the config for its
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// 公会任务界面控制器: one item per guild daily task config.
	/// </summary>
	public class GuildTaskController
	{
		private const string PANEL_NAME = "GuildTaskPanel";
		protected LSharpBehavior mBehavior;
		protected GameObject mItemParent;
		protected GameObject mPreItem;
		protected List<GuildTaskItemController> mItems = new List<GuildTaskItemController>();
		protected List<int> mTaskIds = new List<int>();

		public GuildTaskController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mItemParent = mBehavior.GetCtrl("guild_task_grid");
			mPreItem = mBehavior.GetCtrl("guild_task_item");
			mPreItem.SetActive(false);
			UIEventListener.Get(mBehavior.GetCtrl("guild_task_exit_btn")).onClick = OnExit;
		}

		public static GuildTaskController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GuildTaskController controller = BaseBehavior.GetControllerObj<GuildTaskController>(go);
			GuildManager.GetInstance().GetGuildTaskInfo(controller.CreateItems);
			return controller;
		}

		private void CreateItems()
		{
			foreach (GuildTaskConfig config in GuildManager.GetInstance().GetGuildTaskConfig().Values)
			{
				// Configs with no task info for their id get no item.
				if (GuildManager.GetInstance().GetGuildTaskInfoId(config.GetTaskId()) != null)
				{
					// mItems and mTaskIds grow together, so index i in both refers to the same
					// task.
					mItems.Add(GuildTaskItemController.Create(mItemParent, mPreItem, config, this));
					mTaskIds.Add(config.GetTaskId());
				}
			}
			mItemParent.GetComponent<UIGrid>().Reposition();
		}

		/// <summary>
		/// Fetches the task progress again and refreshes every item with it.
		/// </summary>
		public void RefreshItem()
		{
			GuildManager.GetInstance().GetGuildTaskInfo(OnRefresh);
		}

		private void OnRefresh()
		{
			for (int i = 0; i < mItems.Count; ++i)
			{
				// Each config is looked up again by id, so every item receives the current one.
				mItems[i].RefreshConfig(GuildManager.GetInstance().GetGuildTaskConfigById(mTaskIds[i]));
			}
		}

		private void OnExit(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
