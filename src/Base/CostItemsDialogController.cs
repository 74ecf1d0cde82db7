/*
 * Shows a purchase confirmation for a list of items with one currency cost. Create instantiates
 * the prefab and Init clones a hidden item template per entry, sets the texts and cost icon,
 * stores the confirm callback and resets the count. The caller then sets MaxBuyNum, mallItemId and
 * SetBuyItemNumDele and calls InitCountModel, so the price is recomputed with them. The add and
 * sub buttons keep the count within 1..MaxBuyNum, and each change refreshes the count, the price
 * and the delegate. Confirm checks the player's currency against the total, reports the count,
 * runs the callback and closes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Confirms buying a bag of items: the items in a grid, the title, and the price. With the
	/// count model the player picks how many to buy, up to MaxBuyNum, and the price follows.
	/// </summary>
	public class CostItemsDialogController
	{
		private const string PATH = "CostItemsDialog";

		/// <summary>
		/// With the default of 1 the add button never raises the count until the caller sets a
		/// larger limit.
		/// </summary>
		public int MaxBuyNum = 1;
		/// <summary>
		/// The mall daily gift index when buying one: each further purchase of it is priced by
		/// its config, so the total is the sum of those prices.
		/// </summary>
		public int mallItemId = -1;
		public SystemDelegate.IntDelegate SetBuyItemNumDele;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UIGrid mGrid;
		private GameObject mPreItem;
		private UILabel mTitleLabel;
		private UILabel mConfirmLabel;
		private UILabel mCostLabel;
		private UISprite mCostIcon;
		private GameObject mCountObj;
		private UILabel mCountLabel;
		private GameObject mAddBtn;
		private GameObject mSubBtn;
		private GameObject mConfirmBtn;
		private GameObject mCloseBtn;
		private KnapsackItem mCost;
		private int mBuyNum = 1;
		private UIEventListener.VoidDelegate mConfirmFun;

		public CostItemsDialogController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mGrid = mBehavior.GetGrid("Grid");
			mPreItem = mBehavior.GetCtrl("ComKnapsackItem");
			mTitleLabel = mBehavior.GetLabel("info_title_label");
			mConfirmLabel = mBehavior.GetLabel("confirm_btn_label");
			mCostLabel = mBehavior.GetLabel("cost_val_label");
			mCostIcon = mBehavior.GetSprite("cost_icon_sprite");
			mCountObj = mBehavior.GetCtrl("count_obj");
			mCountLabel = mBehavior.GetLabel("count_label");
			mAddBtn = mBehavior.GetCtrl("count_add_btn");
			mSubBtn = mBehavior.GetCtrl("count_sub_btn");
			mConfirmBtn = mBehavior.GetCtrl("info_confirm_btn");
			mCloseBtn = mBehavior.GetCtrl("info_close_btn");
			UIEventListener.Get(mAddBtn).onClick = OnAdd;
			UIEventListener.Get(mSubBtn).onClick = OnSub;
			UIEventListener.Get(mConfirmBtn).onClick = OnConfirm;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static CostItemsDialogController Create(List<KnapsackItem> items, KnapsackItem cost, string titlePrefix, string name,
			UIEventListener.VoidDelegate confirmFun, string confirmKey, bool showCount)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			CostItemsDialogController ctrl = BaseBehavior.GetControllerObj<CostItemsDialogController>(go);
			ctrl.Init(items, cost, titlePrefix, name, confirmFun, confirmKey, showCount);
			return ctrl;
		}

		private void Init(List<KnapsackItem> items, KnapsackItem cost, string titlePrefix, string name,
			UIEventListener.VoidDelegate confirmFun, string confirmKey, bool showCount)
		{
			// The template stays hidden so only its clones appear in the grid.
			mPreItem.SetActive(false);
			for (int i = 0; i < items.Count; i++)
			{
				KnapsackItemController.Create(mPreItem, mGrid.gameObject, items[i], false, false);
			}
			mGrid.repositionNow = true;
			mTitleLabel.text = titlePrefix + name;
			mConfirmLabel.text = LanguageManager.GetInstance().GetText(confirmKey);
			mCost = cost;
			// The icon sprite is named by the cost's item type number, and cost must not be null.
			mCostIcon.spriteName = cost.GetItemType().ToString();
			mConfirmFun = confirmFun;
			mCountObj.SetActive(showCount);
			mBuyNum = 1;
			// At this point mallItemId is still whatever Create left, normally -1, so the shown
			// price is per-unit until InitCountModel runs.
			RefreshCount();
		}

		/// <summary>
		/// Starts the count at 1 once MaxBuyNum and mallItemId are set.
		/// </summary>
		public void InitCountModel()
		{
			mBuyNum = 1;
			RefreshCount();
		}

		private int GetTotalCost()
		{
			DailyGiftConfig config;
			// A mall item id with no config for the daily gift type falls back to the per-unit
			// price below.
			if (mallItemId >= 0 && StoreManager.GetInstance().GetCurDailyMallGfitBagConfigs(KeyConfig.TYPE_MALL_DAY_GIFT).TryGetValue(mallItemId, out config))
			{
				int bought;
				// When no purchases are recorded for the item, bought stays 0.
				StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].TryGetValue(mallItemId, out bought);
				int total = 0;
				// Each extra unit is priced at its own purchase index: with bought 2 and mBuyNum 3
				// the total is the config price for counts 2, 3 and 4 added together.
				for (int i = 0; i < mBuyNum; i++)
				{
					total += config.GetMallCurrencyByCount(bought + i);
				}
				return total;
			}
			// Flat pricing, e.g. an offset of 50 with a count of 3 gives 150.
			return mCost.GetOffset() * mBuyNum;
		}

		private void RefreshCount()
		{
			mCountLabel.text = mBuyNum.ToString();
			mCostLabel.text = GetTotalCost().ToString();
			// Every refresh reports the count, so the caller always holds the current value.
			if (SetBuyItemNumDele != null)
			{
				SetBuyItemNumDele(mBuyNum);
			}
		}

		private void OnAdd(GameObject go)
		{
			if (mBuyNum < MaxBuyNum)
			{
				mBuyNum++;
				RefreshCount();
			}
		}

		private void OnSub(GameObject go)
		{
			if (mBuyNum > 1)
			{
				mBuyNum--;
				RefreshCount();
			}
		}

		/// <summary>
		/// The whole price must be held; the confirm callback sends the purchase.
		/// </summary>
		private void OnConfirm(GameObject go)
		{
			// The check uses the same total the label shows, including the mall's rising prices.
			if (KnapsackManager.GetInstance().GetItemNum(mCost.GetItemType()) < GetTotalCost())
			{
				Currency.CreateNoEnoughCurrencyTip(mCost.GetItemType());
				return;
			}
			// The count is reported again right before the callback, so the callback sees the
			// final count.
			if (SetBuyItemNumDele != null)
			{
				SetBuyItemNumDele(mBuyNum);
			}
			if (mConfirmFun != null)
			{
				mConfirmFun(go);
			}
			OnClose(go);
		}

		private void OnClose(GameObject go)
		{
			// Clearing mRoot stops a second close, such as one after confirm, from calling End
			// twice.
			if (mRoot != null)
			{
				mRoot.End();
				mRoot = null;
			}
		}
	}
}
