/*
 * Create clones a row under a parent, hooks the buy and icon clicks and calls Refresh. Refresh
 * stores the StoreItemInfo and runs InitBase to set the base class's price fields. It then draws
 * the name, coloured by quality when a price config exists, and replaces the icon before filling
 * the count, the cost and the buy state. A buy checks the sold flag and, through the base class,
 * the currency. It then sends the buy command with shopType and the row's index; on success the
 * row is marked sold, redrawn, and actBuySuccess is called.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// One row of a refreshable shop (soul stones, artifact shop): the item, its price and a buy
	/// button that turns into the sold label once the row is bought.
	/// </summary>
	public class StoreItemController : StoreItemBaseController
	{
		// Set by EStoneController on the rows of the soul-stone shops.
		public bool isEStone;
		/// <summary>
		/// Sent with every buy. Create leaves it at 0, so the caller sets it after Create.
		/// </summary>
		public int shopType;
		/// <summary>
		/// Optional callback that runs after a successful buy; null is allowed.
		/// </summary>
		public System.Action actBuySuccess;

		private GameObject itemBgEmptyObj;
		private GameObject soldLabelObj;
		private GameObject buyBtn;
		private GameObject detailParent;
		private UISprite currencyIcon;
		private UILabel itemNameLabel;
		private UILabel itemNumLabel;
		private UILabel currencyVal;
		private KnapsackIconView mIconView;
		/// <summary>
		/// The row's current item, replaced on each Refresh.
		/// </summary>
		private StoreItemInfo mStoreInfo;

		public StoreItemController(LSharpBehavior behavior) : base(behavior)
		{
			itemBgEmptyObj = mBehavior.GetCtrl("store_item_icon_parent");
			soldLabelObj = mBehavior.GetCtrl("store_item_sold_label");
			buyBtn = mBehavior.GetCtrl("store_buy_btn");
			detailParent = mBehavior.GetCtrl("store_item_detail_parent");
			currencyIcon = mBehavior.GetSprite("store_currency_icon_sprite");
			itemNameLabel = mBehavior.GetLabel("store_item_name_label");
			itemNumLabel = mBehavior.GetLabel("store_item_num_label");
			currencyVal = mBehavior.GetLabel("store_currency_val_label");
		}

		public static StoreItemController Create(GameObject preItem, GameObject parent, StoreItemInfo info)
		{
			GameObject go = NGUITools.AddChild(parent, preItem);
			go.SetActive(true);
			StoreItemController ctrl = BaseBehavior.GetControllerObj<StoreItemController>(go);
			UIEventListener.Get(ctrl.buyBtn).onClick = ctrl.OnClickBuy;
			UIEventListener.Get(ctrl.itemBgEmptyObj).onClick = ctrl.OnClickItemIcon;
			ctrl.Refresh(info);
			return ctrl;
		}

		protected override void InitBase()
		{
			// These shops run no discount event: the charged price is the row's own.
			mEventId = 0;
			mCostCurrencyNum = mStoreInfo.GetCurrency();
			mCurrencyType = mStoreInfo.GetCurrencyType();
			// The discounted value equals the cost, so GetOriColorValue and IsCurrencyEnough work
			// from the row's own price.
			mDiscountedVal = mCostCurrencyNum;
		}

		public void Refresh(StoreItemInfo info)
		{
			mStoreInfo = info;
			// InitBase reads mStoreInfo, so the info must be stored before it runs.
			InitBase();
			int itemId = mStoreInfo.GetItemId();
			itemNameLabel.text = KnapsackManager.GetInstance().GetItemName(itemId);
			if (WarehouseManager.GetInstance().GetItemPriceConfig(itemId) != null)
			{
				itemNameLabel.color = GlobalConfig.GetInstance().GetQualityColor(WarehouseManager.GetInstance().GetItemPriceConfig(itemId).GetQuality());
			}
			if (mIconView != null)
			{
				// The previous icon is destroyed so that refreshing a row does not stack icons.
				Object.Destroy(mIconView.gameObject);
			}
			mIconView = KnapsackManager.GetInstance().CreateIconBgView(itemId, itemBgEmptyObj, false, false);
			itemNumLabel.text = mStoreInfo.GetNum().ToString();
			RefreshCostInfo();
			RefreshBuyState();
			mBehavior.gameObject.SetActive(true);
		}

		public void RefreshCostInfo()
		{
			// The guard makes calls made before the first Refresh do nothing.
			if (mBehavior == null || mStoreInfo == null)
			{
				return;
			}
			// The currency icon's sprite name is the currency type as a string.
			currencyIcon.spriteName = mCurrencyType.ToString();
			currencyVal.text = GetOriColorValue();
		}

		private void RefreshBuyState()
		{
			// Any nonzero flag counts as bought, which shows the sold label and hides the buy
			// button.
			bool isBuy = mStoreInfo.GetIsBuy() != 0;
			soldLabelObj.SetActive(isBuy);
			buyBtn.SetActive(!isBuy);
		}

		private void OnClickBuy(GameObject go)
		{
			// A bought row sends nothing, even if the click arrives before the button is hidden.
			if (mStoreInfo.GetIsBuy() != 0)
			{
				return;
			}
			if (!IsCurrencyEnough())
			{
				Currency.CreateNoEnoughCurrencyTip(mCurrencyType);
				return;
			}
			// Same buy command as the other shops: the shop type and the row's index.
			SocketNetCommand command = new SocketNetCommand((short)22503, BuyStoreItemSucceed, BuyStoreItemFail);
			command.AddField("shopType", shopType);
			// The index is sent as a string.
			command.AddField("itemIndex", mStoreInfo.GetItemIndex() + "");
			SocketManager.GetInstance().Send(command);
		}

		private void BuyStoreItemSucceed(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			// The row is marked sold locally, so it stays sold without reloading the shop.
			mStoreInfo.SetIsBuy(1);
			RefreshBuyState();
			if (actBuySuccess != null)
			{
				actBuySuccess();
			}
		}

		private void BuyStoreItemFail(JsonValue json)
		{
			// A failure only writes a log line; the row and its buy button are unchanged.
			BJDebug.LogCG("--------------buy store item failed");
		}

		private void OnClickItemIcon(GameObject go)
		{
			KnapsackItem itemData = KnapsackItem.Create(mStoreInfo.GetItemId(), mStoreInfo.GetCurrency(), mStoreInfo.GetNum());
			// The detail panel opens only when an item could be built.
			if (itemData != null)
			{
				ItemDetailInfoPanelController.Create(itemData, detailParent);
			}
		}
	}
}
