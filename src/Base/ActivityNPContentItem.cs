/*
 * Drives one task row in the new-player activity panel. Create clones a row template under a
 * parent and wraps it in this controller. Init then stores the task config and the shared activity
 * data and refreshes the row. A refresh fills the localized title, rebuilds the reward icons and
 * picks one of four button states from the data. The receive button hands the task id back to the
 * owner's delegate. The guide button opens a navigation page and broadcasts the panel-close event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class ActivityNPContentItem
    {
        /// <summary>
        /// Each state's int value is the first part of the row's object name.
        /// </summary>
        private enum NPRecBtnState
        {
            canRec,
            undone,
            received,
        }

        private const int FB_NOR_TYPE = 1;
        private const int FB_HARD_TYPE = 2;
        /// <summary>
        /// Task types whose rows hide the current/target progress label.
        /// </summary>
        private const int ShadowIsRank = 17;
        private const int LOGIN = 24;
        private const int Arena_Top = 46;
        private const int RechargeTaskId = 57;
        

        private LSharpBehavior mBehavior;
        private ActivityNPTaskConfig mConfig;
        private ActivityNPData mData;
        private UILabel mTitleLabel1;
        private UILabel mTitleLabel2;
        private UILabel mTitleValueLabel;
        private UILabel mBtnUnCanRecLabel;
        private UILabel mBtnCanRecLabel;
        private UILabel mBtnUnDoneLabel;
        private UILabel mCurValueLabel;
        private GameObject mUnCanRecBtn;
        private GameObject mCanRecBtn;
        private GameObject mUnDoneBtn;
        private GameObject mDoneObj;
        private GameObject mRewardItemPre;
        private UIGrid mRewardGrid;
        private SystemDelegate.IntDelegate btnActDel;
        /// <summary>
        /// Finds the row's child widgets by name, so the template must contain each of them. It
        /// also hides the reward template and sets the button texts once. Only the receive and
        /// guide buttons get click handlers.
        /// </summary>
        public ActivityNPContentItem(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTitleLabel1 = mBehavior.GetLabel("activityContentItemTitleLabel1");
            mTitleLabel2 = mBehavior.GetLabel("activityContentItemTitleLabel2");
            mTitleValueLabel = mBehavior.GetLabel("activityContentItemTitleLabelValue");
            mCurValueLabel = mBehavior.GetLabel("activityContentItemCurLabel");
            mBtnUnDoneLabel = mBehavior.GetLabel("activityContentItemBtnUnDoneLabel");
            mBtnCanRecLabel = mBehavior.GetLabel("activityContentItemBtnLabel");
            mBtnUnCanRecLabel = mBehavior.GetLabel("activityContentItemUnBtnLabel");
            mUnCanRecBtn = mBehavior.GetCtrl("activityContentItemBtnUnAble");
            mCanRecBtn = mBehavior.GetCtrl("activityContentItemBtnAble");
            mUnDoneBtn = mBehavior.GetCtrl("activityContentItemBtnUnDone");
            mDoneObj = mBehavior.GetCtrl("activityContentItemBtnDone");
            mRewardItemPre = mBehavior.GetCtrl("actComKnapsackItem");
            mRewardItemPre.SetActive(false);
            mRewardGrid = mBehavior.GetGrid("activityContentItemGrid");

            string btnLabelTex = LanguageManager.GetInstance().GetText("np_rec_btn_label");
            mBtnUnCanRecLabel.text = mBtnCanRecLabel.text = btnLabelTex;
            mBtnUnDoneLabel.text = LanguageManager.GetInstance().GetText("np_undone_btn_label");

            UIEventListener.Get(mCanRecBtn).onClick = OnClickRecBtn;
            UIEventListener.Get(mUnDoneBtn).onClick = OnClickUnDoneBtn;
        }

        public static ActivityNPContentItem Create(ActivityNPTaskConfig config, GameObject parent, GameObject itemPre, SystemDelegate.IntDelegate recDel)
        {
            // Instantiates the template under the parent, activates it, then initializes it with
            // the config and the click delegate.
            GameObject obj = NGUITools.AddChild(parent, itemPre);
            ActivityNPContentItem ctrl = BaseBehavior.GetControllerObj<ActivityNPContentItem>(obj);
            obj.SetActive(true);
            ctrl.Init(config, recDel);
            return ctrl;
        }

        private void Init(ActivityNPTaskConfig config, SystemDelegate.IntDelegate recDel)
        {
            btnActDel = recDel;
            mData = ActivityDataManager.instance.GetActNPData();
            mConfig = config;
            Refresh();
        }

        private void SetName(string str)
        {
            mBehavior.gameObject.name = str;
        }

        private void Refresh()
        {
            RefreshTitle();
            RefreshRewards();
            RefreshBtn();
            // Turning the object off and on makes its components run their disable and enable
            // handlers after the new content is set.
            mBehavior.gameObject.SetActive(false);
            mBehavior.gameObject.SetActive(true);
        }

        protected void RefreshTitle()
        {
            // The keys are built from the task id: task 5 reads "np_task_5_title_1" and
            // "np_task_5_title_2".
            mTitleLabel1.text = LanguageManager.GetInstance().GetText("np_task_" + mConfig.GetTaskId() + "_title_1");
            mTitleValueLabel.text = GetTargetValue(mConfig.GetTaskType(), mConfig.GetTargetValue());
            mTitleLabel2.text = LanguageManager.GetInstance().GetText("np_task_" + mConfig.GetTaskId() + "_title_2");
        }

        private string GetTargetValue(int taskType, int target)
        {
            string res;
            // Dungeon targets pack chapter and stage as chapter*100+stage. Normal 1203 shows
            // "12-3". Hard stages store the stage plus 50, so hard 1253 also shows "12-3". Every
            // other type shows the raw number.
            if (taskType == FB_NOR_TYPE || taskType == FB_HARD_TYPE)
            {
                if (taskType == FB_NOR_TYPE)
                {
                    res = (target / 100) + "-" + (target % 100);
                }
                else
                {
                    res = (target / 100) + "-" + (target % 100 - 50);
                }
            }
            else
            {
                res = target.ToString();
            }
            return res;
        }

        private bool IsShowCurValue(int taskType)
        {
            // Returns false for the six listed types and true for any other.
            return taskType != FB_NOR_TYPE && taskType != FB_HARD_TYPE
                && taskType != LOGIN && taskType != Arena_Top
                && taskType != RechargeTaskId && taskType != ShadowIsRank;
        }

        protected void RefreshRewards()
        {
            // Clears the grid, then creates one icon per reward item from the hidden template.
            // Forcing a reposition lays out the new children at once.
            List<KnapsackItem> items = mConfig.GetRewardInfo().GetItems();
            BJUtility.ClearChild(mRewardGrid.gameObject);
            for (int i = 0; i < items.Count; i++)
            {
                GameObject itemPre = KnapsackItemController.Create(mRewardItemPre, mRewardGrid.gameObject, items[i], false, false);
                KnapsackIconView icon = itemPre.GetComponentInChildren<KnapsackIconView>();
                RefreshEquipStar(items[i], itemPre);
            }
            mRewardGrid.repositionNow = true;
            mRewardGrid.Reposition();
        }

        protected void RefreshEquipStar(KnapsackItem item, GameObject itemObj)
        {
            KnapsackItemController itemController = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
            int itemID = item.GetItemType();
            // Only equipment ids get a star display, taken from the hero equipment config for that
            // item type.
            if (GlobalConfig.GetInstance().IsEquipmentById(itemID))
            {
                HeroEquipmentConfig cfg = HeroManager.GetInstance().GetEquipmentByType(itemID);
                itemController.RefreshEquipmentStar(cfg.GetStar(), "xx|");
            }
        }

        /// <summary>
        /// Rebinds this row to a different task config and redraws it.
        /// </summary>
        public void Refresh(ActivityNPTaskConfig config)
        {
            mConfig = config;
            Refresh();
        }

        public void RefreshBtn()
        {
            // Receivable is checked before received, so a task flagged both ways shows the receive
            // button.
            bool isCanTag = mData.IsTaskCanReceive(mConfig.GetId());
            bool isDoneTag = mData.IsTaskReceived(mConfig.GetId());
            NPRecBtnState state = NPRecBtnState.canRec;
            if (isCanTag)
            {
                state = NPRecBtnState.canRec;
            }
            else if (isDoneTag)
            {
                state = NPRecBtnState.received;
            }
            else
            {
                state = NPRecBtnState.undone;
            }
            ChangeBtnState(state);
            // Names the object state then order id over 100: undone (1) with order 250 gives
            // "1_2.5".
            SetName(((int)state) + "_" + (mConfig.GetOrderId() / 100.0f));
            mCurValueLabel.gameObject.SetActive(IsShowCurValue(mConfig.GetTaskType()));
            if (IsShowCurValue(mConfig.GetTaskType()))
            {
                // Clamps progress to the target. Current 7 against target 5 shows "5/5".
                int curValue = mData.GetTaskCurValue(mConfig.GetTaskId()) < mConfig.GetTargetValue() ? mData.GetTaskCurValue(mConfig.GetTaskId()) : mConfig.GetTargetValue();
                mCurValueLabel.text = (curValue) + "/" + mConfig.GetTargetValue();
            }
        }

        private void ChangeBtnState(NPRecBtnState state)
        {
            // Hides all four widgets first so exactly one matches the chosen state.
            mCanRecBtn.SetActive(false);
            mDoneObj.SetActive(false);
            mUnDoneBtn.SetActive(false);
            mUnCanRecBtn.SetActive(false);
            switch (state)
            {
                case NPRecBtnState.canRec:
                    mCanRecBtn.SetActive(true);
                    break;
                case NPRecBtnState.received:
                    mDoneObj.SetActive(true);
                    break;
                case NPRecBtnState.undone:
                    // An undone task with guide id 0 gets the non-clickable button. Any other
                    // guide id gets the button that navigates.
                    if (mConfig.GetGuideId() == 0)
                    {
                        mUnCanRecBtn.SetActive(true);
                    }
                    else
                    {
                        mUnDoneBtn.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }

        public void OnClickRecBtn(GameObject obj)
        {
            // Passes the config id (GetId) to the owner, not the task id used for texts and
            // progress.
            if (btnActDel != null)
            {
                btnActDel(mConfig.GetId());
            }
        }

        public void OnClickUnDoneBtn(GameObject obj)
        {
            // Opens the navigation path configured for this task's guide id. It then broadcasts
            // the close event that the panel controller listens for to close itself.
            NavigationManager.Instance.OpenPage(NavigationDataManager.instance.GetNavPathConfig(mConfig.GetGuideId()).path);
            EventNotificationCenter.GetInstance().Broadcast("np_activity_panel_close");
        }

        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }

        public int GetId()
        {
            return mConfig.GetId();
        }
    }
}
