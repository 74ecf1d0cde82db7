/*
 * Shows one build-shop detail. Create spawns the panel, and Init must then be called with the
 * detail before the button is used, because OnBtn reads the stored detail. The cost label shows
 * only the count of the first cost item. It stays empty when the detail has no cost or no cost
 * items. Closing destroys the panel's whole object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The panel of a unit's details: title, description and the first cost item, with the detail's
	/// button (hidden when it has no delegate) and a close button.
	/// </summary>
	public class BuildShopDetailController
	{
		private const string DETAIL_PANEL_NAME = "BuildShopDetailPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mTitleLabel;
		private UILabel mDescLabel;
		private UILabel mCostLabel;
		private GameObject mBtn;
		private BaseBuildShopDetail mDetail;

		public BuildShopDetailController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLabel = mBehavior.GetLabel("build_detail_title_label");
			mDescLabel = mBehavior.GetLabel("build_detail_desc_label");
			mCostLabel = mBehavior.GetLabel("build_detail_cost_label");
			mBtn = mBehavior.GetCtrl("build_detail_btn");
			UIEventListener.Get(mBtn).onClick = OnBtn;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
		}

		public static BuildShopDetailController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(DETAIL_PANEL_NAME);
			return go.GetControllerObj<BuildShopDetailController>();
		}

		public void Init(BaseBuildShopDetail detail)
		{
			mDetail = detail;
			mTitleLabel.text = detail.GetTitle();
			mDescLabel.text = detail.GetDesc();
			RewardInfo cost = detail.GetCost();
			List<KnapsackItem> costItems = cost != null ? cost.GetCostItems() : null;
			// Example: if the first cost item has an offset of 300, the label shows "300". Any
			// further cost items are not shown.
			mCostLabel.text = costItems != null && costItems.Count > 0 ? costItems[0].GetOffset().ToString() : string.Empty;
			// The button is shown only when the detail has a delegate. OnBtn fetches the delegate
			// again and checks it on every click.
			mBtn.SetActive(detail.GetBtnDel() != null);
		}

		private void OnBtn(GameObject go)
		{
			if (mDetail.GetBtnDel() != null)
			{
				mDetail.GetBtnDel()();
			}
		}

		private void OnClose(GameObject go)
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
