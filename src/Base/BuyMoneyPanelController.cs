/*
 * Drives a purchase dialog for one of three currencies. The constructor looks up the prefab's
 * labels, sprites and buttons and wires the clicks. RefreshDig fills them from a CoinPpInfo and
 * picks the title, icon, server command id and discounted cost for the chosen type. Confirm checks
 * the remaining purchases first, then the player's diamonds against costNum_, and only then sends
 * buyCommandId_. BuySuccess applies the reply, counts the purchase locally and reloads the next
 * cost from PlayerInfo. Cancel, the close background and both failed checks end the panel through
 * mRoot, while a successful purchase leaves it open.
 */
using UnityEngine;

namespace Base
{
    public class BuyMoneyPanelController  
    {
        public enum BuyType
        {
            buyPp = 1,
            buyCoin = 2,
            buyHSc = 3
        }
        public UILabel costLabel_;
        public UILabel getNumLabel_;
        public UILabel buyPanelTitle_;
        public UILabel remaintimceLabel;
        public UILabel remainLabel_;
        public BJLanguageTextPair buyMoneyCostConfirm_;
        public UISprite getIconSprite_;
        public GameObject disCountSite_;
        public GameObject discountValSite_;
        public GameObject confirBtn_;
        public GameObject cancleBtn_;
        public GameObject detailItem_;
        public GameObject coinSpriteObj_;
        public GameObject ppSpriteObj_;
        public GameObject yuanguSpriteObj_;
		/// <summary>
		/// Holds the type passed to RefreshDig. Every branch compares it with CurrencyType values,
		/// not with BuyType.
		/// </summary>
		protected int buyType_;
		/// <summary>
		/// Local counter seeded from buyInfo.RemainTimes and decremented after each successful
		/// purchase. Confirm refuses at zero or below.
		/// </summary>
		protected int remainTimes;
		protected  UIComponent mRoot;

        protected LSharpBehavior behavior_;
        /// <summary>
        /// Cost checked against diamonds on confirm. For coin and pp it holds whatever the discount
        /// factory returns, not the raw NextCostNum.
        /// </summary>
        protected int costNum_;
        protected int curBuyTimes_;

        protected string titleKey_;
        /// <summary>
        /// Command id sent on confirm, chosen per currency type in RefreshDig. It stays 0 until a
        /// matching type has been refreshed.
        /// </summary>
        protected short buyCommandId_;

        public const string DEFAULT_PREFAB_NAME = "BuyMoneyPanel";
		protected CoinPpInfo mCoinPpInfo;
        private Camera mCamera;
        private GameObject mCancleBg;
        private GameObject guideObj;

        public BuyMoneyPanelController(LSharpBehavior behavior)
        {
            behavior_ = behavior;
			mRoot = behavior_.gameObject.GetComponent< UIComponent > ();
            mCamera = UIManager.GetInstance().camera3D;
            costLabel_ = behavior_.GetLabel("buy_money_cost_label");
            getNumLabel_ = behavior_.GetLabel("buy_money_get_label");
            buyPanelTitle_ = behavior_.GetLabel("buy_money_title_label");
            remainLabel_ = behavior_.GetLabel("buy_money_today_remain_timce");
            remaintimceLabel = behavior.GetLabel("label");

            buyMoneyCostConfirm_ = behavior_.GetTextPair("buy_money_cost_confirm");
            getIconSprite_ = behavior_.GetSprite("buy_money_get_sprite");
            confirBtn_ = behavior_.GetCtrl("buy_money_comfirm_btn");
            cancleBtn_ = behavior_.GetCtrl("buy_money_cancle_btn");
            mCancleBg = behavior_.GetCtrl("close_bg");
            coinSpriteObj_ = behavior_.GetCtrl("coin_sprite");
            ppSpriteObj_ = behavior_.GetCtrl("pp_sprite");
            yuanguSpriteObj_ = behavior_.GetCtrl("yuangu_sprite");
            disCountSite_ = behavior_.GetCtrl("discount_site");
            discountValSite_ = behavior_.GetCtrl("discountVal_site");
            guideObj = behavior_.GetCtrl("guideObj");
            // Handlers are assigned with =, not added, so this class sets the only click handler
            // on each control.
            UIEventListener.Get(guideObj).onClick = OnGuide;
            UIEventListener.Get(confirBtn_).onClick = OnClickConfirm;
            UIEventListener.Get(cancleBtn_).onClick = OnClickCancle;
            UIEventListener.Get(mCancleBg).onClick = OnClickCancle;
            Debug.Log("buy money now it is from hero story id is " + HeroStoryManager.GetInstance().curChoseMenuId);
        }

		/// <summary>
		/// Instantiates the prefab, gets its controller and fills it at once, so callers receive a
		/// populated panel. getType must equal a handled CurrencyType value for a title and command
		/// id to be set.
		/// </summary>
		public static BuyMoneyPanelController Create(CoinPpInfo buyInfo, int getType)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(DEFAULT_PREFAB_NAME);
			BuyMoneyPanelController controller =  BaseBehavior.GetControllerObj<BuyMoneyPanelController>(go);
            controller.RefreshDig(buyInfo, getType);
            return controller;
        }

        public void OnGuide(GameObject go)
        {
            // GuideData is parsed with int.Parse, which throws on non-numeric text. 1001 refreshes
            // with the buy-coin info and 1004 with the buy-pp info; any other value leaves the
            // panel unchanged.
            int type = int.Parse(guideObj.GetComponent<UIButton>().GuideData);
            if (type == 1001)
            {
                CoinPpInfo tempInfo = PlayerInfo.GetInstance().GetBuyCoinInfo();
                RefreshDig(tempInfo,type);
            }
            else if (type == 1004)
            {
                CoinPpInfo tempInfo = PlayerInfo.GetInstance().GetBuyPpInfo();
                RefreshDig(tempInfo,type);
            }
        }

        /// <summary>
        /// Can be called again on the same panel; each call overwrites the counters, cost and
        /// labels from buyInfo.
        /// </summary>
        public void RefreshDig(CoinPpInfo buyInfo, int type)
        {
            mCoinPpInfo = buyInfo;
            buyType_ = type;
            buyMoneyCostConfirm_.Refresh();
            curBuyTimes_ = buyInfo.CurBuyTimes;
			remainTimes = buyInfo.RemainTimes;
			// Remaining over total, e.g. 3 left of 10 gives "3/10".
			string leftText = remainTimes + "/" + buyInfo.TotalTimes().ToString();
            remainLabel_.text  = LanguageManager.GetInstance().GetText( "trusteeship_remaintimcs");
            remaintimceLabel.text = leftText;

            costNum_ = buyInfo.NextCostNum;
            costLabel_.text = costNum_.ToString();

            getNumLabel_.text = buyInfo.NextBuyNum.ToString();

            // Fallback icon name that each matching branch overwrites. It only stays when type
            // matches none of the three branches, and then the title, sprite toggles and command
            // id also keep their earlier values.
            getIconSprite_.spriteName = type.ToString();

            if(buyType_ == (int)CurrencyType.CURRENCY_COIN)
            {
                getIconSprite_.spriteName = ((int)CurrencyType.CURRENCY_COIN).ToString();
                titleKey_ = LanguageManager.GetInstance().GetText("buy_money_coin_title_label");
                buyPanelTitle_.text = titleKey_;
                coinSpriteObj_.SetActive(true);
                ppSpriteObj_.SetActive(false);
                yuanguSpriteObj_.SetActive(false);
                buyCommandId_ = 21806;
                // Runs after costNum_ and costLabel_ are set above, because the discount call
                // reads both the raw cost and the label width.
                costNum_ = CreateDiscount((int)DisCountEventId.DISCOUNT_BUY_COIN);
            }

            else if(buyType_ == (int)CurrencyType.CURRENCY_PP)
            {
                getIconSprite_.spriteName = ((int)CurrencyType.CURRENCY_PP).ToString();
                titleKey_ = LanguageManager.GetInstance().GetText("buy_money_pp_title_label");
                buyPanelTitle_.text = titleKey_;
                coinSpriteObj_.SetActive(false);
                ppSpriteObj_.SetActive(true);
                yuanguSpriteObj_.SetActive(false);
                buyCommandId_ = 21804;
                costNum_ = CreateDiscount((int)DisCountEventId.DISCOUNT_BUY_PP);
            }

            else if (buyType_ == (int)CurrencyType.CURRENCY_YUAN_GU_SHI_JIAN)
            {
                getIconSprite_.spriteName = ((int)CurrencyType.CURRENCY_YUAN_GU_SHI_JIAN).ToString();
                titleKey_ = LanguageManager.GetInstance().GetText("buy_hsc_title_label");
                buyPanelTitle_.text = titleKey_;
                coinSpriteObj_.SetActive(false);
                ppSpriteObj_.SetActive(false);
                yuanguSpriteObj_.SetActive(true);
                // This type has no discount call, so costNum_ stays the raw NextCostNum.
                buyCommandId_ = 21808;
            }

        }

        private int CreateDiscount(int eventId)
        {
            DisCountActivityFactory.GetInstance().CreateCornerValMark(disCountSite_, eventId);
            // Passes the undiscounted costNum_ and the label width to the factory and returns its
            // result, which the caller stores back into costNum_.
            int dis_costNum = DisCountActivityFactory.GetInstance().CreateDiscountOnlyVal(discountValSite_, eventId, costLabel_.width, costNum_);
            return dis_costNum;
        }

        private void OnClickConfirm(GameObject go)
        {
            // Checked before the cost, so a player out of purchases sees the no-times tip even
            // when also short of diamonds. Both failure paths end the panel.
            if (remainTimes <= 0)
            {
                BuyMoneyNoTimesTipController.Create(curBuyTimes_.ToString(),titleKey_);
                mRoot.End();
                return;
            }

            if (costNum_ > KnapsackManager.GetInstance().GetDiamond())
            {
                OnToVipPanel();
                mRoot.End();
                return;
            }

            SocketNetCommand command = new SocketNetCommand(buyCommandId_, BuySuccess);
            SocketManager.GetInstance().Send(command);
        }

        private void BuySuccess(JsonValue jsonData)
        {
            RewardManager.GetInstance().ProcessCurrency(jsonData, false, false);
            // The remaining count moves locally by one per success, while the next cost is
            // reloaded from the reply below.
            remainTimes--;
            curBuyTimes_++;
            string leftText = remainTimes + "/" + mCoinPpInfo.TotalTimes().ToString();
            remainLabel_.text  = LanguageManager.GetInstance().GetText("trusteeship_remaintimcs");
            remaintimceLabel.text = leftText;
            if (buyType_ == (int)CurrencyType.CURRENCY_COIN)
            {
                string tempStr = LanguageManager.GetInstance().GetText("buy_coin_crit_label");
				string iconName = LanguageManager.GetInstance().GetText("knapsack_item_1001");               
                // The coin reply must carry coinCrit, used as the format argument, and coin, the
                // amount shown in the tip.
                string desText =  System.String.Format( tempStr, jsonData.Get("coinCrit").GetInt().ToString());
				WeakIconTipController.Create(1001, jsonData.Get("coin").GetInt(), desText, true);

                // Reinitialises the shared buy info in PlayerInfo from the reply, so the next cost
                // read here comes from the server's data.
                PlayerInfo.GetInstance().GetBuyCoinInfo().Init(jsonData.Get("buyCoinInfo"));
                costNum_ = PlayerInfo.GetInstance().GetBuyCoinInfo().NextCostNum;
                costLabel_.text = costNum_.ToString();
                costNum_ = DisCountActivityFactory.GetInstance().CreateDiscountOnlyVal(discountValSite_, (int)DisCountEventId.DISCOUNT_BUY_COIN, costLabel_.width, costNum_);
            }

            if (buyType_ == (int)CurrencyType.CURRENCY_PP)
            {
				BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("vip_buysuccess_tip"), true);
                PlayerInfo.GetInstance().GetBuyPpInfo().Init(jsonData.Get("buyPpInfo"));
                costNum_ = PlayerInfo.GetInstance().GetBuyPpInfo().NextCostNum;
                // Clears the previous discount children before the overlay is created again for
                // the new cost.
                BJUtility.PurgeChildren(discountValSite_);
                costLabel_.text = costNum_.ToString();
                costNum_ = DisCountActivityFactory.GetInstance().CreateDiscountOnlyVal(discountValSite_, (int)DisCountEventId.DISCOUNT_BUY_PP, costLabel_.width, costNum_);
            }

            if (buyType_ == (int)CurrencyType.CURRENCY_YUAN_GU_SHI_JIAN)
            {
                // Updated like the others but without a discount, so the label and costNum_ show
                // the raw next cost.
                PlayerInfo.GetInstance().GetBuyHscInfo().Init(jsonData.Get("buyHscInfo"));
                costNum_ = PlayerInfo.GetInstance().GetBuyHscInfo().NextCostNum;
                costLabel_.text = costNum_.ToString();
            }
        }

        private void OnClickCancle(GameObject go)
        {
		   // The same handler serves the cancel button and the close background; both end the
		   // panel through the UIComponent on the behaviour's object.
		   mRoot.End();
        }

        public void OnToVipPanel()
        {
            // Only instantiates the VipPanel prefab; the returned object is not configured here.
            var curPack = AssetBundleLoad.Instance.CreateGameObject("VipPanel");

        }
    }
}
