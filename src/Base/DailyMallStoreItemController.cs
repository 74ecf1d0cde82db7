/*
 * Builds and drives one entry of the daily mall list, whose price follows the purchase count and
 * whose purchases are capped by VIP level. Create instantiates the prefab, stores the name/icon
 * map and calls InitData. InitData finds the matching DailyGiftConfig by the entry id, and
 * RefreshData then fills the labels, the price and the box or item icon. Purchase counts live in
 * StoreManager.mBuyItemCountList under KeyConfig.TYPE_MALL_DAY_GIFT, keyed by config index.
 * RefreshCostInfo, OnBuyItemBtn, RefreshBtn and BuyStoreItemSucceed all read that count to pick
 * the price tier and the remaining purchases.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Text;

namespace Base
{
	public class DailyMallStoreItemController : GBStoreItemController
	{

		public UISprite mIconBoxSprite;
		public UILabel itemNameLabel1;
		public GameObject mKnapItemIcon;
		public GameObject mPreItem;
		private Dictionary<int, JsonValue> mNameIconMaps;

		private int mBuyNum = 1;
		private int mKey;				//宝箱Key
		private bool mIsBox = true;

		private DailyGiftConfig mConfig;
		public UILabel mTipLab;
		private const string ICON_SPRITE_NAME_1 = "icon_cheng_zonghebao";
		private const string ICON_SPRITE_NAME_2 = "icon_zi_zonghebao";
		private const string ICON_SPRITE_NAME_3 = "icon_lan_zonghebao";

		public static DailyMallStoreItemController Create(GameObject preItem, GameObject parent, GiftStoreItemInfo info, int key)
		{
			
			GameObject go = NGUITools.AddChild(parent, preItem);
			go.name = info.GetId().ToString();
			DailyMallStoreItemController c = go.GetComponent<DailyMallStoreItemController>();
			// mNameIconMaps must be set before InitData, because RefreshData calls
			// GetItemNameBeyKey, which reads the map when the entry is a box.
			c.mNameIconMaps = StoreManager.GetInstance().GetMallItemNameIconMaps();
			go.SetActive(true);
			c.InitData(info, key);
			return c;
		}




		protected void InitData(GiftStoreItemInfo info, int key)
		{
			// Looked up by the entry id, which DailyMallGiftStoreItemInfo sets to the config
			// index.
			mConfig = StoreManager.GetInstance().GetCurDailyMallGfitBagConfigs(KeyConfig.TYPE_MALL_DAY_GIFT)[info.GetId()];
			this.mCurrencyType = mConfig.GetMallCurrencyType();
			this.mKey = key;
			// Keys 90001 to 90099 are boxes, shown with a box sprite and a name from
			// mNameIconMaps; any other key shows the first reward item instead.
			if (key > 90000 && key < 90100){
				this.mIsBox = true;
			} else {
				this.mIsBox = false;
			}
			RefreshData(info);
			UIEventListener.Get(buyBtn).onClick = this.OnBuyItemBtn;
			UIEventListener.Get(itemBgEmptyObj).onClick = this.OnClickItem;
			EventNotificationCenter.GetInstance().AddListener("cost_info_event", RefreshCostInfo);
		}




		public override void RefreshCostInfo()
		{
			if(this.gameObject==null){
				return;
			}

			string curencySpr = mCurrencyType.ToString();
			currencyIcon.spriteName = curencySpr;

			// startIndex is the number of purchases already recorded for this config index and
			// selects the price tier; for example, prices [10,20,40] with 1 bought show 20.
			int startIndex =0;
			if(StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].ContainsKey(this.mConfig.GetIndex())){
				startIndex = StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()];
			}
			// The tip is turned on here, and RefreshBtn hides it again when the player's VIP level
			// has no limit.
			mTipLab.gameObject.SetActive(true);
			RefreshBtn();
			currencyVal.text = mConfig.GetMallCurrencyByCount(startIndex) + "";
			mDiscCurrencyVal.text = "" + mCostCurrencyNum;
			mDiscCurrencyIcon.spriteName = curencySpr;
			// mIsDiscount and mCostCurrencyNum are inherited fields; the strike-through object
			// follows the discount flag.
			if (mIsDiscount)
			{
				storeDelValObj.SetActive(true);
			}
			else
			{
				storeDelValObj.SetActive(false);
			}
		}

		public void OnClickItem(GameObject go)
		{
			ShowItemsController.Create(null, mStoreInfo.GetItems(), GetItemNameBeyKey());
		}
		private void OnBuyItemBtn(GameObject go)
		{
			// A limit of 0 means no limit here: the check below is skipped and the dialog cap
			// becomes 500.
			int maxCount = mConfig.GetVipBuyCount (PlayerInfo.GetInstance().GetVipLevel());
			int startIndex =0;
			if(StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].ContainsKey(this.mConfig.GetIndex())){
				startIndex = StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()];
			}


			if(maxCount!=0&&StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].ContainsKey(this.mConfig.GetIndex())){
				if((StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()]>=maxCount)){
					WeakTipController.Create(LanguageManager.GetInstance().GetText("mallCountNotEnought"), true);
					RefreshBtn ();
					return;
				}
			}



			
			KnapsackItem cost=new KnapsackItem();
			cost.SetItemType(mConfig.GetMallCurrencyType());

			cost.SetOffset(mConfig.GetMallCurrencyByCount(startIndex));
			// Affordability is checked against the price at the current tier before the dialog
			// opens; a shortfall shows the currency tip and stops.
			if (KnapsackManager.GetInstance ().GetItemNum (mConfig.GetMallCurrencyType()) <  mConfig.GetMallCurrencyByCount(startIndex)) {
				Currency.CreateNoEnoughCurrencyTip (mConfig.GetMallCurrencyType());
				return;
			}


			// The dialog gets SendRequest as its confirm callback and reports the chosen count
			// through SetBuyItemNumDele, which sets the mBuyNum that SendBuyStoreItemRequest
			// sends.
			CostItemsDialogController ctrl = CostItemsDialogController.Create(mStoreInfo.GetItems(), cost, string.Empty, GetItemNameBeyKey(), SendRequest, "cost_confirm", true);
			if(maxCount==0){
				ctrl.MaxBuyNum = 500;
			}else{
				// The cap is the number of purchases left; for example, a limit of 5 with 2 bought
				// allows 3.
				ctrl.MaxBuyNum = maxCount-startIndex;
			}
			ctrl.mallItemId = this.mStoreInfo.GetId();
			ctrl.InitCountModel();
			ctrl.SetBuyItemNumDele = SetBuyNum;
			// mBuyNum restarts at 1 for each dialog until SetBuyNum reports a count.
			mBuyNum = 1;
		}

		public void RefreshData(GiftStoreItemInfo info)
		{
			mStoreInfo = info;
			InitBase();

			this.mType = this.mStoreInfo.GetItemId();

			this.mTitleVipLabel.text = string.Empty;
			mGiftBagIcon.spriteName = mStoreInfo.GetGiftBagIconName();
			itemNameLabel.gameObject.SetActive(false);
			itemNameLabel1.gameObject.SetActive(true);
			buyBtnLabel.text = LanguageManager.GetInstance().GetText(STORE_ITEM_BUY_LABEL);
			buyedBtnLabel.text = LanguageManager.GetInstance().GetText("store_item_buyed_label");
			// RefreshCostInfo also runs RefreshBtn, which sets the bought flag and the limit tip
			// before the button state is drawn.
			RefreshCostInfo();
			SetBuyFlag();
			ShowBoxOrItem();
			// Called for its side effects, setting itemNameLabel1 and, for boxes, the box sprite;
			// the returned name is not used here.
			GetItemNameBeyKey();
			gameObject.SetActive(true);
		}

		private void ShowBoxOrItem()
		{
			if (mIsBox) //是宝箱
			{
				mIconBoxSprite.gameObject.SetActive(true);
				mPreItem.SetActive(false);
				mGiftBagIcon.gameObject.SetActive(false);
			} else {
				mIconBoxSprite.gameObject.SetActive(false);
				mGiftBagIcon.gameObject.SetActive(false);
				// This needs at least one reward, since the first reward supplies the icon, the
				// effect and the star display.
				GameObject go = KnapsackItemController.Create(mPreItem, mKnapItemIcon, mStoreInfo.GetItems()[0], false, false);
				KnapsackIconView cc = go.GetComponentInChildren<KnapsackIconView>();
				cc.CallMethod("CreateEidolonEffect", true);	
				RefreshEquipStar(this.mStoreInfo.GetItems()[0], go);



			}
		}

		public string GetItemNameBeyKey()
		{
			if (this.mIsBox)
			{
				if (mNameIconMaps.ContainsKey(this.mKey))
				{
					itemNameLabel1.text = mNameIconMaps[this.mKey]["name"].GetString();
					// An icon value of 1 picks ICON_SPRITE_NAME_3, 2 picks ICON_SPRITE_NAME_2, and
					// any other value picks ICON_SPRITE_NAME_1.
					if (mNameIconMaps[this.mKey]["icon"].GetInt() == 1)
					{
						mIconBoxSprite.spriteName = ICON_SPRITE_NAME_3;
					} else if (mNameIconMaps[this.mKey]["icon"].GetInt() == 2) {
						mIconBoxSprite.spriteName = ICON_SPRITE_NAME_2;
					} else {
						mIconBoxSprite.spriteName = ICON_SPRITE_NAME_1;
					}
					return itemNameLabel1.text;
				}
				// An unknown box key returns an empty name and leaves the label and sprite as they
				// were.
				return string.Empty;
			}
			itemNameLabel1.text = KnapsackManager.GetInstance().GetItemName(mStoreInfo.GetItems()[0].GetItemType());
			return itemNameLabel1.text;
		}



		protected void RefreshEquipStar(KnapsackItem item, GameObject itemObj)
		{
			KnapsackItemController c = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
			int type = item.GetItemType();
			// Only equipment types get a star display; other items are left as created.
			if (GlobalConfig.GetInstance().IsEquipmentById(type))
			{
				HeroEquipmentConfig equip = HeroManager.GetInstance().GetEquipmentByType(type);
				c.RefreshEquipmentStar(equip.GetStar(), "xx|");
			}
			
		}

		public void OnDestroy()
		{
			EventNotificationCenter.GetInstance().RemoveListener("cost_info_event", RefreshCostInfo);
		}

		public void SetBuyNum(int num)
		{
			this.mBuyNum = num;
		}

		/**
         * 请求购买商品
         */
		protected override void SendBuyStoreItemRequest()
		{
			SocketNetCommand com = new SocketNetCommand(22504, this.BuyStoreItemSucceed, this.BuyStoreItemFail);
			com.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
			// shopType is sent as 1, and id is the config index taken from mStoreInfo.
			com.AddField("shopType", 1);
			com.AddField("id", this.mStoreInfo.GetId());
			com.AddField("buyNum", this.mBuyNum);
			SocketManager.GetInstance().Send(com);
		}

		/**
         * 购买成功
         */
		protected override void BuyStoreItemSucceed(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			// Adds the purchased amount to the stored count, creating the entry on the first
			// purchase, so later price and limit checks see the new total.
			if(StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].ContainsKey(this.mConfig.GetIndex())){
				StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()]+=mBuyNum;
			}else{
				StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()]=mBuyNum;
			}
			RefreshBtn();
		}

		private void RefreshBtn(){
			int nowCount = 0;
			int endCount = mConfig.GetVipBuyCount (PlayerInfo.GetInstance().GetVipLevel());
			if(StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT].ContainsKey(this.mConfig.GetIndex())){
				nowCount = StoreManager.GetInstance().mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT][this.mConfig.GetIndex()];
			}


			// A limit of 0 marks the entry unbought and hides the tip, so the entry stays
			// purchasable.
			if(endCount==0){
				mStoreInfo.SetIsBuy(0);
				SetBuyFlag();
				mTipLab.gameObject.SetActive(false);
				return;
			}
			currencyVal.text = mConfig.GetMallCurrencyByCount(nowCount) + "";
			// Example with a limit of 5: 3 bought shows 2 remaining in green, while 5 bought shows
			// the red limit text and marks the entry bought.
			if (endCount-nowCount > 0) {

				this.mTipLab.text = string.Format (LanguageManager.GetInstance().GetText("mallBuyCountTipLab"),endCount-nowCount);
				this.mTipLab.color = Color.green;
				return;
			} else {

				this.mTipLab.text = LanguageManager.GetInstance().GetText("mallCountNotEnought");
				this.mTipLab.color = Color.red;
				mStoreInfo.SetIsBuy(1);
				SetBuyFlag();
			}
		}

	}
}
