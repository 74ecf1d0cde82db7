/*
 * Builds and drives one daily gift-bag entry in a store list, where the store id doubles as the
 * VIP level the entry requires. Create instantiates the prefab and calls Init, which fills the
 * labels, lays out one item view per reward, and wires the buy button and the "cost_info_event"
 * listener. A click passes two gates before the inherited SendRequest. SendBuyStoreItemRequest and
 * BuyStoreItemSucceed override the base purchase steps. A successful purchase records the id in
 * StoreManager.HasBuyDayGiftBagLevel, which is the list DailyGiftStoreItemInfo reads to set the
 * bought flag when entries are rebuilt.
 */
using UnityEngine;

namespace Base {
	public class DailyGBStoreItemController : GBStoreItemController {
		public GameObject mItemGrid;

		public GameObject mPreItem;


		public static DailyGBStoreItemController Create(GameObject preItem, GameObject parent, GiftStoreItemInfo info)
		{

			GameObject go = NGUITools.AddChild(parent, preItem);

			// The prefab must carry a DailyGBStoreItemController component; otherwise c is null
			// and Init throws.
			DailyGBStoreItemController c = go.GetComponent<DailyGBStoreItemController>();
			c.Init(info);
			go.SetActive(true);
			return c;
		}


		void Init(GiftStoreItemInfo info)
		{
			this.mStoreInfo = info;
			InitBase();

			this.mType = this.mStoreInfo.GetItemId();

			this.mTitleVipLabel.text = "VIP" + this.mStoreInfo.GetId() + "";
			buyBtnLabel.text = LanguageManager.GetInstance().GetText("box_award_get_btn_label");

			SetBuyFlag();
			gameObject.SetActive(true);


			// One item view is added under mItemGrid for each reward, and repositionNow then asks
			// the UIGrid to lay them out.
			for(int i=0;i<mStoreInfo.GetItems().Count;i++){
				GameObject go = KnapsackItemController.Create(mPreItem, mItemGrid, mStoreInfo.GetItems()[i], false, false);
			}
			mItemGrid.GetComponent<UIGrid>().repositionNow = true;
			UIEventListener.Get(buyBtn).onClick = OnClickStoreItem;
			EventNotificationCenter.GetInstance().AddListener("cost_info_event", RefreshCostInfo);
		}





		protected void OnClickStoreItem(GameObject go)
		{



			// The VIP shortfall is checked first, so a player below the required level gets the
			// VIP prompt and panel rather than the expired message.
			if (!IsEnoughVipLevel()) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("no_enough_vip_level"), true);
				OnToVipPanel();
				return;
			} else if (this.mStoreInfo.GetId() < StoreManager.GetInstance().VipDailyMinLevel) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("daily_over"), true);
				return;
			} else {
				SendRequest(go);
			}
		}

		protected override void SetBuyFlag()
		{
			bool boughtFlag = (mStoreInfo.GetIsBuy() == 1);
			if (boughtFlag)
			{
				buyedBtnLabel.text = LanguageManager.GetInstance().GetText("activityContentItemBtnDoneLabel");
				mBuyedBtnObj.SetActive(true);
				mBuyBtnObj.SetActive(false);
			}
			else
			{
				// Example with VipDailyMinLevel 3: id 5 with VIP 6 shows the buy button, id 7 with
				// VIP 6 shows the locked label, and id 2 with VIP 6 falls through to the expired
				// label.
				if (PlayerInfo.GetInstance().GetVipLevel() >= mStoreInfo.GetId() && mStoreInfo.GetId() >= StoreManager.GetInstance().VipDailyMinLevel)
				{
					mBuyedBtnObj.SetActive(false);
					mBuyBtnObj.SetActive(true);

				} else if (PlayerInfo.GetInstance().GetVipLevel() < mStoreInfo.GetId()) {
					this.buyedBtnLabel.text = LanguageManager.GetInstance().GetText("dailyTaskFoodUnLab");
					mBuyedBtnObj.SetActive(true);
					mBuyBtnObj.SetActive(false);
				} else{
					buyedBtnLabel.text = LanguageManager.GetInstance().GetText("daily_over");
					mBuyedBtnObj.SetActive(true);
					mBuyBtnObj.SetActive(false);
				}
			}
		}


		/**
         * 请求购买商品
         */
		protected override void SendBuyStoreItemRequest()
		{
			// Sends the store id as buyVipLevel, together with the current daily gift index from
			// StoreManager. Success goes to the override below and failure goes to the inherited
			// BuyStoreItemFail.
			SocketNetCommand com = new SocketNetCommand(21812, this.BuyStoreItemSucceed, this.BuyStoreItemFail);
			com.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
			com.AddField("buyVipLevel", this.mStoreInfo.GetId());
			com.AddField("index", StoreManager.GetInstance().GetCurDailyGiftStoreIndex());

			SocketManager.GetInstance().Send(com);
		}

		/**
         * 购买成功
         */
		protected override void BuyStoreItemSucceed(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			// The entry is marked bought both in the shared list and on its own info, so
			// SetBuyFlag switches straight to the done label.
			StoreManager.GetInstance().HasBuyDayGiftBagLevel.Add(mStoreInfo.GetId());
			mStoreInfo.SetIsBuy(1);
			SetBuyFlag();
			if (actBuySuccess != null)
			{
				actBuySuccess();
			}
		}




	}
}
