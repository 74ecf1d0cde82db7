/*
 * One ring attribute row. Init stores the point id and the owning ring panel, sets the name from
 * ring_point_name_<id> and shows the level kept in MarriageManager. OnAdd checks locally that a
 * point remains and that the next level has a config, then sends the add command. OnAddSuccess
 * raises the level and lowers the remaining points in MarriageManager, then redraws this row and
 * the panel's remaining count.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// One ring attribute on the ring panel: its name and level, and a button that spends a
	/// remaining point on it.
	/// </summary>
	public class RingPointItemCtr
	{
		private const short ADD_POINT_COMMAND = 28114;

		private LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mLevelLabel;
		private GameObject mAddBtn;
		/// <summary>
		/// Both this id and mPanel are set only by Init, which must run before the add button is
		/// used.
		/// </summary>
		private int mPointId;
		private MarriageRingPanelCtr mPanel;

		public RingPointItemCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("point_name_label");
			mLevelLabel = mBehavior.GetLabel("point_level_label");
			mAddBtn = mBehavior.GetCtrl("point_add_btn");
			UIEventListener.Get(mAddBtn).onClick = OnAdd;
		}

		public void Init(int pointId, MarriageRingPanelCtr panel)
		{
			mPointId = pointId;
			mPanel = panel;
			mNameLabel.text = LanguageManager.GetInstance().GetText("ring_point_name_" + pointId);
			Refresh();
		}

		public void Refresh()
		{
			mLevelLabel.text = "Lv." + MarriageManager.GetInstance().GetPonitLevelByType(mPointId);
		}

		private void OnAdd(GameObject go)
		{
			// The next level is the current one plus one, e.g. Lv.3 looks up the config for level
			// 4.
			int nextLevel = MarriageManager.GetInstance().GetPonitLevelByType(mPointId) + 1;
			if (MarriageManager.GetInstance().mRemainPoint <= 0)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointNotEnough"), true);
				return;
			}
			// If no config exists for the next level, the attribute is at its maximum.
			if (MarriageManager.GetInstance().GetRingPointPropLevelConfig(mPointId, nextLevel) == null)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointMax"), true);
				return;
			}
			SocketNetCommand command = new SocketNetCommand(ADD_POINT_COMMAND, OnAddSuccess, OnAddFail);
			command.AddField("id", mPointId);
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// The level and the remaining points are kept in step locally once the server agrees.
		/// </summary>
		private void OnAddSuccess(JsonValue json)
		{
			MarriageManager manager = MarriageManager.GetInstance();
			// The level is raised locally by one instead of being read from the reply.
			manager.SetPointLevel(mPointId, manager.GetPonitLevelByType(mPointId) + 1);
			manager.mRemainPoint--;
			Refresh();
			// The owning panel redraws the shared remaining count that every row draws on.
			mPanel.RefrehRemainPoint();
		}

		private void OnAddFail(JsonValue json)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointFeedFail"), true);
		}
	}
}
