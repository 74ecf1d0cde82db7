/*
 * Shows a summer growth-pack activity panel. It requests the event data, stores the reply in
 * fields, and redraws the time range, the VIP-gated buy button, the per-target reward items and
 * the rules from that data. Create loads the prefab, attaches the controller and calls Init, which
 * stores the refresh callback and sends the first request. The panel stays hidden until a
 * successful reply arrives. Buying and claiming both send command 23013 and are told apart by the
 * isBuy field. Their replies update the local state and the reward items, and report to the caller
 * through mRefreshCallBack.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Base
{
    public class SummerGrowBagContentCtrl : OtherActContentBaseCtrl
    {
        /// <summary>
        /// Target index that becomes claimable right after a successful purchase; BuyCallBack marks
        /// it canReceive locally without waiting for new data.
        /// </summary>
        private const int DEFAULT_FIRST_DATY_INDEX = 1;
        private const string GUI_PATH = "SummerGrowBagContentObj";

        protected UILabel mTitleTimeDes;
        protected UILabel mTitleTimeLabel;

        protected UILabel mCenterTitle;
        protected UILabel mRuleTitle;
        protected UILabel mRuleLabel;

        private UILabel mVipDes;
        private UILabel mBuyBtnLabel;
        private UILabel mUnAbleBuyBtnLabel;
        private UILabel mCostValueLabel;
        private GameObject mBuyAbleBtn;
        private GameObject mBuyUnAbleBtn;
        private GameObject mBuyedBtn;
        private UIGrid mGird;
        private GameObject mRewardItemPre;

        /// <summary>
        /// The eventJo object of the last successful reply; the refresh methods read costMoney,
        /// beginTime and targets from it, so they must run only after HandlerData has set it.
        /// </summary>
        protected JsonValue mData;
        /// <summary>
        /// True once the reply carries a buyTime above zero, and also set locally after a
        /// successful purchase.
        /// </summary>
        private bool mIsBuy;
        private int mTargetVipLv;
        /// <summary>
        /// Number of entries in targets, used by both rule lines.
        /// </summary>
        private int mDays;
        private long mEndEventTime;

        private UIScrollView mScrollView;

        /// <summary>
        /// Reward item controllers keyed by targetIndex; null until the first RefreshRewardItems
        /// call, which builds it once and afterwards only updates states.
        /// </summary>
        private Dictionary<int, SummerGrowItemCtrl> mItemCtrlList;

        public SummerGrowBagContentCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = 4;

            // Hidden until HandlerData gets a successful reply, so the panel never shows before
            // its data is in.
            mBehavior.gameObject.SetActive(false);

            mTitleTimeDes = mBehavior.GetLabel("activityContentActTime");
            mTitleTimeLabel = mBehavior.GetLabel("activityContentActTimeLabel");

            mCenterTitle = mBehavior.GetLabel("activityContenCenterTitleLabel");
            mRuleTitle = mBehavior.GetLabel("activityContenBottomTitleLabel");
            mRuleLabel = mBehavior.GetLabel("activityContentRuleLabel");

            mVipDes = mBehavior.GetLabel("activityContentCanBuyLabel");
            mBuyBtnLabel = mBehavior.GetLabel("activityContentBuyBtnAbleLabel");
            mUnAbleBuyBtnLabel = mBehavior.GetLabel("activityContentBuyBtnUnableLabel");
            mCostValueLabel = mBehavior.GetLabel("activityContentCostValue");

            mBuyAbleBtn = mBehavior.GetCtrl("activityContentBuyBtnAble");
            mBuyUnAbleBtn = mBehavior.GetCtrl("activityContentBuyBtnUnable");
            mBuyedBtn = mBehavior.GetCtrl("activityContentBuyBtnBuyed");
            mRewardItemPre = mBehavior.GetCtrl("activityContentItem");
            // The template item is kept inactive; SummerGrowItemCtrl.Create clones it under the
            // grid.
            mRewardItemPre.SetActive(false);
            mGird = mBehavior.GetGrid("activityContentGrid");

            mCenterTitle.text = LanguageManager.GetInstance().GetText("summer_act_growbg_title");
            mRuleTitle.text = LanguageManager.GetInstance().GetText("summer_act_pay_return_rule_title");
            mBuyBtnLabel.text = LanguageManager.GetInstance().GetText("summer_act_growbg_buy_label");
            mUnAbleBuyBtnLabel.text = LanguageManager.GetInstance().GetText("summer_act_growbg_buy_label");
            mTitleTimeDes.text = LanguageManager.GetInstance().GetText("activityContentItemTimeDesLabel") + ":";
            mScrollView = mBehavior.GetCtrl("activityContentScrollview").GetComponent<UIScrollView>();

            // Only the enabled buy button gets a click handler; the unable and bought buttons do
            // nothing when clicked.
            UIEventListener.Get(mBuyAbleBtn).onClick = OnClickBuy;
        }

        public static SummerGrowBagContentCtrl Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            // Loads the prefab, parents an instance under parent and takes the controller attached
            // to it; Init only starts the request, so the returned controller is still hidden and
            // empty.
            GameObject go = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
            GameObject tmpGo = NGUITools.AddChild(parent, go);
            SummerGrowBagContentCtrl ctrl = BaseBehavior.GetControllerObj<SummerGrowBagContentCtrl>(tmpGo);
            ctrl.Init(cb);

            return ctrl;
        }

        private void Init(SystemDelegate.BoolIntDelegate cb)
        {
            mRefreshCallBack = cb;
            RequestEventData();
        }

        private void RequestEventData()
        {
            // The reply goes to HandlerData; holidayType and eventId select this activity.
            SocketNetCommand command = new SocketNetCommand(23012, HandlerData);
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            SocketManager.GetInstance().Send(command);
        }

        private void HandlerData(JsonValue json)
        {
            // A nonzero sc is ignored, leaving the previous data and visibility as they were.
            if (json.Get("sc").GetInt() == 0)
            {
                mData = json.Get("eventJo");               
                // A buyTime of 0 means not bought; any positive value means bought.
                mIsBuy = mData.Get("buyTime").GetLong() > 0 ? true : false;
                mTargetVipLv = mData.Get("vipLevel").GetInt();
                mDays = mData.Get("targets").GetLength();
                mEndEventTime = mData.Get("endEventTime").GetLong();

                Refresh();
                mBehavior.gameObject.SetActive(true);
            }
        }


        private void Refresh()
        {
            // RefreshEffectClip runs after the items are built, because it searches the scroll
            // view's children for WidgetRenderQueueModifier components.
            RefreshTitleUI();
            RefreshBuyInfoView();
            RefreshRewardItems();
            RefreshEffectClip();

            // Rule 1 gets the VIP level and the day count, rule 2 only the day count; e.g. level 3
            // with 7 targets fills {0} with 3 and {1} with 7 in the first text.
            string rule1 = "1、" + string.Format(LanguageManager.GetInstance().GetText("summer_act_growbg_rule1"), mTargetVipLv, mDays);
            string rule2 = "2、" + string.Format(LanguageManager.GetInstance().GetText("summer_act_growbg_rule2"), mDays);
            mRuleLabel.text = rule1 + "\n" + rule2;
        }

        private void RefreshBuyBtnState(bool isBuy)
        {
            // All three buttons are hidden first so that only one shows when the VIP level is met;
            // below the level only the unable button appears and mVipDes keeps its current
            // visibility.
            mBuyedBtn.SetActive(false);
            mBuyAbleBtn.SetActive(false);
            mBuyUnAbleBtn.SetActive(false);

            // 是否满足VIP限制
            if (VipManager.GetInstance().GetVipLevel() >= mTargetVipLv)
            {
                // 满足，是否购买
                mBuyedBtn.SetActive(isBuy);
                // Once bought, the VIP hint is hidden along with the buy button.
                mBuyAbleBtn.SetActive(!isBuy);
                mVipDes.gameObject.SetActive(!isBuy);
            }
            else
            {
                // 不满足
                mBuyUnAbleBtn.SetActive(true);
            }
        }

        private void RefreshTitleUI()
        {
            mTitleTimeLabel.text = GetTimeRangeStr();
        }

        protected void RefreshEffectClip()
        {
            // GetComponentsInChildren without includeInactive returns only components on active
            // objects, so effects hidden at this moment are not set up by this pass.
            WidgetRenderQueueModifier[] renderQueueModifier = mScrollView.GetComponentsInChildren<WidgetRenderQueueModifier>();
            for (int i = 0; i < renderQueueModifier.Length; i++)
            {
                // Adds PanelClipForCustom only where it is missing, so repeated refreshes reuse
                // the existing component.
                PanelClipForCustom tmpPanelClip = BJUtility.AddComponentIfNull<PanelClipForCustom>(renderQueueModifier[i].gameObject);
                ResetShaderImpl(renderQueueModifier[i].gameObject);
                // Clipping follows the scroll view's own panel, with fixed offsets set below.
                tmpPanelClip.clipPanel = mScrollView.panel;

                tmpPanelClip.xoffsetCustom = 0.007f;
                tmpPanelClip.yoffsetCustom = -0.02f;
            }
        }

        protected void ResetShaderImpl(GameObject go)
        {
            // Every renderer under go, nested ones included, gets the shader of each of its
            // materials replaced.
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(); 

            foreach (Renderer render in renderers)
            {
                foreach (Material material in render.materials)
                {
                    // Reading render.materials yields this renderer's own material instances in
                    // Unity, so other objects sharing the material keep their shader.
                    material.shader = Shader.Find("Galrotra/Particles/Additive Clip 1");
                }
            }
        }

        private void RefreshRewardItems()
        {
            JsonValue targetLsts = mData.Get("targets");
            // On the first call the grid is cleared and one item is built per target; a repeated
            // targetIndex would make Add throw.
            if (mItemCtrlList == null)
            {
                BJUtility.PurgeChildren(mGird.gameObject);
                mItemCtrlList = new Dictionary<int, SummerGrowItemCtrl>();
                for (int i = 0; i < targetLsts.GetLength(); i++)
                {
                    SummerGrowItemCtrl tmpCtrl = SummerGrowItemCtrl.Create(mRewardItemPre, mGird.gameObject, targetLsts.Get(i), OnReciveReward);
                    mItemCtrlList.Add(targetLsts.Get(i).Get("targetIndex").GetInt(), tmpCtrl);
                }
            }
            else
            {
                // Later calls only pass the new receiveState to existing items; targets whose
                // index has no item are skipped, and no items are added or removed.
                for (int i = 0; i < targetLsts.GetLength(); i++)
                {
                    int tmpId = targetLsts.Get(i).Get("targetIndex").GetInt();
                    if (mItemCtrlList.ContainsKey(tmpId))
                    {
                        mItemCtrlList[tmpId].Refresh((ActRecStateType)targetLsts.Get(i).Get("receiveState").GetInt());
                    }
                }
            }
        }

        private void RefreshBuyInfoView()
        {
            mVipDes.text = string.Format(LanguageManager.GetInstance().GetText("summer_act_growbg_buy_des"), mTargetVipLv);
            // costMoney is shown as a plain integer string.
            mCostValueLabel.text = mData.Get("costMoney").GetInt() + string.Empty;
            RefreshBuyBtnState(mIsBuy);
        }

        private string GetTimeRangeStr()
        {
            // Chinese text joins the two times with 至 and other languages with a hyphen; the start
            // is read from beginTime as an int and the end from mEndEventTime.
            if (LanguageManager.GetInstance().IsChinese())
            {
                return GetTimeStr(mData.Get("beginTime").GetInt(), CHINESE_TIME_FORMAT) + "至" + GetTimeStr(mEndEventTime, CHINESE_TIME_FORMAT);
            }
            else
            {
                return GetTimeStr(mData.Get("beginTime").GetInt(), OTHER_TIME_FORMAT) + "-" + GetTimeStr(mEndEventTime, OTHER_TIME_FORMAT);
            }
        }

        private void OnClickBuy(GameObject go)
        {
            // A bought pack can't be bought again, so the click does nothing.
            if (mIsBuy)
            {
                return;
            }

            // After endEventTime, a tip is shown and no request is sent.
            if (GameManager.GetInstance().GetCurrentTime() > mEndEventTime)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("grow_bg_has_end"));
                return;
            }

            SocketNetCommand command = new SocketNetCommand(23013, BuyCallBack);
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            // isBuy 1 marks this 23013 request as a purchase; OnReciveReward sends 0 together with
            // a targetIndex.
            command.AddField("isBuy", 1);
            command.SetBlockType(BlockType.no_mask);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Target index of the latest claim request, kept because ReceiveRewardCallBack receives
        /// only the reply JSON.
        /// </summary>
        private int mCatchReceivedId;
        private void OnReciveReward(int id)
        {
            // Stored before sending, so the reply handler can mark the right item as received.
            mCatchReceivedId = id;
            SocketNetCommand command = new SocketNetCommand(23013, ReceiveRewardCallBack);
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            command.AddField("isBuy", 0);
            command.AddField("targetIndex", id);
            command.SetBlockType(BlockType.no_mask);
            SocketManager.GetInstance().Send(command);

        }

        private void BuyCallBack(JsonValue json)
        {
            if (json.Get("sc").GetInt() == 0)
            {
                if (mRefreshCallBack != null)
                {
                    mRefreshCallBack(true, apn);
                }
                ActivityDataManager.instance.RefreshSingleEventNotif((int)mOActType, apn);
                WeakTipController.Create(LanguageManager.GetInstance().GetText("grow_bg_buy_success"));
                // Fresh data comes back later through HandlerData; until then, the lines below
                // update the panel locally.
                RequestEventData();
                mIsBuy = true;
                RefreshEffectClip();
                RefreshBuyBtnState(mIsBuy);
                // If no item has index 1, nothing changes here.
                if (mItemCtrlList.ContainsKey(DEFAULT_FIRST_DATY_INDEX))
                {
                    mItemCtrlList[DEFAULT_FIRST_DATY_INDEX].Refresh(ActRecStateType.canReceive);
                }
            }
        }

        private void ReceiveRewardCallBack(JsonValue json)
        {
            if (json.Get("sc").GetInt() == 0)
            {
                // The whole reply is handed to RewardManager to apply the granted currency.
                RewardManager.GetInstance().ProcessCurrency(json);
                if (mItemCtrlList.ContainsKey(mCatchReceivedId))
                {
                    mItemCtrlList[mCatchReceivedId].Refresh(ActRecStateType.cantReceive_received);
                }

                // Reports true if any item is still claimable, e.g. after claiming day 2 while day
                // 3 is canReceive; otherwise it reports false.
                foreach (KeyValuePair<int, SummerGrowItemCtrl> item in mItemCtrlList)
                {
                    if (item.Value.GetReceiveState() == ActRecStateType.canReceive)
                    {
                        mRefreshCallBack(true, apn);
                        return;
                    }
                }

                mRefreshCallBack(false, apn);
            }
        }

        public void OnDestroy()
        {
        }

        public void Close()
        {
            // The object is deactivated before Destroy so it vanishes at once, since Unity
            // destroys objects only at the end of the frame.
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
