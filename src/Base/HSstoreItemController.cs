/*
 * Shows one item in a store with a daily purchase limit. The constructor fetches all controls by
 * name from the LSharpBehavior. Create clones a template under a parent, and Init runs Refresh and
 * wires the buy button and icon. Refresh reads the bought count from StoreManager, recomputes
 * prices with the current discount event, rebuilds the icon view, picks star or count display by
 * item type range, then updates the discount mark, cost text and remaining count. SendRequest
 * rechecks the limit and currency before sending request 22503. On success the purchase is
 * recorded, the count refreshed and actBuySuccess invoked.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;
namespace Base {
	public class HSstoreItemController : StoreItemBaseController {
		private GameObject itemBgEmptyObj;
		private GameObject soldLabelObj;
		private GameObject buyBtn;
		private GameObject detailParent;
		private GameObject storeDelValObj;
		private GameObject storeCronerObj;
		private UISprite iconSprite;
		private UISprite currencyIcon;
		private UILabel itemNameLabel;
		private UILabel itemNumLabel;
		private UILabel currencyVal;
		private UILabel starParent;
		private KnapsackIconView mIconView;
		private int mType;
		private HSstoreItemInfo mStoreInfo;
		public System.Action actBuySuccess;
		private GameObject iconBox;
		private BJLanguageTextPair mDailyBuyCountDes;
		private BJLanguageTextPair mBuyOverLabel;
		private BJLanguageTextPair mBuyButLabel;
		private UILabel mDailyBuyCountLabel;
		private GameObject mStoreCostObj;//货币控件位置
		//消耗界面
		protected CostIconDialogController mCostControl;
		private const string COST_DIALOG_TITLE = "hsstore_cost_dialog_title";
		private const string COST_DIALOG_CONFIRM_NAME = "hsstore_cost_dialog_confirm";


		/// <summary>
		/// The three text pairs are refreshed immediately, so their localized text is set before
		/// the first Refresh.
		/// </summary>
		public HSstoreItemController(LSharpBehavior behavior) : base(behavior) {
			mStoreCostObj = mBehavior.GetCtrl("store_cost");
			this.itemBgEmptyObj = mBehavior.GetCtrl("store_item_icon_parent");
			this.soldLabelObj = mBehavior.GetCtrl("store_item_sold_label");
			this.buyBtn = mBehavior.GetCtrl("store_buy_btn");
			this.iconSprite = mBehavior.GetSprite("store_item_icon_sprite");
			this.currencyIcon = mBehavior.GetSprite("store_currency_icon_sprite");
			this.itemNameLabel = mBehavior.GetLabel("store_item_name_label");
			this.itemNumLabel = mBehavior.GetLabel("store_item_num_label");
			this.currencyVal = mBehavior.GetLabel("store_currency_val_label");
			this.starParent = mBehavior.GetLabel("store_item_star_parent");
			this.detailParent = mBehavior.GetCtrl("store_item_detail_parent");
			this.iconBox = mBehavior.GetCtrl("store_item_icon_box");
			this.storeDelValObj = mBehavior.GetCtrl("store_discountDelVal_site");
			this.storeCronerObj = mBehavior.GetCtrl("store_discountcroner_site");
			mDailyBuyCountDes = mBehavior.GetTextPair("item_can_buy_label_des");
			mDailyBuyCountDes.Refresh();
			this.mDailyBuyCountLabel = mBehavior.GetLabel("item_can_buy_label");
			mBuyButLabel = mBehavior.GetTextPair("store_item_buy_label");
			mBuyButLabel.Refresh();
			mBuyOverLabel = mBehavior.GetTextPair("hsstore_item_buy_over_label");
			mBuyOverLabel.Refresh();
		}

		/// <summary>
		/// The clone is activated before its controller is fetched and initialised.
		/// </summary>
		public static HSstoreItemController Create(GameObject preItem, GameObject parent, HSstoreItemInfo info) {
			GameObject go = NGUITools.AddChild(parent, preItem);
			go.SetActive(true);
			HSstoreItemController ctrl = BaseBehavior.GetControllerObj<HSstoreItemController>(go);
			ctrl.Init(info);
			return ctrl;
		}

		/// <summary>
		/// The buy button goes straight to SendRequest, which does its own checks. ClearListeners
		/// or OnDestroy removes the same event delegate.
		/// </summary>
		private void Init(HSstoreItemInfo info) {
			Refresh(info);
			UIEventListener.Get(buyBtn).onClick = SendRequest;
			UIEventListener.Get(itemBgEmptyObj).onClick = OnClickItemIcon;
			EventNotificationCenter.GetInstance().AddListener("cost_info_event", RefreshCostInfo);
		}

		public void ClearListeners() {
			EventNotificationCenter.GetInstance().RemoveListener("cost_info_event", RefreshCostInfo);
		}

		public void OnDestroy() {
			EventNotificationCenter.GetInstance().RemoveListener("cost_info_event", RefreshCostInfo);
		}

		/// <summary>
		/// The discounted price comes from the store's current discount event applied to the
		/// original price. mEventId is also read by CreateDiscountMark.
		/// </summary>
		protected override void InitBase() {
			mCostCurrencyNum = mStoreInfo.GetCurrency();
			mCurrencyType = mStoreInfo.GetCurrencyType();
			this.mEventId = StoreManager.GetInstance().GetStoreDiscountEvent();
			mDiscountedVal = DisCountActivityFactory.CalculateDiscountVal(mEventId, mCostCurrencyNum);
		}

		public void Refresh(HSstoreItemInfo info) {
			mStoreInfo = info;
			// The purchase count is taken from StoreManager on every Refresh, so the label
			// reflects purchases made elsewhere.
			mStoreInfo.HasBuyCount = StoreManager.GetInstance().GetHsItemBuyCount(mStoreInfo.GetShopType(), mStoreInfo.GetItemIndex());
			InitBase();
			this.mType = this.mStoreInfo.GetKnapsackType();
			this.itemNameLabel.text = KnapsackManager.GetInstance().GetItemName(this.mType);
			// The name is coloured by quality only when a price config exists for the type.
			if (WarehouseManager.GetInstance().GetItemPriceConfig(mType) != null) {
				itemNameLabel.color = GlobalConfig.GetInstance().GetQualityColor(WarehouseManager.GetInstance().GetItemPriceConfig(mType).GetQuality());
			}
			// An existing icon view is destroyed before a new one is made, so repeated Refresh
			// calls do not stack icons under itemBgEmptyObj.
			if (mIconView == null) {
				this.mIconView = KnapsackManager.GetInstance().CreateIconBgView(this.mStoreInfo.GetKnapsackType(), this.itemBgEmptyObj, false, false);
			} else {
				UnityEngine.Object.Destroy(mIconView.gameObject);
				this.mIconView = KnapsackManager.GetInstance().CreateIconBgView(this.mStoreInfo.GetKnapsackType(), this.itemBgEmptyObj, false, false);
			}

			//装备，隐藏图标显示数字改显示星级
			//道具，显示数字
			iconSprite.gameObject.SetActive(false);
			// The icon view takes the hidden sprite's depth and position, at a default size of
			// 125.
			mIconView.SetDepth(iconSprite.depth);
			mIconView.RefreshSize(125, 125);
			mIconView.gameObject.transform.localPosition = iconSprite.gameObject.transform.localPosition;
			// Types 800001–809999 take the star branch at size 135 with the count hidden. A
			// missing equipment config falls back to one star and logs a warning.
			if (mType >= 800001 && mType <= 809999) {
				iconBox.SetActive(false);
				mIconView.RefreshSize(135, 135);
				itemNumLabel.gameObject.SetActive(false);
				starParent.gameObject.SetActive(true);
				//重构装备使用星级显示，运行时看到的装备都是配置好的
				int equipStar = 1;
				HeroEquipmentConfig equipConf = HeroManager.GetInstance().GetEquipmentByType(mType);
				if (equipConf != null) {
					equipStar = equipConf.GetStar();
				} else {
					BJDebug.LogWarning("id:" + mType + "的装备不在装备配置表game_config_hero_equipment中");
				}
				starParent.text = BJUtility.CreateQualityStarMini(equipStar);
			} else if (mType >= 7001 && mType <= 7999) {
				//珍兽显示属性框
				iconBox.SetActive(false);
				// Types 7001–7999 use size 130 and still show the count.
				mIconView.RefreshSize(130, 130);
				itemNumLabel.gameObject.SetActive(true);
				starParent.gameObject.SetActive(false);
				itemNumLabel.text = mStoreInfo.GetNum() + "";
			} else {
				//道具显示数字
				iconBox.SetActive(false);
				itemNumLabel.gameObject.SetActive(true);
				starParent.gameObject.SetActive(false);
				itemNumLabel.text = mStoreInfo.GetNum() + "";
			}
			// CreateDiscountMark must run before RefreshCostInfo, because RefreshCostInfo writes
			// into the mDiscVarControl it creates.
			CreateDiscountMark();
			RefreshCostInfo();
			RefreshBuyCount();
			mBehavior.gameObject.SetActive(true);
		}

		/// <summary>
		/// Builds the corner mark and the discount price object for the current event. The combined
		/// width of the price label and icon is passed for layout. When the discount object exists,
		/// the cost block is moved to y = 9.
		/// </summary>
		private void CreateDiscountMark() {
			DisCountActivityFactory.GetInstance().CreateCornerValMark(storeCronerObj, mEventId);
			mDiscVarControl = DisCountActivityFactory.GetInstance().CreateDiscountStoreValObj(storeDelValObj, mEventId,
				 currencyVal.width + currencyIcon.width, mCostCurrencyNum, mCurrencyType);
			//点数上移一个量
			if (mDiscVarControl != null) {
				Vector3 storecostObjposY = mStoreCostObj.transform.localPosition;
				storecostObjposY.y = 9;
				mStoreCostObj.transform.localPosition = storecostObjposY;
			}
		}

		//商店现在的数值
		public void RefreshCostInfo() {
			// When discounted, currencyVal shows the plain original price and the discount label
			// shows the coloured price charged. Otherwise currencyVal shows the coloured original
			// price. For example, 100 discounted to 80 shows "100" and a green or red "80".
			if (mBehavior == null) {
				return;
			}
			string currency = mCurrencyType.ToString();
			this.currencyIcon.spriteName = currency;
			if (mIsDiscount) {
				currencyVal.text = mCostCurrencyNum + "";
				if (mDiscVarControl != null) {
					mDiscVarControl.discountValLab.text = GetResultColorValue();
				}
			} else {
				currencyVal.text = GetOriColorValue();
			}
		}

		//弹出要花费的数值用的钱，折扣后还是原价
		public int GetCostCurrency(bool isDiscount) {
			// With isDiscount false, it returns the configured price unchanged.
			if (isDiscount) {
				return DisCountActivityFactory.CalculateDiscountVal(1005, mStoreInfo.GetCurrency());
			}
			return mStoreInfo.GetCurrency();
		}




		/// <summary>
		/// Passes 1 to StoreManager for this shop type and index and increments the local
		/// HasBuyCount, so RefreshBuyCount reads the updated state without a full Refresh.
		/// </summary>
		private void OnBuySuccess() {
			StoreManager.GetInstance().SetHsItemBuyCount(this.mStoreInfo.GetShopType(),
				 this.mStoreInfo.GetItemIndex(), 1);
			mStoreInfo.HasBuyCount++;
			RefreshBuyCount();
			if (actBuySuccess != null) {
				actBuySuccess();
			}
		}

		/// <summary>
		/// Shows remaining over daily count, for example "2/5". At zero or below, the sold-out
		/// label appears and the buy button is hidden.
		/// </summary>
		private void RefreshBuyCount() {
			mDailyBuyCountLabel.text = mStoreInfo.CanBuyCount + "/" + mStoreInfo.GetDailyBuyCount();
			this.mBuyOverLabel.label.gameObject.SetActive(mStoreInfo.CanBuyCount <= 0);
			buyBtn.SetActive(mStoreInfo.CanBuyCount > 0);
		}

		private void OnClickStoreItem(GameObject go) {
			
			if (IsCanBuy()) {
				KnapsackItem costItem = new KnapsackItem();
				costItem.SetItemType(mStoreInfo.GetKnapsackType());
				if (mType < 800001 || mType > 809999) {
					costItem.SetOffset(mStoreInfo.GetNum());
				} else {
					costItem.SetOffset(0);
				}
				//品格颜色
				string clname = KnapsackManager.GetInstance().GetItemName(costItem.GetItemType());
				string quality = GlobalConfig.GetInstance().GetQualityColorString(
					 WarehouseManager.GetInstance().GetItemPriceConfig(costItem.GetItemType()).GetQuality()
				);
				string colorname = GuildCommonFunc.GetColorString(clname, quality, true);
				this.mCostControl = CostIconDialogController.Create(
					 costItem,//图标和带颜色名字
					 colorname, COST_DIALOG_TITLE, COST_DIALOG_CONFIRM_NAME,
					 GetResultValue(), mStoreInfo.GetCurrencyType(), SendRequest
				);
			}
		}

		/// <summary>
		/// Checks the purchase limit before currency. Each failure shows its own tip and returns
		/// false.
		/// </summary>
		protected bool IsCanBuy() {
			if (mStoreInfo.CanBuyCount <= 0) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("hsstore_item_buy_over_label"), true);
				return false;
			}
			if (!IsCurrencyEnough()) { 
				Currency.CreateNoEnoughCurrencyTip(mStoreInfo.GetCurrencyType());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rechecks at send time, because the limit or balance can change after a dialog opened. On
		/// failure, an open cost dialog is closed and its reference cleared.
		/// </summary>
		protected void SendRequest(GameObject go) {
			if (!IsCanBuy()) {
				if (mCostControl != null) {
					mCostControl.OnClose(null);
					mCostControl = null;
				}
				return;
			}
			SendBuyStoreItemRequest();
		}

		//数据请求
		private void SendBuyStoreItemRequest() {
			SocketNetCommand command =
				new SocketNetCommand((short)22503,
					BuyStoreItemSucceed, BuyStoreItemFail);
			command.AddField("shopType", (int)this.mStoreInfo.GetShopType());
			command.AddField("itemIndex", this.mStoreInfo.GetItemIndex() + "");
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// Currency changes in the response are applied before the local purchase count updates.
		/// </summary>
		private void BuyStoreItemSucceed(JsonValue json) {
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			OnBuySuccess();
		}

		/// <summary>
		/// Failure only logs, and the display is left unchanged.
		/// </summary>
		private void BuyStoreItemFail(JsonValue json) {
			BJDebug.LogCG("--------------buy hstore item  faild");
		}

		/// <summary>
		/// Builds a backpack item from the type, price and count for the detail panel. Nothing
		/// opens if Create returns null.
		/// </summary>
		private void OnClickItemIcon(GameObject go) {
			KnapsackItem itemData = KnapsackItem.Create(
				 mStoreInfo.GetKnapsackType(),
				 mStoreInfo.GetCurrency(),
				 mStoreInfo.GetNum()
			);
			if (itemData != null) {
				ItemDetailInfoPanelController.Create(itemData, this.detailParent.gameObject);
			}
		}
	}
}
