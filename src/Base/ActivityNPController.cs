/*
 * Runs the new-player activity panel in either seven-day or half-month mode. Create loads the
 * panel and calls Init. Init reads the shared activity config and data, starts a one-second
 * countdown, builds one tab per day plus an all-rewards tab in seven-day mode, and opens the first
 * day. Tab clicks switch one shared day-content controller or build a fresh all-rewards page. A
 * data-update event refreshes tab badges and content, and content callbacks rebroadcast the
 * activity badges. The constructor adds two event listeners, and OnDestroy must remove them.
 */
using Base;
using UnityEngine;

using System.Collections.Generic;


namespace Base
{
    public class ActivityNPController
    {
        private const string GUI_PATH = "ActivityNPPanel";
        private UILabel daily_massage_label;
        private UILabel daily_massage_label2;

        private LSharpBehavior mBehavior;
        /// <summary>
        /// Tab controllers keyed by day id, with key 0 for the all-rewards tab.
        /// </summary>
        private Dictionary<int, ActivityNPTabControl> mDayTabsCtrl = new Dictionary<int, ActivityNPTabControl>();
        private UISprite mTitleDaySprite;
        private UILabel mTitleTimeLabel;

        private GameObject mDayTabPrefab;

        private GameObject mAllRewardObj;

        private ActivityNPData mNPData;
        private ActivityNPConfig mNPConfig;

        /// <summary>
        /// Holds at most one content controller per content type. The day controller is reused and
        /// the all-rewards one is replaced.
        /// </summary>
        private Dictionary<NPContentType, object> mContetnCtrl =
            new Dictionary<NPContentType, object>(new FastEnumIntEqualityComparer<NPContentType>());

        /// <summary>
        /// Replaced in Init by the smallest listed day when the list is not empty.
        /// </summary>
        private int DEFAULT_TAB_DAY = 1;
        bool IsSeven = true;
        /// <summary>
        /// -1 until default content opens, so the first tab click is not treated as a repeat.
        /// </summary>
        private int mCurSelectTabId = -1;
        private GameObject mContentParent;
        private GameObject mCloseBtn;
        private UIGrid mTabGird;
        private List<int> mDayList;

        protected const int DAY_TIME = 86400;
        private NPBaseContentController mLastContentCtrl;
        private UIComponent mRoot;
        private Timer mTimer;

        /// <summary>
        /// Looks up widgets by name and hides the two tab templates. It then subscribes to the
        /// data-update and close events and asks for fresh activity data before Init runs.
        /// </summary>
        public ActivityNPController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();

            mTabGird = mBehavior.GetGrid("tabs_Grid");
            mContentParent = mBehavior.GetCtrl("contentObj");
            mTitleDaySprite = mBehavior.GetSprite("titleDayIcon");
            mTitleTimeLabel = mBehavior.GetLabel("titleTimeLabel");

            mDayTabPrefab = mBehavior.GetCtrl("tab_item_day");
            mDayTabPrefab.SetActive(false);

            mAllRewardObj = mBehavior.GetCtrl("tab_item_all");
            mAllRewardObj.SetActive(false);

            mCloseBtn = mBehavior.GetCtrl("titleCloseBtn");

            daily_massage_label = mBehavior.GetLabel("daily_massage_label");
            daily_massage_label2 = mBehavior.GetLabel("daily_massage_label2");


            UIEventListener.Get(mCloseBtn).onClick = OnClickClose;

            EventNotificationCenter.GetInstance().AddListener("np_activity_data_update", Refresh);
            EventNotificationCenter.GetInstance().AddListener("np_activity_panel_close", ClosePanel);
            ActivityDataManager.instance.UpdateNPData();
        }

        /// <summary>
        /// Loads the panel object from asset bundles, gets its controller and initializes it for
        /// the chosen mode.
        /// </summary>
        public static ActivityNPController Create(bool isScenve)
        {
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            ActivityNPController ctrl = BaseBehavior.GetControllerObj<ActivityNPController>(obj);
            ctrl.Init(isScenve);
            return ctrl;
        }

        private void Init(bool isSenve)
        {
            IsSeven = isSenve;
            mNPConfig = ActivityDataManager.instance.GetActNPConfig();
            mNPData = ActivityDataManager.instance.GetActNPData();
            // Sorting puts the smallest day first and the largest last, which RefreshContent's
            // range test needs.
            mDayList = mNPConfig.GetDayIdList(isSenve);
            mDayList.Sort();
            if (mDayList.Count > 0)
            {
                DEFAULT_TAB_DAY = mDayList[0];
            }
            InitTimeTick();
            // Tabs must exist before OpenDefaultContent looks up the default tab.
            InitDayTabs();
            OpenDefaultContent();

            if (!isSenve)
            {
                daily_massage_label.text = LanguageManager.GetInstance().GetText("half_month_massage_label");
                daily_massage_label2.text = LanguageManager.GetInstance().GetText("half_month_massage_label2");
            }
            else
            {
                daily_massage_label.text = LanguageManager.GetInstance().GetText("daily_massage_label");
                daily_massage_label2.text = LanguageManager.GetInstance().GetText("daily_massage_label2");
            }
        }

        private void InitTimeTick()
        {
            mTimer = Timer.Create(mBehavior.gameObject, TimeTick, 0, 1);
            mTimer.StartTimer();
        }

        private void TimeTick(float time)
        {
            // Counts down to the seven-day or the half-month end time, clamped at zero. Remaining
            // 90061 seconds gives 1 day (sprite "zi_1") and 3661 seconds for the time label.
            long endTime = IsSeven ? mNPData.GetEndTime() : mNPData.GetHalfMEndTime();
            long lastTime = endTime - GameManager.GetInstance().GetCurrentTime();
            if (lastTime < 0)
            {
                lastTime = 0;
            }
            int t_day = (int)(lastTime / DAY_TIME);
            t_day = t_day >= 0 ? t_day : 0;
            long t_time = (lastTime % DAY_TIME);
            mTitleDaySprite.spriteName = "zi_" + t_day;
            mTitleTimeLabel.text = Timer.GetFormatTime(t_time, false);
            // Once time runs out, the zero display is drawn once and the timer stops.
            if (lastTime <= 0)
            {
                mTimer.StopTimer();
            }
        }

        private void InitDayTabs()
        {
            for (int i = 0; i < mDayList.Count; ++i)
            {
                int id = mDayList[i];
                // Each day tab carries its lock flag and a badge set when that day has a
                // receivable task. The day number serves as both the title and the tab id.
                bool islock = mNPData.IsDayLock(id);
                bool isNotif = mNPData.IsDayTaskCanRec(id);
                string title = id.ToString();
                string label1 = "np_day_tab_label1";
                string label2 = "np_day_tab_label2";
                ActivityNPTabControlInfo tabInfo = new ActivityNPTabControlInfo(title, label1, label2, id.ToString(), isNotif, islock);
                mDayTabsCtrl.Add(id, ActivityNPTabControl.Create(tabInfo, mDayTabPrefab, mTabGird.gameObject, OnClickDayTab));
            }
            // The seven days' all rewards tab: its id 0 lies outside the days, so it opens the all-rewards page.
            if (IsSeven)
            {
                ActivityNPTabControlInfo allInfo = new ActivityNPTabControlInfo(string.Empty, "seven_day_all_reward_title", string.Empty, "0", mNPData.IsAllRewardHaveCanReceive(), false);
                mDayTabsCtrl.Add(0, ActivityNPTabControl.Create(allInfo, mAllRewardObj, mTabGird.gameObject, OnClickDayTab));
            }
            // Only selects the default tab visually. OpenDefaultContent records it as current and
            // loads its content.
            if (mDayTabsCtrl.ContainsKey(DEFAULT_TAB_DAY))
            {
                mDayTabsCtrl[DEFAULT_TAB_DAY].GetToggle().Start();
                mDayTabsCtrl[DEFAULT_TAB_DAY].GetToggle().Set(true);
            }
            mTabGird.repositionNow = true;
        }

        public void OnClickDayTab(string tabId)
        {
            // A click on the current tab does nothing. A locked tab shows a tip formatted with the
            // tab id and leaves the selection unchanged.
            int id = int.Parse(tabId);
            if (mCurSelectTabId == id)
            {
                return;
            }
            if (mDayTabsCtrl[id].IsLock())
            {
                string str = string.Format(LanguageManager.GetInstance().GetText("np_tab_lock_tip"), tabId);
                WeakTipController.Create(str, true);
                return;
            }
            mDayTabsCtrl[id].GetToggle().Set(true);
            RefreshContent(id);
        }

        private void OpenDefaultContent()
        {
            if (mDayTabsCtrl.ContainsKey(DEFAULT_TAB_DAY))
            {
                mCurSelectTabId = DEFAULT_TAB_DAY;
                mDayTabsCtrl[DEFAULT_TAB_DAY].GetToggle().Set(true);
                RefreshContent(DEFAULT_TAB_DAY);
            }
        }

        private void RefreshContent(int id)
        {
            mCurSelectTabId = id;
            if (mLastContentCtrl != null)
            {
                mLastContentCtrl.HideObj();
            }
            // Ids within the first to last listed day load day content. Any other id, such as 0
            // with days 1 to 7, loads the all-rewards page.
            if (mCurSelectTabId >= mDayList[0] && mCurSelectTabId <= mDayList[mDayList.Count - 1])
            {
                mLastContentCtrl = RefresDayContent();
            }
            else
            {
                mLastContentCtrl = RefresAllRewardContent();
            }
        }

        private NPBaseContentController RefresDayContent()
        {
            ActivityNPTaskContentController daycontent;
            // The first visit creates the day controller, stores it and sets its panel depth from
            // this panel's depth. Later visits only reload it for the selected day.
            if (mContetnCtrl.ContainsKey(NPContentType.day))
            {
                daycontent = (ActivityNPTaskContentController)mContetnCtrl[NPContentType.day];
                daycontent.RefreshContentByDay(mCurSelectTabId);
            }
            else
            {
                daycontent = ActivityNPTaskContentController.Create(mContentParent, mCurSelectTabId, ContentUpdateCallBack);
                mContetnCtrl.Add(NPContentType.day, daycontent);
                NGUIUtility.AdjustPanelDepth(daycontent.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
            }
            return daycontent;
        }

        private NPBaseContentController RefresAllRewardContent()
        {
            // Builds a new all-rewards page on every visit, replacing the stored entry and setting
            // its depth from this panel.
            mContetnCtrl.Remove(NPContentType.allReward);
            SevenDayAllRewardPanelController newcontent = SevenDayAllRewardPanelController.Create(mContentParent, ContentUpdateCallBack);
            mContetnCtrl.Add(NPContentType.allReward, newcontent);
            NGUIUtility.AdjustPanelDepth(newcontent.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
            return newcontent;
        }

        /// <summary>
        /// Runs on "np_activity_data_update": updates every tab badge, then reloads the current
        /// tab's content.
        /// </summary>
        private void Refresh()
        {
            RefreshTabs();
            RefreshContent(mCurSelectTabId);
        }

        private void RefreshTabs()
        {
            foreach (var item in mDayTabsCtrl)
            {
                // The all-rewards tab's badge also comes from IsDayTaskCanRec, using key 0.
                item.Value.SetNotif(mNPData.IsDayTaskCanRec(item.Key));
            }
        }

        private void ContentUpdateCallBack()
        {
            // Resets the current tab's badge. For each open activity it then broadcasts "notif_ui"
            // with its id (10062 for the true query, 10136 for the false one) and whether anything
            // is still receivable.
            bool isNotif = mNPData.IsDayTaskCanRec(mCurSelectTabId);
            mDayTabsCtrl[mCurSelectTabId].SetNotif(isNotif);
            bool trueDayflag = mNPData.IsHaveCanReceive(true);
            if (ActivityDataManager.instance.IsOpenNpAct())
            {
                if (trueDayflag)
                {
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10062,
                        true);
                }
                else
                {
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10062,
                        false);
                }
            }
            trueDayflag = mNPData.IsHaveCanReceive(false);
            if (ActivityDataManager.instance.IsHalfNpAct())
            {
                if (trueDayflag)
                {
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10136,
                        true);
                }
                else
                {
                    EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10136,
                        false);
                }
            }
        }

        private void OnClickClose(GameObject go)
        {
            ClosePanel();
        }

        /// <summary>
        /// Runs on the close button and on the "np_activity_panel_close" event from a row's guide
        /// button.
        /// </summary>
        private void ClosePanel()
        {
            mRoot.CloseImmediately(false);
        }

        /// <summary>
        /// Must run when the panel is destroyed, or the removed panel would stay subscribed to both
        /// events.
        /// </summary>
        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener("np_activity_data_update", Refresh);
            EventNotificationCenter.GetInstance().RemoveListener("np_activity_panel_close", ClosePanel);
        }
    }
}
