/*
 * Shows one VIP gift bag entry in a store list and a popup that lists a set of reward items.
 * GBStoreItemController.Refresh stores the GiftStoreItemInfo, copies its prices into the
 * base-class fields through InitBase, then fills the labels, the cost display and the bought or
 * buy buttons. A buy click checks the VIP level, then the currency, then opens a confirmation
 * dialog whose confirm callback sends request 21807. On success it marks the entry bought and
 * invokes actBuySuccess. Clicking the icon opens ShowItemsController, which clones one item view
 * per reward into a grid.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;
namespace Base {
	public class GBStoreItemController : GiftStoreItemBaseController {
		public GameObject itemBgEmptyObj;
		public GameObject buyBtn;
		public GameObject detailParent;
		public GameObject storeDelValObj;
		public GameObject storeCronerObj;
		public UISprite iconSprite;
		public UISprite currencyIcon;
		public UILabel itemNameLabel;
		public UILabel itemNumLabel;
		public UILabel currencyVal;
		public UILabel starParent;
		public UILabel buyBtnLabel, buyedBtnLabel;
		public KnapsackIconView mIconView;
		protected int mType;
		/// <summary>
		/// Set by Refresh; every click handler and network callback reads it, so Refresh must run
		/// before the buttons are usable.
		/// </summary>
		protected GiftStoreItemInfo mStoreInfo;
		/// <summary>
		/// Optional callback run after a successful purchase; it is checked for null before the
		/// call.
		/// </summary>
		public System.Action actBuySuccess;
		public GameObject iconBox;
		protected const string STORE_ITEM_BUY_LABEL = "store_item_buy_label";
		protected const string STORE_ITEM_DETAIL_LABEL = "store_item_detail_label";

		public GameObject mStoreCostObj;
		public UILabel mDiscCurrencyVal;
		public UISprite mDiscCurrencyIcon;
		public UILabel mTitleVipLabel;
		public GameObject mBuyedBtnObj;
		public GameObject mBuyBtnObj;
		public UISprite mGiftBagIcon;

		public GameObject mTQEffect;
		public GameObject mMREffect;

		public bool mSetEffect = false;

		/// <summary>
		/// Refresh runs before the click handlers are attached, so mStoreInfo is set before any
		/// handler can fire. The "cost_info_event" listener re-runs RefreshCostInfo when cost data
		/// changes, and OnDestroy removes the same delegate.
		/// </summary>
		protected void Init(GiftStoreItemInfo info , bool setEffect) {
			mSetEffect = setEffect;
			Refresh(info);
			UIEventListener.Get(buyBtn).onClick = OnClickStoreItem;
			UIEventListener.Get(itemBgEmptyObj).onClick = OnClickItemIcon;
			EventNotificationCenter.GetInstance().AddListener("cost_info_event", RefreshCostInfo);
		}

		public void OnDestroy() {
			EventNotificationCenter.GetInstance().RemoveListener("cost_info_event", RefreshCostInfo);
		}

		/// <summary>
		/// Fills the base-class price fields (original, currency type, discounted) that
		/// mIsDiscount, GetResultValue and the colour helpers read.
		/// </summary>
		protected override void InitBase() {
			mCostCurrencyNum = mStoreInfo.GetCurrency();
			mCurrencyType = mStoreInfo.GetCurrencyType();
			mDiscountedVal = mStoreInfo.GetDicCurrency();
		}

		public void Refresh(GiftStoreItemInfo info) {
			mStoreInfo = info;
			InitBase();
			mType = mStoreInfo.GetItemId();
			// The info's id is the VIP level the bag belongs to, and IsEnoughVipLevel compares the
			// same value. For example, id 3 gives "VIP3".
			mTitleVipLabel.text = "VIP" + mStoreInfo.GetId() + "";
			itemNameLabel.text = mStoreInfo.GetItemName();
			mGiftBagIcon.spriteName = mStoreInfo.GetGiftBagIconName();
			buyBtnLabel.text = LanguageManager.GetInstance().GetText(STORE_ITEM_BUY_LABEL);
			buyedBtnLabel.text = LanguageManager.GetInstance().GetText("store_item_buyed_label");
			// InitBase has already run, so the cost display reads the new prices and not the
			// previous entry's.
			RefreshCostInfo();
			SetBuyFlag();
			gameObject.SetActive(true);
			if (mTQEffect != null && !mSetEffect) {
				mTQEffect.SetActive(false);
				mMREffect.SetActive(false);
			}
			if (mMREffect != null && mSetEffect) {
				mTQEffect.SetActive(false);
				mMREffect.SetActive(false);
			}
		}

		public void ShowTQEffect(bool setTqEffect) {
			if (mTQEffect != null) {
				mTQEffect.SetActive(false);
			}
		}

		/// <summary>
		/// Returns early once the object or icon is gone, since the event listener can still call
		/// it. currencyVal shows the price actually charged, green or red by affordability, and
		/// mDiscCurrencyVal shows the original price. For example, original 100 and discounted 80
		/// show "80" and "100", with storeDelValObj active.
		/// </summary>
		public override void RefreshCostInfo() {
			if (gameObject == null || currencyIcon == null) {
				return;
			}
			string currency = mCurrencyType.ToString();
			currencyIcon.spriteName = currency;
			currencyVal.text = GetResultColorValue() + string.Empty;
			mDiscCurrencyVal.text = mCostCurrencyNum + string.Empty;
			mDiscCurrencyIcon.spriteName = currency;
			if (mIsDiscount) {
				storeDelValObj.SetActive(true);
			}
			else {
				storeDelValObj.SetActive(false);
			}
		}

		/// <summary>
		/// An IsBuy value of 1 means bought. Exactly one of the two button objects is visible.
		/// </summary>
		protected virtual void SetBuyFlag() {
			bool buyed = (mStoreInfo.GetIsBuy() == 1);
			mBuyedBtnObj.SetActive(buyed);
			mBuyBtnObj.SetActive(!buyed);
		}

		protected void OnToVipPanel() {
			AssetBundleLoad.Instance.CreateGameObject("VipDetailPanel");
		}

		/// <summary>
		/// For example, a bag with id 5 and a player at VIP 4 returns false.
		/// </summary>
		protected bool IsEnoughVipLevel() {
			return this.mStoreInfo.GetId() <= VipManager.GetInstance().GetVipLevel();
		}

		/// <summary>
		/// The checks run in a fixed order, VIP level first and currency second, and each failure
		/// shows a tip and stops. A VIP failure also opens the VIP detail panel. The cost item
		/// shown in the dialog carries the currency type and the discounted or original price as
		/// its offset.
		/// </summary>
		protected void OnClickStoreItem(GameObject go) {
			if (!IsEnoughVipLevel()) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("no_enough_vip_level"), true);
				this.OnToVipPanel();
				return;
			}
			if (!IsCurrencyEnough()) {
				Currency.CreateNoEnoughCurrencyTip(mStoreInfo.GetCurrencyType());
				return;
			}
			KnapsackItem costItem = new KnapsackItem();
			costItem.SetItemType(mCurrencyType);
			costItem.SetOffset(GetResultValue());
			CostItemsDialogController.Create(
				mStoreInfo.GetItems(),
				costItem,
				"VIP." + mStoreInfo.GetId() + " ",
				mStoreInfo.GetItemName(),
				new UIEventListener.VoidDelegate(SendRequest),
				"cost_confirm",
				false);
		}

		protected void SendRequest(GameObject go) {
			this.SendBuyStoreItemRequest();
		}

		/// <summary>
		/// Sends the player's gpId and the bag's VIP level. It is virtual, so a subclass can send a
		/// different request.
		/// </summary>
		protected virtual void SendBuyStoreItemRequest() {
			SocketNetCommand command =
				new SocketNetCommand((short)21807,
					BuyStoreItemSucceed, BuyStoreItemFail);
			command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
			command.AddField("buyVipLevel", mStoreInfo.GetId()); // 购买的vip等级对应的礼包
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// Applies the currency changes in the response, adds the id to the player's bought list
		/// and sets IsBuy on the info. A later Refresh from the same info then still shows the
		/// bought button.
		/// </summary>
		protected virtual void BuyStoreItemSucceed(JsonValue json) {
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			PlayerInfo.GetInstance().SetBuyGiftList(mStoreInfo.GetId());
			mStoreInfo.SetIsBuy(1);
			SetBuyFlag();
			if (actBuySuccess != null) {
				actBuySuccess();
			}
		}

		protected void BuyStoreItemFail(JsonValue json) {
		}

		/// <summary>
		/// Opens the popup with no parent, titled "VIP.&lt;id&gt; &lt;name&gt;".
		/// </summary>
		protected void OnClickItemIcon(GameObject go) {
			ShowItemsController.Create(null, 
				this.mStoreInfo.GetItems(), 
				"VIP." + this.mStoreInfo.GetId() + " " + this.mStoreInfo.GetItemName()
			);
		}
	}

	public class ShowItemsController {
		private const string GUI_PATH = "ShowItemsPanel";
		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UIGrid mGrid;
		private GameObject preItem;
		private GameObject mCloseBtn;
		private UILabel mTitleLabel;
		private List<KnapsackItem> mItemDatas;

		//新加 点击空白关闭
		private UILabel mClickBlankTip;

		/// <summary>
		/// Looks up the grid, item template, title and close zone by name on the behavior. The
		/// whole close zone closes the popup.
		/// </summary>
		public ShowItemsController(LSharpBehavior behavior) {
			this.mBehavior = behavior;
			this.mRoot = this.mBehavior.gameObject.GetComponent<UIComponent>();
			mGrid = mBehavior.GetGrid("Grid");
			preItem = mBehavior.GetCtrl("ComKnapsackItem");
			mTitleLabel = mBehavior.GetLabel("titleLabel");
			mCloseBtn = mBehavior.GetCtrl("close_zone");

			//新加 点击空白关闭
			mClickBlankTip = mBehavior.GetLabel("tip_label");
			mClickBlankTip.text = LanguageManager.GetInstance().GetText("task_active_blank_label");
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		/// <summary>
		/// With a null parent the panel is created on its own, otherwise the prefab is added as a
		/// child of parent. Init then fills it.
		/// </summary>
		public static ShowItemsController Create(GameObject parent, List<KnapsackItem> itemDatas, string title = "") {
			GameObject go;
			if (parent == null) {
				go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			}
			else {
				GameObject preGo = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
				go = NGUITools.AddChild(parent, preGo);
			}
			ShowItemsController ctrl = BaseBehavior.GetControllerObj<ShowItemsController>(go);
			ctrl.Init(itemDatas, title);
			return null;
		}

		/// <summary>
		/// An empty or null title hides the title label instead of showing blank text.
		/// </summary>
		private void Init(List<KnapsackItem> itemDatas, string title) {
			if (string.IsNullOrEmpty(title)) {
				this.mTitleLabel.gameObject.SetActive(false);
			}
			else {
				this.mTitleLabel.text = title;
			}
			this.mItemDatas = itemDatas;
			this.RefreshRewards();
		}

		/// <summary>
		/// itemDatas must not be null. Each entry gets a cloned item view with its effect and
		/// equipment star, and the grid repositions once after all are added.
		/// </summary>
		protected void RefreshRewards() {
			for (int i = 0; i < mItemDatas.Count; i++) {
				GameObject go =
					 KnapsackItemController.Create(
						this.preItem,
						this.mGrid.gameObject,
						mItemDatas[i],
						false,
						false
						);
				KnapsackIconView view = go.GetComponentInChildren<KnapsackIconView>();
				view.CallMethod("CreateEidolonEffect", true);
				RefreshEquipStar(mItemDatas[i], go);
			}
			this.mGrid.repositionNow = true;
		}
		/// <summary>
		/// Only items that the global config reports as equipment get stars, taken from the hero
		/// equipment config for that type.
		/// </summary>
		protected void RefreshEquipStar(KnapsackItem item,GameObject itemObj) {
			KnapsackItemController itemCtrl = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
			int itemType = item.GetItemType();
			if (GlobalConfig.GetInstance().IsEquipmentById(itemType)) {
				HeroEquipmentConfig equipConfig = HeroManager.GetInstance().GetEquipmentByType(itemType);
				itemCtrl.RefreshEquipmentStar(equipConfig.GetStar(),"xx|");
			}
		}
		/// <summary>
		/// Ends the root UI component, which closes the popup.
		/// </summary>
		private void OnClose(GameObject go) {
			this.mRoot.End();
		}
	}
}
