/*
 * Fills a dismantle confirmation panel from a building detail. Create instantiates the prefab,
 * takes the controller built with its behavior, then Init sets the title and the first cost item's
 * amount from the detail. The constructor wires both buttons before Init runs, so confirm reads
 * mDetail only after Init has set it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The panel asking to dismantle a unit: its name and the removal cost; confirm runs the
	/// detail's delegate (which closes the panel once the server agrees), cancel closes it.
	/// </summary>
	public class BuildRemoveController
	{
		private const string REMOVE_PANEL_NAME = "BuildRemovePanel";
		protected LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mCostLabel;
		private BaseBuildShopDetail mDetail;

		public BuildRemoveController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("build_remove_name_label");
			mCostLabel = mBehavior.GetLabel("build_remove_cost_label");
			UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = delegate { OnClose(); };
		}

		public static BuildRemoveController Create(BaseBuildShopDetail detail)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(REMOVE_PANEL_NAME);
			BuildRemoveController controller = go.GetControllerObj<BuildRemoveController>();
			controller.Init(detail);
			return controller;
		}

		private void Init(BaseBuildShopDetail detail)
		{
			mDetail = detail;
			mNameLabel.text = detail.GetTitle();
			RewardInfo cost = detail.GetCost();
			List<KnapsackItem> costItems = cost != null ? cost.GetCostItems() : null;
			// Only the first cost item's amount is shown; a null reward or an empty item list
			// leaves the label blank.
			mCostLabel.text = costItems != null && costItems.Count > 0 ? costItems[0].GetOffset().ToString() : string.Empty;
		}

		private void OnConfirm(GameObject go)
		{
			// A detail with no delegate makes confirm do nothing, and the panel stays open.
			if (mDetail.GetBtnDel() != null)
			{
				mDetail.GetBtnDel()();
			}
		}

		public void OnClose()
		{
			// Close destroys the whole panel object at once.
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
