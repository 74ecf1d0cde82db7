/*
 * Runs the offers gift panel. On construction it finds its widgets, sets fixed texts and asks the
 * server for the current promotion. The reply is parsed into one PromotionInfo per item, a
 * countdown to the promotion's end time starts, and the store's goods are requested.
 * RequestGoodsSuccess matches those goods onto the real-money promotions. RefresshUI then builds
 * one selectable button per promotion and selects the first, and RefreshGiftContent fills the
 * reward grid and price labels for that selection. Buying uses either a diamond purchase request
 * or a platform-specific order flow, and both read the shared selection currentItem_. The panel
 * closes when the countdown reaches zero, when an order succeeds, or when "PayRefresh" is
 * broadcast.
 */
using System.Collections.Generic;
using UnityEngine;

using SystemDelegate;
using System;
using System.Text.RegularExpressions;

namespace Base
{
    public class OffersGiftPanelController
    {
        private const string GUI_PATH = "offsersGiftPanel";
        private const string CURRENCY_FORMATE = "{0} {1}";
        private const string SHIELD_TIME_FORMAT = "{0:D2}:{1:D2}:{2:D2}";
        private const string TIME_FORMATE = "{0}: {1}";

        string timeStr = string.Empty;
        /// <summary>
        /// titleStr is filled in RequestOver with the event name for the current language.
        /// </summary>
        string titleStr = string.Empty;

        //services
        UIComponent mRoot = null;

        UILabel giftContent;//标题 "超值fastgetpower礼包"
        UILabel limitBuyCount;//"10/50"
        UILabel lastValue;//"优惠"
        UILabel nowValue;//"现价"

        UILabel activityTimeTitle;//"活动结束倒计时:"

        UILabel activityTimeValue;//"2天3小时2分钟"
        UILabel buyBtnLable;//"现价10元"
        GameObject buyBtnObj;
        GameObject closeBtn;

        UIGrid giftItemGrid;
        UIGrid rewardItemGrid;

        GameObject lastCurrentSpr;
        GameObject nowCurrentSpr;

        GameObject giftPrefab;
        GameObject rewardPrefab;

        //唯一标识的item
        List<PromotionInfo> data_ = new List<PromotionInfo>();
        /// <summary>
        /// currentItem_ stays null until RefresshUI runs; the price display, the buy path and the
        /// order request all read it as the selected promotion.
        /// </summary>
        PromotionInfo currentItem_;
        //gameobject上绑定脚本的item
        List<OffersGiftItem> offersGiftItems = new List<OffersGiftItem>();

        /// <summary>
        /// time_ is the promotion end time from the server; TimeTick subtracts GameManager's
        /// current time from it, so both must use the same unit.
        /// </summary>
        long time_;
        Timer mTimer = null;

        protected const int DAY_TIME = 86400;

        public LSharpBehavior mBehavior;

        public OffersGiftPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            //common
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();

            //label
            giftContent = mBehavior.GetLabel("down_title_lab_0");
            limitBuyCount = mBehavior.GetLabel("buylimit_lab");
            lastValue = mBehavior.GetLabel("last_value_lab");
            nowValue = mBehavior.GetLabel("now_value_lab");
            activityTimeTitle = mBehavior.GetLabel("backtime_lab");
            activityTimeValue = mBehavior.GetLabel("backtime_value_lab");
            buyBtnLable = mBehavior.GetLabel("Buy_lab");
            //button
            buyBtnObj = mBehavior.GetCtrl("Buy_btn");
            //grid
            giftItemGrid = mBehavior.GetGrid("btnGrid");
            rewardItemGrid = mBehavior.GetGrid("downIconGrid");
            //prefab
            giftPrefab = mBehavior.GetCtrl("giftExam");
            rewardPrefab = mBehavior.GetCtrl("rewardItem");
            //close button
            closeBtn = mBehavior.GetCtrl("close_btn");

            lastCurrentSpr = mBehavior.GetCtrl("last_currency_type");
            nowCurrentSpr = mBehavior.GetCtrl("now_currency_type");

            // PayItem broadcasts "PayRefresh" after a payment choice, and this listener closes the
            // panel when that happens; OnClose and OnDestroy both unregister it.
            EventNotificationCenter.GetInstance().AddListener<GameObject>("PayRefresh", OnClose);
            
            // Init has to run after every widget above is fetched, because it writes their texts
            // and binds the button handlers.
            Init();
        }

        /// <summary>
        /// Instantiates the panel prefab from GUI_PATH and returns the controller attached to it;
        /// that controller's constructor then starts the whole request chain.
        /// </summary>
        public static OffersGiftPanelController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return BaseBehavior.GetControllerObj<OffersGiftPanelController>(go);
        }

        void Init()
        {
            giftContent.text = LanguageManager.GetInstance().GetText("summer_act_growbg_title");
            buyBtnLable.text = LanguageManager.GetInstance().GetText("vip_gift_btn_no_buy");//现购买
            activityTimeTitle.text = LanguageManager.GetInstance().GetText("activity_title_timer_des");
            UIEventListener.Get(buyBtnObj).onClick = OnBuyOffersGift;
            UIEventListener.Get(closeBtn).onClick = OnClose;
            // Starts the chain: gift info, then goods, then UI build.
            RequestGiftInfo();
        }

        void RequestGiftInfo()
        {
            // Sends a signed request, and the reply arrives in RequestOver.
            SocketNetCommand cmd = new SocketNetCommand((short)ProtocalDefine.PROTOCOL.GET_OFFERS_GIFT_INFO,
                RequestOver);
            cmd.UseSign();
            SocketManager.GetInstance().Send(cmd);
        }

        void RequestOver(JsonValue jsonData)
        {
            JsonValue promotionInfo = jsonData.Get("promotionInfo");
            time_ = promotionInfo.Get("endTime").GetLong();
            // The countdown starts before the items are parsed, so TimeTick can close the panel at
            // the end time even if the goods reply never comes.
            InitTimeTick();

            JsonValue eventName = promotionInfo.Get("eventName");
            if (eventName.GetLength() > 0)
            {
                for (int i = 0; i < eventName.GetLength(); i++)
                {
                    // Only the entry whose "lang" equals the current language is used; if several
                    // match, the last one wins.
                    if (eventName.Get(i).Get("lang").GetString() == LanguageManager.GetInstance().GetLanguage())
                    {
                        titleStr = eventName.Get(i).Get("value").GetString();
                    }
                }
            }
            JsonValue items = promotionInfo.Get("items");
            if (!items.IsNull() || items != null)
            {
                for (int i = 0; i < items.GetLength(); i++)
                {
                    var promotion = new PromotionInfo();
                    // Each item is parsed by PromotionInfo.Init, which keeps goods and original
                    // price empty until the goods reply fills them.
                    promotion.Init(items.Get(i));
                    data_.Add(promotion);
                }
            }
            // The goods are requested only after data_ is filled, because the success handler
            // iterates data_.
            RequestGoods();
        }

        void RequestGoods()
        {
            SocketNetCommand cmd = new SocketNetCommand((short)ProtocalDefine.PROTOCOL.REQUEST_Get_Goods, RequestGoodsSuccess);
            // The goods list comes from the slb host and port and is filtered by the platform's
            // store id.
            cmd.SetHost(PlatformMetaData.Instance.slbHost);
            cmd.SetPort(PlatformMetaData.Instance.slbPort);
            cmd.UseSign();
            cmd.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
            SocketManager.GetInstance().Send(cmd);
        }

        void RequestGoodsSuccess(JsonValue jsonData)
        {
            JsonValue goods = jsonData.Get("goods");
            for (int j = 0; j < data_.Count; j++)
            {
                // Diamond promotions (type 0) skip matching, since they are paid in game currency
                // and need no store good.
                if (data_[j].GetPromotionType() == 0) //全部都是钻石
                    continue;
                for (int i = 0; i < goods.GetLength(); i++)
                {
                    string iap_id = goods.Get(i).Get("iapId").GetString();
                    string storeiap = goods.Get(i).Get("localIap").GetString();
                    // A good whose iapId appears anywhere inside the promotion's costPrice string
                    // supplies the original price.
                    if (data_[j].GetCostPrice().Contains(iap_id))
                    {
                        data_[j].SetOriginalValue(goods.Get(i).Get("price").GetFloat());
                    }
                    // A good is attached only when its type equals the promotion's goodType and
                    // its localIap appears inside the promotion's iap string; a later matching
                    // good replaces an earlier one.
                    if (goods.Get(i).Get("type").GetInt() == data_[j].GetGoodType()&&
                        data_[j].GetPromotionIap().Contains(storeiap)) //人民币
                    {
                        GoodsInfo item = new GoodsInfo();
                        item.Init(goods.Get(i));
                        data_[j].SetGood(item);
                    }
                }
            }
            RefresshUI();
        }

        void RefresshUI()
        {
            offersGiftItems.Clear();
            foreach (var item in data_)
            {
                // With no selection yet, the first promotion becomes the default.
                if (currentItem_ == null)
                {
                    currentItem_ = item;
                }
                // Each button gets OnSelect as its callback, so tapping it selects the promotion
                // by iap and good type.
                OffersGiftItem ogi = OffersGiftItem.Create(giftPrefab, item, OnSelect);
                ogi.mBehavior.gameObject.SetActive(true);
                offersGiftItems.Add(ogi);
                NGUIUtility.SetParent(ogi.mBehavior.gameObject, giftItemGrid.gameObject);
            }
            giftItemGrid.Reposition();
            // An empty promotion list leaves no selection, so the reward area and price labels
            // keep their prefab content.
            if (currentItem_ == null)
                return;
            // The good type is passed as a string because OnSelect compares it with ToString() of
            // each item's type.
            OnSelect(currentItem_.GetPromotionIap(), currentItem_.GetGoodType().ToString());
        }

        void RefreshGiftContent()
        {
            // DestroyImmediate removes the children at once, so the recursive call sees a
            // childCount of 0 and builds the rewards. The return stops this outer call from
            // building them a second time.
            if (rewardItemGrid.transform.childCount != 0)
            {
                foreach (Transform child in rewardItemGrid.GetChildList())
                {
                    GameObject.DestroyImmediate(child.gameObject);
                }
                RefreshGiftContent();
                return;
            }
            // One reward icon is created per KnapsackItem of the selected promotion's RewardInfo,
            // with both flags passed as false.
            List<KnapsackItem> ll = currentItem_.GetReward().GetItems();
            foreach (var item in ll)
            {
                KnapsackItemController.Create(rewardPrefab, rewardItemGrid.gameObject,
                item, false, false);
            }
            rewardItemGrid.Reposition();

            // The limit label shows only for a positive limit; the format receives the bought
            // count first and then the limit.
            if (currentItem_.GetLimitCount() > 0)
            {
                limitBuyCount.gameObject.SetActive(true);
                limitBuyCount.text = string.Format(LanguageManager.GetInstance().
                    GetText("offers_gift_limit_buy_time"), currentItem_.GetBoughtCount(),
                    currentItem_.GetLimitCount());
            }
            else
            {
                limitBuyCount.gameObject.SetActive(false);
            }

            // The strike-through sprite over the old price is shown by default and hidden only
            // when no price can be shown.
            mBehavior.GetCtrl("cut_last_sprite").SetActive(true);
            if (currentItem_.GetPromotionType() == 0) //钻石
            {
                lastCurrentSpr.SetActive(true);//优惠
                nowCurrentSpr.SetActive(true);//现售
                decimal rate = System.Convert.ToDecimal(currentItem_.GetPromotionMoney());
                decimal cost = System.Convert.ToDecimal(currentItem_.GetCostMoney());

                // The discount shown is the promotion money as a percentage of the cost money,
                // rounded down to tens. For example, 75 and 100 give 75, which becomes 70.
                // costMoney must not be zero, or the decimal division throws.
                int value = (int)(rate * 100 / cost);
                value = (value / 10 * 10);

                lastValue.text = string.Format(LanguageManager.GetInstance().
                    GetText("offers_gift_last_value"), value.ToString());
                nowValue.text = string.Format(LanguageManager.GetInstance().
                    GetText("offers_gift_now_value"),
                    CurrencyUtility.GetCommaNum(currentItem_.GetPromotionMoney()));
            }
            else //人民币
            {
                lastCurrentSpr.SetActive(false);//优惠
                nowCurrentSpr.SetActive(false);//现售
                // A localized store price is preferred. If there is none, the attached good's
                // price is formatted by GetDefaultPrice. If neither exists, both labels are
                // blanked.
                var localPrice = GamePlatform.GetInstance().GetLocalizedPrice(currentItem_.GetPromotionIap());
                if (!string.IsNullOrEmpty(localPrice))
                {
                    // costPrice is parsed as an integer percentage rate for GetOriginPrice, so it
                    // must be numeric; int.Parse sits outside any try.
                    lastValue.text = string.Format(LanguageManager.GetInstance().GetText("offers_gift_last_value"), GetOriginPrice(localPrice, int.Parse(currentItem_.GetCostPrice())));
                    nowValue.text = string.Format(LanguageManager.GetInstance().GetText("offers_gift_now_value"), localPrice);
                }
                else if (currentItem_.GetGood() != null)
                {
                    lastValue.text = string.Format(LanguageManager.GetInstance().
                        GetText("offers_gift_last_value"), GamePlatform.GetInstance().
                        GetDefaultPrice(GetOriginPrice(currentItem_.GetGood().GetPrice().ToString()
                    , int.Parse(currentItem_.GetCostPrice())), null));
                    nowValue.text = string.Format(LanguageManager.GetInstance().
                        GetText("offers_gift_now_value"), GamePlatform.GetInstance().
                        GetDefaultPrice(currentItem_.GetGood().GetPrice().ToString(), null));
                }
                else
                {
                    mBehavior.GetCtrl("cut_last_sprite").SetActive(false);
                    lastValue.text = string.Empty;
                    nowValue.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Marks only the matching buttons as selected, and every match makes itself current and
        /// redraws the content. If nothing matches, all buttons are deselected and currentItem_
        /// keeps its old value.
        /// </summary>
        public void OnSelect(string iap, string goodType)
        {
            foreach (var item in offersGiftItems)
            {
                if (item.GetPromotionInfo().GetPromotionIap() == iap && item.GetPromotionInfo().GetGoodType().ToString() == goodType)
                {
                    item.SetSelected(true);
                    currentItem_ = item.GetPromotionInfo();
                    RefreshGiftContent();
                }
                else
                {
                    item.SetSelected(false);
                }
            }
        }

        public void OnBuyOffersGift(GameObject go)
        {
            // The purchase is blocked once a positive limit has been reached. For example, a limit
            // of 5 with 5 already bought shows the max-count tip.
            if (currentItem_.GetLimitCount() > 0 &&
                currentItem_.GetLimitCount() <= currentItem_.GetBoughtCount())
            {
                WeakTipController.Create(LanguageManager.GetInstance().
                    GetText("grapple_buy_count_max_tip"), true);
                return;
            }

            // Type 1 is the real-money path; any other type is treated as a diamond purchase.
            if (currentItem_.GetPromotionType() == 1) //人民币
            {
                if (currentItem_.GetGood() != null)
                {
                    // Indonesia and Thailand builds open a payment-choice panel with the good.
                    // BJHome opens an Ali or WX chooser that calls RequestOrderNumber back. Every
                    // other platform requests the order directly.
                    if (GamePlatform.GetInstance().IsIndonesia() || GamePlatform.GetInstance().IsBJThailand())
                    {
                        ChoosePayOffersGiftCtrl.Create(currentItem_.GetGood(), true);
                    }
                    else if (GamePlatform.GetInstance().IsBJHome())
                    {
                        AliOrWXPayCtrl.Create(RequestOrderNumber);
                    }
                    else
                    {
                        RequestOrderNumber();
                    }
                }
                else
                {
                    // A real-money promotion with no matched good cannot be ordered, so only a
                    // failure tip is shown.
                    WeakTipController.Create(LanguageManager.GetInstance()
                        .GetText("guild_tip_buy_fail"), true);
                }
            }
            else //钻石
            {
                // The diamond balance is checked against the promotion money before anything is
                // sent.
                if (KnapsackManager.GetInstance().GetDiamond() < currentItem_.GetPromotionMoney())
                {
                    WeakTipController.Create(LanguageManager.GetInstance().
                        GetText("knapsack_item_1002_not_enough_tip"), true);
                    return;
                }
                var net = new SocketNetCommand((short)ProtocalDefine.PROTOCOL.BUY_OFFERS_GIFT, BuyOver, BuyFail);
                // The server identifies the gift only by its goodType.
                net.AddField("goodType", currentItem_.GetGoodType());
                SocketManager.GetInstance().Send(net);
            }
        }

        void BuyOver(JsonValue jsonData)
        {
            // The reward is applied and the bought count is raised locally instead of being
            // re-read from the server. Only the limit label is refreshed, and only for limited
            // gifts.
            RewardInfo reward = new RewardInfo(jsonData);
            RewardManager.GetInstance().ProcessCurrency(reward, true, false);
            currentItem_.AddBoughtCount();
            if (currentItem_.GetLimitCount() > 0)
            {
                limitBuyCount.text = string.Format(LanguageManager.GetInstance().
                    GetText("offers_gift_limit_buy_time"), currentItem_.GetBoughtCount(),
                    currentItem_.GetLimitCount());
            }
        }

        void BuyFail(JsonValue jsonData)
        {

        }

        void RequestOrderNumber()
        {
            // This needs currentItem_ to have a good, which OnBuyOffersGift checks before any path
            // reaches here.
            SocketNetCommand cmd = new SocketNetCommand((short)ProtocalDefine.PROTOCOL.REQUEST_STORE_ORDER
                , RequestOrderNumberSuccess, RequestOrderNumberFail);
            cmd.SetHost(PlatformMetaData.Instance.slbHost);
            cmd.SetPort(PlatformMetaData.Instance.slbPort);
            cmd.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            cmd.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            cmd.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            cmd.AddField("goodId", currentItem_.GetGood().GetID());

            if (GamePlatform.GetInstance().IsUc())
            {
                cmd.AddField("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
            }
            if (GamePlatform.GetInstance().IsBJHome())
            {
                // payType 1 sends "vx" and 2 sends "ali"; any other value sends no storeId field
                // at all.
                if (SessionManager.GetInstance().payType == 1)
                {
                    cmd.AddField("storeId", "vx");
                }
                else if (SessionManager.GetInstance().payType == 2)
                {
                    cmd.AddField("storeId", "ali");
                }
            }
            else if (PlatformMetaData.Instance.IsMXWTencent)
            {
                cmd.AddField("storeId", "yingyongbao");
                cmd.AddField("type", SessionManager.GetInstance().type);
                cmd.AddField("openId", SessionManager.GetInstance().openId);
                cmd.AddField("openKey", SessionManager.GetInstance().openKey);
                cmd.AddField("txpf", SessionManager.GetInstance().pf);
                cmd.AddField("pfKey", SessionManager.GetInstance().pfkey);
                cmd.AddField("zoneId", SessionManager.GetInstance().GetCurrentServerId());
            }
            else
            {
                cmd.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
            }

            cmd.AddField("roleName", PlayerInfo.GetInstance().GetName());
            SocketManager.GetInstance().Send(cmd);
        }

        void RequestOrderNumberSuccess(JsonValue json)
        {
            // The order reply and the selected good go to GamePlatform.Pay, and the panel closes.
            GamePlatform.GetInstance().Pay(json, currentItem_.GetGood());
            mRoot.End();
        }

        void RequestOrderNumberFail(JsonValue json)
        {
            // Only status 10011 shows a tip; other failure codes are silent.
            int result = json.Get("sc").GetInt();
            if (result == 10011)
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().
                    GetText("account_can_not_pay"), true);
        }

        /// <summary>
        /// Rebuilds an original price from a localized discounted price string and a percentage
        /// rate, keeping the currency text. For example, "$4.99" with rate 50 gives the numeric
        /// part "4.99", then 4.99 * 100 / 50 = 9.98. Two decimals give "{0:N2}", which is formatted
        /// to "$9.98" using the current culture's separators.
        /// </summary>
        string GetOriginPrice(string promotionPrice, int promotionRate)
        {
            string str = promotionPrice;
            try
            {
                // The greedy pattern takes everything from the first digit to the last one. A
                // price with a single digit gives an empty group, parsing throws, and the input
                // comes back unchanged.
                string pattern = @"(\d.*\d)";
                var rr = new Regex(pattern);
                var matchVar = rr.Match(promotionPrice).Groups[1];
                string moneyVar = matchVar.ToString();
                pattern = @"([^\d\.]*)";
                rr = new Regex(pattern);
                string moneyStr = moneyVar;
                // Removes every character other than digits and dots, such as thousands
                // separators, before parsing.
                moneyStr = Regex.Replace(moneyStr, pattern, string.Empty);
                decimal moneyNum = System.Convert.ToDecimal(double.Parse(moneyStr));
                moneyNum = moneyNum * 100 / System.Convert.ToDecimal(promotionRate);
                // The digit count after the last dot sets the N precision. Without a dot, whole
                // numbers are shown.
                string[] ll = moneyStr.Split('.');
                string modifyStr = string.Empty;
                if (ll.Length > 1)
                {
                    char[] cl = ll[ll.Length - 1].ToCharArray();
                    // Only the numeric span inside the original string is replaced, so surrounding
                    // currency symbols and spaces survive formatting.
                    modifyStr = promotionPrice.Replace(moneyVar, "{0:N" + cl.Length + "}");
                }
                else
                {
                    modifyStr = promotionPrice.Replace(moneyVar, "{0:N0}");
                }
                str = string.Format(modifyStr, moneyNum);
            }
            catch (Exception)
            {
            }
            // Any exception inside the try leaves str as the untouched input.
            return str;
        }

        void InitTimeTick()
        {
            // The timer lives on the panel's own object, and each tick runs TimeTick.
            mTimer = Timer.Create(mBehavior.gameObject, TimeTick, 0f, 1f);
            mTimer.StartTimer();
        }

        void TimeTick(float time)
        {
            // The remaining time is clamped at 0, so an end time already passed shows zero and
            // closes immediately.
            long cha = time_ - GameManager.GetInstance().GetCurrentTime();
            if (cha < 0)
                cha = 0;
            activityTimeValue.text = Timer.GetFormatTime(cha, false);
            if (cha <= 0)
            {
                // The timer stops before the panel ends, so no further tick runs against the
                // closed panel.
                mTimer.StopTimer();
                mRoot.End();
            }
        }

        void OnClose(GameObject go)
        {
            // The listener is removed before End, so a later "PayRefresh" broadcast no longer
            // reaches this panel.
            EventNotificationCenter.GetInstance().RemoveListener<GameObject>("PayRefresh", OnClose);
            mRoot.End();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener<GameObject>("PayRefresh", OnClose);
        }
    }
}
