/*
 * Shows a summer souls-box activity panel. It requests the event data, turns the reply's target
 * types into reward icons, and shows the cost, a VIP-gated buy button and the time range. The
 * first target is shown alone under the target object, and every later target goes into the grid.
 * Before command 23013 is sent, buying is checked locally against the VIP limit and the owned
 * count of item 1002. A successful reply only applies currency changes through RewardManager and
 * leaves the panel as it is.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Base
{
    public class SummerSoulsBoxContentCtrl : OtherActContentBaseCtrl
    {
        private const int DEFAULT_FIRST_DATY_INDEX = 1;
        private const string GUI_PATH = "SummerSoulsBoxContentObj";

        protected UILabel mTitleTimeDes;
        protected UILabel mTitleTimeLabel;

        protected BJLanguageTextPair mSoulsBoxTitle;
        protected BJLanguageTextPair mBuyDes;
        /// <summary>
        /// Read from vipLevel; players below it see the unable button and get a tip when they click
        /// buy.
        /// </summary>
        protected int mVIPLimit;

        protected UILabel mCenterTitle;
        private int mTarget1;
        private int mCostNum;
        private List<KnapsackItem> mItemDatas;
        private UILabel mBuyBtnLabel;
        private UILabel mUnAbleBuyBtnLabel;
        private UILabel mCostValueLabel;
        private GameObject mBuyAbleBtn;
        private GameObject mBuyUnAbleBtn;
        private UIGrid mGrid;
        private GameObject mRewardItemPre;

        protected JsonValue mData;
        /// <summary>
        /// Decided once in HandlerData from the player's VIP level and not recomputed while the
        /// panel is open.
        /// </summary>
        private bool mIsCanBuy;
        private GameObject mTargetItemObj;
        public SystemDelegate.GoDelegate CloseActDel;
        private JsonValue   mShopGoodData;
        private JsonValue mTargetsType;

        public SummerSoulsBoxContentCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = 6;

            // Hidden until Refresh runs, which happens only after a successful reply.
            mBehavior.gameObject.SetActive(false);

            mSoulsBoxTitle = mBehavior.GetTextPair("souls_box_title");
            mBuyDes = mBehavior.GetTextPair("souls_box_buy_des");

            mTitleTimeDes = mBehavior.GetLabel("activityContentActTime");
            mTitleTimeLabel = mBehavior.GetLabel("activityContentActTimeLabel");

            mTargetItemObj = mBehavior.GetCtrl("target");
            
            mCenterTitle = mBehavior.GetLabel("activityContenCenterTitleLabel");


            mBuyBtnLabel = mBehavior.GetLabel("activityContentBuyBtnAbleLabel");
            mUnAbleBuyBtnLabel = mBehavior.GetLabel("activityContentBuyBtnUnableLabel");
            mCostValueLabel = mBehavior.GetLabel("activityContentCostValue");

            mBuyAbleBtn = mBehavior.GetCtrl("activityContentBuyBtnAble");
            mBuyUnAbleBtn = mBehavior.GetCtrl("activityContentBuyBtnUnable");
            mRewardItemPre = mBehavior.GetCtrl("activityContentItem");
            // The template is kept inactive; KnapsackItemController.Create clones it for every
            // icon.
            mRewardItemPre.SetActive(false);
            mGrid = mBehavior.GetGrid("activityContentGrid");

            mCenterTitle.text = LanguageManager.GetInstance().GetText("summer_act_growbg_title");
            mBuyBtnLabel.text = LanguageManager.GetInstance().GetText("summer_act_growbg_buy_label");
            mUnAbleBuyBtnLabel.text = LanguageManager.GetInstance().GetText("summer_act_growbg_buy_label");
            mTitleTimeDes.text = LanguageManager.GetInstance().GetText("activityContentItemTimeDesLabel") + ":";
           
            UIEventListener.Get(mBuyAbleBtn).onClick = OnClickBuy;
        }

        public static SummerSoulsBoxContentCtrl Create(GameObject parent)
        {
            GameObject go = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
            GameObject tmpGo = NGUITools.AddChild(parent, go);
            SummerSoulsBoxContentCtrl ctrl = BaseBehavior.GetControllerObj<SummerSoulsBoxContentCtrl>(tmpGo);
            ctrl.Init();

            return ctrl;
        }

        private void Init()
        {
            RequestEventData();
        }
        private void RequestEventData()
        {
            // The reply goes to HandlerData; gpId, holidayType and eventId are sent along.
            SocketNetCommand command = new SocketNetCommand(23012, HandlerData);
            command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            SocketManager.GetInstance().Send(command);

        }

        private void HandlerData(JsonValue json)
        {
            // These holders are created even when sc is nonzero, but only used on success.
            JsonValue reward1 = new JsonValue();
            JsonValue reward2 = new JsonValue();
            JsonValue targets1 = JsonValue.Array();
            JsonValue targets2 = JsonValue.Array();

            if (json.Get("sc").GetInt() == 0)
            {
                mData = json.Get("eventJo");
                mVIPLimit = mData.Get("vipLevel").GetInt();
                mShopGoodData = mData.Get("shopGoodJo");
                mCostNum = mData.Get("perCostMoney").GetInt();
                mTargetsType = mData.Get("targets");
               
                // Entry 0 goes to targets1 and every later entry to targets2; each becomes a type
                // with num 0.
                for (int i = 0; i < mTargetsType.GetLength(); i++)
                {
                    if(i == 0)
                    {
                        JsonValue target = new JsonValue();
                        mTarget1 = mTargetsType.Get(i).Get("type").GetInt();

                        // Types 7001 to 7999 are remapped to 70000 plus the last three digits,
                        // e.g. 7042 gives 70000 + 42 = 70042; other types pass through unchanged.
                        if(mTarget1 >= 7001 && mTarget1 <= 7999)
                        {
                            mTarget1 = 70000 + mTarget1 % 1000;
                        }

                        target.Add("type", mTarget1);
                        target.Add("num", 0);
                        targets1.Add(target);
                    }
                    else
                    {
                        int mTarget2 = mTargetsType.Get(i).Get("type").GetInt();

                        if (mTarget2 >= 7001 && mTarget2 <= 7999)
                        {
                            mTarget2 = 70000 + mTarget2 % 1000;
                        }

                        JsonValue target = new JsonValue();
                        target.Add("type", mTarget2);
                        target.Add("num", 0);
                        targets2.Add(target);
                    }
                }

                // Compares PlayerInfo's VIP level with vipLevel; e.g. level 5 against a limit of 5
                // can buy.
                mIsCanBuy = PlayerInfo.GetInstance().GetVipLevel() >= mVIPLimit? true:false;
               
                // Each list is wrapped under rewardInfo before RefreshRewards turns it into items.
                reward1.Add("rewardInfo", targets1);
                reward2.Add("rewardInfo", targets2);
                // Refresh makes the panel visible before the icons are created.
                Refresh();
                RefreshRewards(reward1, reward2);
            }
        }

        protected void RefreshRewards(JsonValue reward1, JsonValue reward2)
        {
            // Only item [0] of the first list is shown, placed under mTargetItemObj; with an empty
            // targets array that list is empty and indexing [0] throws.
            GameObject tmpObj1 = KnapsackItemController.Create(mRewardItemPre, mTargetItemObj, new RewardInfo(reward1).GetItems()[0], false, false);
            KnapsackIconView tmpIconView1 = tmpObj1.GetComponentInChildren<KnapsackIconView>();
            // Calls CreateEidolonEffect by name on the icon view with true.
            tmpIconView1.CallMethod("CreateEidolonEffect", true);
            // The single target icon is reset to unit scale after creation.
            tmpObj1.transform.localScale = Vector3.one;

            mItemDatas = new RewardInfo(reward2).GetItems();
            for (int i = 0; i < mItemDatas.Count; i++)
            {
                GameObject tmpObj = KnapsackItemController.Create(mRewardItemPre, mGrid.gameObject, mItemDatas[i], false, false);
                KnapsackIconView tmpIconView = tmpObj.GetComponentInChildren<KnapsackIconView>();
              
                tmpIconView.CallMethod("CreateEidolonEffect", true);
            }
            // The grid lays out the new children on its next update.
            mGrid.repositionNow = true;
        }

        protected void RefreshStar(KnapsackItem item, GameObject itemObj)
        {
        }

        private void Refresh()
        {
            mSoulsBoxTitle.Refresh();
            // The buy description is filled with the VIP limit as text.
            mBuyDes.Refresh(mVIPLimit.ToString());
            RefreshTitleUI();
            RefreshBuyInfoView();
            mBehavior.gameObject.SetActive(true);
        }

        private void RefreshBuyBtnState(bool isCanBuy)
        {

            // Exactly one of the two buttons is active.
            mBuyAbleBtn.SetActive(isCanBuy);
            mBuyUnAbleBtn.SetActive(!isCanBuy);
        }

        private void RefreshTitleUI()
        {
            mTitleTimeLabel.text = GetTimeRangeStr();
        }


        private void RequestBuySoulsBox()
        {
            SocketNetCommand command = new SocketNetCommand(23013, BuySoulsBoxSuccess);
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            SocketManager.GetInstance().Send(command);
        }
        /// <summary>
        /// On success only the currency is applied; the button and the cost stay as they are.
        /// </summary>
        private void BuySoulsBoxSuccess(JsonValue tmpJsonValue)
        {
            if (tmpJsonValue.Get("sc").GetInt() == 0)
            {
                RewardManager.GetInstance().ProcessCurrency(tmpJsonValue);
            }
          
        }

        private void RefreshBuyInfoView()
        {
 
            // Shows perCostMoney, the cost of one purchase.
            mCostValueLabel.text = mCostNum.ToString();
            
            RefreshBuyBtnState(mIsCanBuy);
        }

        private string GetTimeRangeStr()
        {
            if (LanguageManager.GetInstance().IsChinese())
            {
                // Both ends are read as ints from beginTime and endTime; Chinese text joins them
                // with 至 and other languages with a hyphen.
                return GetTimeStr(mData.Get("beginTime").GetInt(), CHINESE_TIME_FORMAT) + "至" + GetTimeStr(mData.Get("endTime").GetInt(), CHINESE_TIME_FORMAT);
            }
            else
            {
                return GetTimeStr(mData.Get("beginTime").GetInt(), OTHER_TIME_FORMAT) + "-" + GetTimeStr(mData.Get("endTime").GetInt(), OTHER_TIME_FORMAT);
            }
        }

        private void OnClickBuy(GameObject go)
        {
            // Blocked by VIP: the tip is formatted with the limit, e.g. {0} becomes 5.
            if (!mIsCanBuy)
            {
                string tmpStr = LanguageManager.GetInstance().GetText("souls_box_un_buy_tip");
                tmpStr = string.Format(tmpStr, mVIPLimit);
                WeakTipController.Create(tmpStr);
                return;
            }
            // Compares the owned count of item 1002 with the cost of one purchase; e.g. 80 owned
            // against a cost of 100 shows the not-enough tip and sends nothing.
            KnapsackItem item = KnapsackManager.GetInstance().GetPack().GetItem(1002);
            int itemNum = item.GetNum();
            if (itemNum < mCostNum)
            {
                WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(item.GetItemType(), true));
                return;
            }

            RequestBuySoulsBox();
        }

        public void OnDestroy()
        {
        }

        public void Close()
        {
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                // The object is deactivated before Destroy so it vanishes at once instead of at
                // the end of the frame.
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
