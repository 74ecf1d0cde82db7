/*
 * Shows the couple ring's level, its stat bonuses, what the next level needs and the player's stat
 * points, with buttons to level up, reset points and view all stats. Create opens it only when
 * MarriageManager reports a marriage. The constructor finds every widget, fills the fixed labels,
 * wires the buttons and sends request 28116. Ring data is drawn only after that reply stores the
 * couple intimacy and calls Init, which runs RefreshLeft and then RefreshRight. Level-up (28113)
 * and point reset (28115) check config, intimacy and item counts locally before sending, and their
 * success handlers update MarriageManager state and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

namespace Base
{
    public class MarriageRingPanelCtr
    {
        public const string PATH = "MarriageRingPanel";
        /// <summary>
        /// Stat rows keyed by the battle map's keys. They are created on the first RefreshLeft and
        /// re-initialised by key afterwards, so later maps must use the same keys.
        /// </summary>
        private Dictionary<string, ShowPropItemNext> mRingPropItems = new Dictionary<string, ShowPropItemNext>();

        private UILabel mTitle;

        private UILabel mRingNameLab;
        private UILabel mRingLevelLab;
        private UILabel mRingNowLevel;

        private UILabel mRingNextLevel;
        private UILabel mLeveUpNeed;
        private UILabel mLeveUpNeedIntimacy;
        private UILabel mNowIntimacy;
        private UILabel mLevelUpBtnLabel;
        private UILabel mRingLevelUpDes;

        private UILabel mRightTitle;
        private UILabel mRemainPointLab;
        private UILabel mRemainPointValueLab;
        private UILabel mCostItemNumLab;
        private UILabel mResetBtnLab;
        private UILabel mTotalBtnLab;

        private GameObject mLeveUpBtn;
        private GameObject mResetBtn;
        private GameObject mTotalBtn;
        private GameObject mCloseBtn;
        private GameObject mRingLevelSprite;

        private GameObject mPropItem;
        private GameObject mCostItem;
        private GameObject mPointItem;

        private UIGrid mPointGrid;
        private UIGrid mPropGrid;
        private UISprite mRingIcon;
        /// <summary>
        /// Point rows keyed by the point ids from GetAllPointsLevel, created once in RefreshRight
        /// and refreshed in place after that.
        /// </summary>
        private Dictionary<int, RingPointItemCtr> mRingPointItems = new Dictionary<int, RingPointItemCtr>();

        private ShowPropCtr mNowPropCtr;
        private GameObject mNowPropPanObj;

        private KnapsackIconView mCostIconView;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;

        /// <summary>
        /// Couple intimacy from the 28116 reply. It stays 0 until that reply arrives, is shown in
        /// RefreshLeft and is compared with the next level's intimacyExp_ in OnLevelUp.
        /// </summary>
        private int mNowIntimacyValue = 0;

        /// <summary>
        /// Order matters: all widgets are fetched before RefreshLab and AddListener use them, and
        /// RequestIntimacy comes last so its reply finds every field set.
        /// </summary>
        public MarriageRingPanelCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            //Left
            mTitle = mBehavior.GetLabel("TitleLab");

            //右边
            mRingNameLab = mBehavior.GetLabel("RingNameLab");
            mRingLevelLab = mBehavior.GetLabel("RingLevelLab");
            mRingNowLevel = mBehavior.GetLabel("RingNowLevel");
            mRingNextLevel = mBehavior.GetLabel("RingNextLevel");
            mLeveUpNeed = mBehavior.GetLabel("LeveUpNeed");
            mLeveUpNeedIntimacy = mBehavior.GetLabel("LeveUpNeedIntimacy");
            mNowIntimacy = mBehavior.GetLabel("NowIntimacy");
            mLevelUpBtnLabel = mBehavior.GetLabel("LevelUpBtnLabel");
            mRingLevelUpDes = mBehavior.GetLabel("RingLevelUpDes");

            mRightTitle = mBehavior.GetLabel("RightTitle");
            mRemainPointLab = mBehavior.GetLabel("RemainPointLab");
            mRemainPointValueLab = mBehavior.GetLabel("RemainPointValueLab");
            mCostItemNumLab = mBehavior.GetLabel("knapsack_item_num_lab");

            mResetBtnLab = mBehavior.GetLabel("ResetBtnLab");
            mTotalBtnLab = mBehavior.GetLabel("TotalBtnLab");

            //按钮
            mTotalBtn = mBehavior.GetCtrl("TotalBtn");
            mLeveUpBtn = mBehavior.GetCtrl("LeveUpBtn");
            mResetBtn = mBehavior.GetCtrl("ResetBtn");
            mCloseBtn = mBehavior.GetCtrl("CloseBtn");

            //TemplateItem
            mPropItem = mBehavior.GetCtrl("PropItem");
            mCostItem = mBehavior.GetCtrl("Cost_Info_Item");
            mPointItem = mBehavior.GetCtrl("RingPointItem");

            //grid
            mPointGrid = mBehavior.GetGrid("RingPointItemGrid");
            mPropGrid = mBehavior.GetGrid("PropGrid");
            mRingIcon = mBehavior.GetSprite("RingIcon");
            mRingLevelSprite = mBehavior.GetCtrl("RingLevelSprite");

            //NowProp
            mNowPropPanObj = mBehavior.GetCtrl("NowPropObj");

            //CostItemIcon
            mCostIconView = mCostItem.GetComponent<KnapsackIconView>();

            RefreshLab();
            AddListener();
            RequestIntimacy();
        }

        /// <summary>
        /// Returns null and shows a tip when the player is not married, so callers must check the
        /// result. Otherwise it instantiates the prefab and returns the controller bound to it.
        /// </summary>
        public static MarriageRingPanelCtr Create()
        {
            if (!MarriageManager.GetInstance().isMarried)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("no_marriaged_tip"), true);
                return null;
            }
            var go = AssetBundleLoad.Instance.CreateGameObject(PATH);
            return go.GetControllerObj<MarriageRingPanelCtr>();
        }

        public GameObject gameObject
        {
            get
            {
                return mBehavior.gameObject;
            }
        }

        //刷新文本
        private void RefreshLab()
        {
            mTitle.text = LanguageManager.GetInstance().GetText("MarriageRingPanelTitle");
            mRingLevelLab.text = LanguageManager.GetInstance().GetText("MarriageRingLevel");
            mLeveUpNeed.text = LanguageManager.GetInstance().GetText("MarriageRingLeveUpNeed");
            mLevelUpBtnLabel.text = LanguageManager.GetInstance().GetText("MarriageRingLevelUpBtnLabel");
            mRightTitle.text = LanguageManager.GetInstance().GetText("MarriageRingRightTitle");
            mRemainPointLab.text = LanguageManager.GetInstance().GetText("MarriageRingRemainPointLab");
            mResetBtnLab.text = LanguageManager.GetInstance().GetText("MarriageResetBtnLab");
            mTotalBtnLab.text = LanguageManager.GetInstance().GetText("TotalPropBtnLab");
        }

        #region Listener
        private void AddListener()
        {
            UIEventListener.Get(mLeveUpBtn).onClick = OnLevelUp;
            UIEventListener.Get(mCloseBtn).onClick = OnClose;
            UIEventListener.Get(mResetBtn).onClick = OnResetPoint;
            UIEventListener.Get(mTotalBtn).onClick = OnTotal;
        }
        private void OnTotal(GameObject go)
        {
            ShowItemPropDetail();
        }
        #endregion

        //请求--------------------------------------------------------
        private void RequestIntimacy()
        {
            var command = new SocketNetCommand(28116, OnSuccess, OnFail);
            SocketManager.GetInstance().Send(command);
        }
        /// <summary>
        /// Only server code 9604 is handled. It clears isMarried, so a later Create refuses to
        /// open, and it ends the panel. Any other code leaves the panel open with only the fixed
        /// labels filled.
        /// </summary>
        private void OnFail(JsonValue json)
        {
            int sc = json.Get("sc").GetInt();
            switch (sc)
            {
                case 9604:
                    MarriageManager.GetInstance().isMarried = false;
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("NotHasCouple"), true);
                    mRoot.End();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Stores the intimacy before Init so that RefreshLeft shows the value it received.
        /// </summary>
        private void OnSuccess(JsonValue json)
        {
            mNowIntimacyValue = json.Get("coupleIntimacy").GetInt();
            Init();
        }

        private void Init()
        {
            RefreshLeft();
            RefreshRight();
        }
        //refresh Left------------
        private void RefreshLeft()
        {
            // The config for the current level must exist. Only the next level's config may be
            // missing, and that marks the maximum level.
            int nowLevel = MarriageManager.GetInstance().mRingLevel;
            // The cost slot always shows item 3104, and clicking it opens the panel for obtaining
            // that same item.
            mCostIconView.Refresh(3104, false);
            UIEventListener.Get(mCostIconView.gameObject).onClick = (go) =>
            {
                GetPathPanelController.Create(3104);
            };

            MarriageRingLevelConfig nowRingData = MarriageManager.GetInstance().GetRingLevelConfig(nowLevel);
            mRingIcon.spriteName = "ring" + nowRingData.iconId_;
            mRingNameLab.text = LanguageManager.GetInstance().GetText(nowRingData.nameKey_);
            MarriageRingLevelConfig nextRingData = MarriageManager.GetInstance().GetRingLevelConfig(nowLevel + 1);
            mRingNowLevel.text = nowLevel.ToString();
            if (nextRingData != null)
            {
                // Shows owned and needed counts from the first cost entry. For example, 5 owned
                // and an offset of 10 gives "5/10".
                mCostItemNumLab.text = KnapsackManager.GetInstance().GetItemNum(3104) + "/" + nextRingData.costItems[0].GetOffset();
            }
            else
            {
                mCostItemNumLab.text = "-/-";
            }

            mRingNextLevel.text = LanguageManager.GetInstance().GetText("MarriageRingNextLevel");
            // A missing next-level config means max level, which hides the next-level label and
            // sprite.
            bool isMax = nextRingData == null;
            mRingNextLevel.gameObject.SetActive(!isMax);
            mRingLevelSprite.SetActive(!isMax);

            var battleMap = MarriageManager.GetInstance().GetBattleMap();
            var nextBattleMap = MarriageManager.GetInstance().GetNextBattleMap();
            // On the first call, rows are cloned from the template under the stat grid. Later
            // calls reuse them by key.
            if (mRingPropItems.Count == 0)
            {
                foreach (var kv in battleMap)
                {
                    // At max level the next value is an empty string, so nextBattleMap is not
                    // indexed.
                    var nexValue = isMax ? string.Empty : nextBattleMap[kv.Key];
                    var item = ShowPropItemNext.Create(mPropItem, mPropGrid.gameObject, kv.Key, kv.Value, nexValue);
                    mRingPropItems[kv.Key] = item;
                    item.SetName();
                }
            }
            else
            {
                foreach (var kv in battleMap)
                {
                    var nexValue = isMax ? string.Empty :  nextBattleMap[kv.Key];
                    mRingPropItems[kv.Key].Init(kv.Key, kv.Value, nexValue);
                    mRingPropItems[kv.Key].SetName();
                }
            }
            // Re-lays out the grid after rows are added or updated.
            mPropGrid.Reposition();

            // At max level the current level's intimacy and point values are shown in place of the
            // next level's.
            mLeveUpNeedIntimacy.text = string.Format(LanguageManager.GetInstance().GetText("RingLeveUpNeedIntimacy"), isMax ? nowRingData.intimacyExp_ : nextRingData.intimacyExp_);
            mNowIntimacy.text = string.Format(LanguageManager.GetInstance().GetText("NowIntimacyLab"), mNowIntimacyValue);
            mRingLevelUpDes.text = string.Format(LanguageManager.GetInstance().GetText("RingLevelUpDes"), isMax ? nowRingData.addPropPoint_ : nextRingData.addPropPoint_);
        }
        //refresh Right------------
        public void RefreshRight()
        {
            mRemainPointValueLab.text = MarriageManager.GetInstance().mRemainPoint.ToString();
            // On the first call, one row is cloned per point id. Later calls only refresh the
            // existing rows.
            if (mRingPointItems.Count == 0)
            {
                foreach (int point in MarriageManager.GetInstance().GetAllPointsLevel().Keys)
                {
                    GameObject go = NGUITools.AddChild(mPointGrid.gameObject, mPointItem);
                    go.SetActive(true);
                    RingPointItemCtr ctr = go.GetControllerObj<RingPointItemCtr>();
                    // Each row receives this panel as well as its point id.
                    ctr.Init(point, this);
                    mRingPointItems[point] = ctr;
                }
                // Lays out the new rows once, after they are all added.
                mPointGrid.Reposition();
            }
            else
            {
                foreach (int point in MarriageManager.GetInstance().GetAllPointsLevel().Keys)
                {
                    mRingPointItems[point].Refresh();
                }
            }
        }

        #region Btn
        /// <summary>
        /// Runs three local checks in order: max level, then intimacy, then the count of item 3104
        /// against the first cost entry. Each failure shows its own tip and sends nothing. For
        /// example, intimacy 800 against a need of 1000 stops at the second check.
        /// </summary>
        private void OnLevelUp(GameObject go)
        {
            int nextLevel = MarriageManager.GetInstance().mRingLevel + 1;
            MarriageRingLevelConfig nextData = MarriageManager.GetInstance().GetRingLevelConfig(nextLevel);
            if (nextData == null)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingLevelMax"), true);
                return;
            }
            if (mNowIntimacyValue < nextData.intimacyExp_)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingIntimacyNot"), true);
                return;
            }
            if (KnapsackManager.GetInstance().GetItemNum(3104) < nextData.costItems[0].GetOffset())
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingMaterialNot"), true);
                return;
            }
            SocketNetCommand command = new SocketNetCommand(28113, OnLevelUpSuccess, OnLevelUpFail);
            SocketManager.GetInstance().Send(command);
        }
        /// <summary>
        /// The stats panel starts at scale zero and tweens to full scale over 0.15s. Its controller
        /// is fetched once and cached in mNowPropCtr.
        /// </summary>
        public void ShowItemPropDetail()
        {
            mNowPropPanObj.transform.localScale = Vector3.zero;
            mNowPropPanObj.SetActive(true);
            if (mNowPropCtr == null)
            {
                mNowPropCtr = mNowPropPanObj.GetControllerObj<ShowPropCtr>();
            }

            mNowPropCtr.Refresh();
            mNowPropCtr.RefreshTiele(LanguageManager.GetInstance().GetText("AllPropTitle"));

            TweenParms tp = new TweenParms();
            tp.Prop("localScale", Vector3.one);
            HOTween.To(mNowPropPanObj.transform, 0.15f, tp);
        }
        /// <summary>
        /// Only after the server succeeds is the level raised locally. The new level's
        /// addPropPoint_ is then added to the remaining points; for example, 2 remaining plus 3
        /// gives 5. RefrehRemainPoint redraws the count and the left side.
        /// </summary>
        private void OnLevelUpSuccess(JsonValue json)
        {
            MarriageManager.GetInstance().mRingLevel++;
            RewardManager.GetInstance().ProcessCurrency(json, false, false);
            WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingLevelUp"), true);
            int nowLevel = MarriageManager.GetInstance().mRingLevel;
            MarriageRingLevelConfig nowData = MarriageManager.GetInstance().GetRingLevelConfig(nowLevel);
            MarriageManager.GetInstance().mRemainPoint += nowData.addPropPoint_;
            RefrehRemainPoint();
        }
        /// <summary>
        /// Code 9604 clears the marriage flag and closes the panel, 9607 reports too little
        /// intimacy, and any other code shows a generic failure tip.
        /// </summary>
        private void OnLevelUpFail(JsonValue json)
        {
            int sc = json.Get("sc").GetInt();
            switch (sc)
            {
                case 9604:
                    MarriageManager.GetInstance().isMarried = false;
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("NotHasCouple"), true);
                    OnClose(null);
                    break;
                case 9607:
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingIntimacyNot"), true);
                    break;
                default:
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingLevelUpFail"), true);
                    break;
            }
        }
        /// <summary>
        /// The clicked object is ignored, which is why OnLevelUpFail can pass null.
        /// </summary>
        public void OnClose(GameObject go)
        {
            mRoot.End();
        }

        /// <summary>
        /// A reset is offered only when at least one point has a nonzero level.
        /// </summary>
        private void OnResetPoint(GameObject go)
        {
            bool haschange = false;
            foreach (var kv in MarriageManager.GetInstance().GetAllPointsLevel())
            {
                if (kv.Value != 0)
                {
                    haschange = true;
                }
            }
            if (!haschange)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointNotFeed"), true);
                return;
            }
            // The cost comes from the game value "resetRingPropPointCostInfo" parsed as a JSON
            // array, and only its first entry's type and num are used. When that value is missing
            // or empty, the click does nothing.
            JsonValue jsonArray = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("resetRingPropPointCostInfo"));
            if (jsonArray != null && jsonArray.GetLength() > 0)
            {
                int type = jsonArray.Get(0).Get("type").GetInt();
                int num = jsonArray.Get(0).Get("num").GetInt();
                if (KnapsackManager.GetInstance().GetItemNum(type) < num)
                {
                    Currency.CreateNoEnoughCurrencyTip(type);
                    return;
                }
                string txt = LanguageManager.GetInstance().GetText("resetRingPropPointTip");
                // The dialog shows the cost and calls Reset when confirmed.
                var dialog = CostDialogController.Create(txt, num, Reset, type);
                dialog.SetAutoClose(true);
            }
        }
        /// <summary>
        /// Sends the reset without further checks, because OnResetPoint has already checked them.
        /// </summary>
        private void Reset(GameObject go)
        {
            SocketNetCommand command = new SocketNetCommand(28115, OnResetSuccess, OnResetFail);
            SocketManager.GetInstance().Send(command);
        }
        /// <summary>
        /// Clears the points in MarriageManager first, so both refreshes draw the reset state.
        /// </summary>
        private void OnResetSuccess(JsonValue json)
        {
            MarriageManager.GetInstance().ResetPoint();
            RewardManager.GetInstance().ProcessCurrency(json, false, false);
            WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointResetSuccess"), true);
            RefreshRight();
            RefreshLeft();
        }
        #endregion
        /// <summary>
        /// Updates the remaining-point label and redraws the left side, but leaves the point rows
        /// as they are.
        /// </summary>
        public void RefrehRemainPoint()
        {
            mRemainPointValueLab.text = MarriageManager.GetInstance().mRemainPoint.ToString();
            RefreshLeft();
        }
        private void OnResetFail(JsonValue json)
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("MarriageRingPointFeedFail"), true);
        }
    }
}
