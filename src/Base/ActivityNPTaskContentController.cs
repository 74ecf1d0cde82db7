/*
 * Shows one day's tasks of an activity as tabs along the bottom. There is one tab per task type in
 * the config, a half-price shop tab after day 7, and a shop tab. Create loads the view and calls
 * Init, which calls RefreshContentByDay; that builds the tabs, selects the default one and calls
 * ShowContentByType to fill the matching grid from pooled item controls. Claiming a task sends
 * command 27101, and the reply updates local data, the item's button and the tab's notification,
 * then calls the owner's delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using enums;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using SystemDelegate;

namespace Base
{
    public class ActivityNPTaskContentController : NPBaseContentController
    {
        /// <summary>
        /// Language key for tab titles; e.g. day 3, type 2 gives "np_task_3_2". The two shop tabs
        /// also use it with their ids 998 and 999.
        /// </summary>
        private const string FORMAT = "np_task_{0}_{1}";
        private const string GUI_PATH = "np_task_content";
        private UIGrid halfShopGrid;
        private UIGrid shopGrid;
        private UIGrid mTypeTabGrid;
        private UIGrid mItemGrid;
        private GameObject mTypeTabPre;
        private GameObject mItemPre;
        private GameObject shopItem;
        private GameObject halfShopItem;

        private ActivityNPData mNPData;
        private ActivityNPConfig mNPConfig;
        private Dictionary<int, CommonTabControl> mTabsCtrlMap = new Dictionary<int, CommonTabControl>();
        private UIScrollView mItemScrollView;
        private Tweener mTween;
        private UIPanel mScrolPanel;
        /// <summary>
        /// The two shop ids are keys in mTabsMap alongside the task type ids, so a task type with
        /// either value would make the Add call throw.
        /// </summary>
        private const int HALF_SHOP_TAB_ID = 998;
        private const int SHOP_TAB_ID = 999;
        /// <summary>
        /// Set on every tab switch and read by ReceiveCallBack to know which tab's notification to
        /// update.
        /// </summary>
        private int mCurTabId = -1;

        //all sub pages template ui list
        private List<ActivityNPContentItem> mItemCtrlList = new List<ActivityNPContentItem>();
        /// <summary>
        /// The shop pools only grow. Extra controls are hidden rather than destroyed.
        /// </summary>
        private List<NPShopItemCtrl> mShopItemCtrlList = new List<NPShopItemCtrl>();
        private List<NPShopItemCtrl> mHalfShopItemCtrlList = new List<NPShopItemCtrl>();
        //all pages
        private Dictionary<int, CommonTabControl> mTabsMap = new Dictionary<int, CommonTabControl>();

        private VoidDelegate mRecDel;
        private int mDefaultTabId;
        /// <summary>
        /// Only one claim is tracked: a second click before the reply overwrites this id.
        /// </summary>
        private int mCurRecId = -1;

        private int Day;
        /// <summary>
        /// Looks up child widgets by name; the templates are hidden so only their clones appear.
        /// </summary>
        public ActivityNPTaskContentController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            mItemGrid = mBehavior.GetGrid("activitContentGrid");
            mItemPre = mBehavior.GetCtrl("activityContentItem");
            mItemPre.SetActive(false);

            mTypeTabGrid = mBehavior.GetGrid("bottomTabGrid");
            mTypeTabPre = mBehavior.GetCtrl("common_tab_item");

            halfShopGrid = mBehavior.GetGrid("halfShopGrid");
            halfShopItem = mBehavior.GetCtrl("halfShopItem");

            shopGrid = mBehavior.GetGrid("ShopGrid");
            shopItem = mBehavior.GetCtrl("shopItem");


           
            mTypeTabPre.SetActive(false);

           

            // The scroll view is the item grid's parent. Its panel's alpha is the value faded in
            // on each tab switch.
            mItemScrollView = mItemGrid.transform.parent.GetComponent<UIScrollView>();
            mScrolPanel = mItemScrollView.GetComponent<UIPanel>();

        }

        /// <summary>
        /// Instantiates the prefab under parent, gets the controller bound to the new view, and
        /// initialises it with the day and the claim delegate.
        /// </summary>
        public static ActivityNPTaskContentController Create(GameObject parent, int day, VoidDelegate recDel)
        {
            var obj = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
            var view = NGUITools.AddChild(parent, obj);
            var ctrl = BaseBehavior.GetControllerObj<ActivityNPTaskContentController>(view);
            ctrl.Init(day, recDel);
            return ctrl;
        }

        void Init(int day, VoidDelegate recDel)
        {
            mRecDel = recDel;
            mNPConfig = ActivityDataManager.instance.GetActNPConfig();
            mNPData = ActivityDataManager.instance.GetActNPData();
            RefreshContentByDay(day);
        }

        /// <summary>
        /// Rebuilds every tab from scratch. OpenDefaultType then reads mDefaultTabId, so the day
        /// needs at least one task type in the config.
        /// </summary>
        void InitTabs()
        {
            mTabsMap.Clear();
            mDefaultTabId = -1;

            //module tabs
            BJUtility.PurgeChildren(mTypeTabGrid.gameObject, true, true);

            var taskTypes = new List<int>(mNPConfig.GetTaskDayTabs(Day).Keys);
            // Sorting fixes the tab order and makes the smallest type the default; e.g. types
            // {3,1,2} give tabs 1,2,3 with default 1.
            taskTypes.Sort();
            foreach (var type in taskTypes)
            {
                // The tab's notification flag comes from whether any task of this type can be
                // claimed. Both shop tabs pass false.
                var info = new CommonTabControlInfo(LanguageManager.GetInstance().GetText(string.Format(FORMAT, Day, type)), type.ToString(), mNPData.IsTaskTypeCanRec(Day, type));
                var tabCtrl = CommonTabControl.Create(info, mTypeTabPre, mTypeTabGrid.gameObject, OnTabClick);
                mTabsMap.Add(type, tabCtrl);
                if (mDefaultTabId == -1)
                {
                    mDefaultTabId = type;
                }
            }

            // The half-price shop tab is added only from day 8 onward.
            if (Day > 7)
            {
                //增加半价购

                var halfinfo = new CommonTabControlInfo(LanguageManager.GetInstance().GetText(string.Format(FORMAT, Day, HALF_SHOP_TAB_ID)), HALF_SHOP_TAB_ID.ToString(), false);
                var halfCtrl = CommonTabControl.Create(halfinfo, mTypeTabPre, mTypeTabGrid.gameObject, OnTabClick);
                mTabsMap.Add(HALF_SHOP_TAB_ID, halfCtrl);
            }


            var info1 = new CommonTabControlInfo(LanguageManager.GetInstance().GetText(string.Format(FORMAT, Day, SHOP_TAB_ID)), SHOP_TAB_ID.ToString(), false);
            var ctrl1 = CommonTabControl.Create(info1, mTypeTabPre, mTypeTabGrid.gameObject, OnTabClick);
            mTabsMap.Add(SHOP_TAB_ID, ctrl1);


            mTypeTabGrid.repositionNow = true;
        }

        public void OnTabClick(string id)
        {
            ShowContentByType(int.Parse(id));
        }

        void ShowContentByType(int tabId)
        {
            mCurTabId = tabId;


            // Three branches: the task list, the full shop and the half-price shop. Each hides the
            // other grids, hides and recentres its pooled items, fills them, resets the scroll
            // view to the same position and fades the panel in over one second.
            if (mCurTabId != SHOP_TAB_ID && mCurTabId != HALF_SHOP_TAB_ID)
            {
                shopGrid.gameObject.SetActive(false);
                halfShopGrid.gameObject.SetActive(false);
                // All pooled items are hidden first, so items beyond the new list's length stay
                // hidden.
                for (int i = 0; i < mItemCtrlList.Count; i++)
                {
                    mItemCtrlList[i].GetGameObject().SetActive(false);
                    mItemCtrlList[i].GetGameObject().transform.localPosition = Vector3.zero;
                }
                var list = new List<ActivityNPTaskConfig>(mNPConfig.GetTaskDayTab(Day, tabId).Values);
                for (int i = 0; i < list.Count; i++)
                {
                    // Controls are reused by index and created only when the list is longer; e.g.
                    // 5 pooled and 7 tasks gives 5 refreshed and 2 created.
                    if (mItemCtrlList.Count > i)
                    {
                        mItemCtrlList[i].Refresh(list[i]);
                    }
                    else
                    {
                        var ctrl = ActivityNPContentItem.Create(list[i], mItemGrid.gameObject, mItemPre, OnClickReceiveBtn);
                        mItemCtrlList.Add(ctrl);
                    }
                }
                BJUtility.ResetScrollViewPos(mItemScrollView, new Vector3(-216, 302, 0), Vector2.zero);
                mItemGrid.repositionNow = true;
                mItemGrid.Reposition();

                // Completing the old tween first stops it from driving alpha against the new fade.
                if (mTween != null)
                {
                    mTween.Complete();
                    mTween = null;
                }
                mScrolPanel.alpha = 0f;
                mTween = HOTween.To(mScrolPanel, 1f, new TweenParms().Prop("alpha", 1));
                mTween.Play();
                mItemGrid.gameObject.SetActive(false);
                mItemGrid.gameObject.SetActive(true);
            }
            else if (mCurTabId == SHOP_TAB_ID)
            {
                mItemGrid.gameObject.SetActive(false);
                halfShopGrid.gameObject.SetActive(false);
                
                for (int i = 0; i < mShopItemCtrlList.Count; i++)
                {
                    mShopItemCtrlList[i].gameObject.SetActive(false);
                    mShopItemCtrlList[i].gameObject.transform.localPosition = Vector3.zero;
                }

                var shopList = mNPConfig.GetShopDataByDay(Day);
                // When the pool is already larger, addCount is zero or negative and no controls
                // are added; e.g. 3 pooled and 5 entries adds 2.
                int addCount = shopList.Count - mShopItemCtrlList.Count;
                for (int i = 0; i < addCount; i++)
                {
                    var shopObj = NGUITools.AddChild(shopGrid.gameObject, shopItem);
                    var item = shopObj.GetComponent<NPShopItemCtrl>();
                    mShopItemCtrlList.Add(item);
                }
                // Only the first shopList.Count controls are shown and filled.
                for (int i = 0; i < shopList.Count; i++)
                {
                    mShopItemCtrlList[i].gameObject.SetActive(true);
                    mShopItemCtrlList[i].Init(shopList[i]);
                }
                BJUtility.ResetScrollViewPos(mItemScrollView, new Vector3(-216, 302, 0), Vector2.zero);
                shopGrid.repositionNow = true;
                shopGrid.Reposition();

                if (mTween != null)
                {
                    mTween.Complete();
                    mTween = null;
                }
                mScrolPanel.alpha = 0f;
                mTween = HOTween.To(mScrolPanel, 1f, new TweenParms().Prop("alpha", 1));
                mTween.Play();
                shopGrid.gameObject.SetActive(false);
                shopGrid.gameObject.SetActive(true);
            }
            else
            {
                mItemGrid.gameObject.SetActive(false);
                shopGrid.gameObject.SetActive(false);

                for (int i = 0; i < mHalfShopItemCtrlList.Count; i++)
                {
                    mHalfShopItemCtrlList[i].gameObject.SetActive(false);
                    mHalfShopItemCtrlList[i].gameObject.transform.localPosition = Vector3.zero;
                }

                var shopList = mNPConfig.GetHalfShopDataByDay(Day);
                int addCount = shopList.Count - mHalfShopItemCtrlList.Count;
                for (int i = 0; i < addCount; i++)
                {
                    var shopObj = NGUITools.AddChild(halfShopGrid.gameObject, halfShopItem);
                    var item = shopObj.GetComponent<NPShopItemCtrl>();
                    mHalfShopItemCtrlList.Add(item);
                }

                for (int i = 0; i < shopList.Count; i++)
                {
                    mHalfShopItemCtrlList[i].gameObject.SetActive(true);
                    // Half-price entries are filled through InitHalfData instead of Init.
                    mHalfShopItemCtrlList[i].InitHalfData(shopList[i]);
                }
                BJUtility.ResetScrollViewPos(mItemScrollView, new Vector3(-216, 302, 0), Vector2.zero);
                if (mTween != null)
                {
                    mTween.Complete();
                    mTween = null;
                }
                mScrolPanel.alpha = 0f;
                mTween = HOTween.To(mScrolPanel, 1f, new TweenParms().Prop("alpha", 1));
                mTween.Play();
                halfShopGrid.Reposition();
                halfShopGrid.repositionNow = true;
                halfShopGrid.gameObject.SetActive(false);
                halfShopGrid.gameObject.SetActive(true);
            }
            
        }

        /// <summary>
        /// Stores the task id for the reply, then sends command 27101 carrying it; ReceiveCallBack
        /// handles the response.
        /// </summary>
        public void OnClickReceiveBtn(int id)
        {
            mCurRecId = id;
            SocketNetCommand cmd = new SocketNetCommand((short)27101, ReceiveCallBack);
            cmd.AddField("id", mCurRecId);
            SocketManager.GetInstance().Send(cmd);
        }

        public void ReceiveCallBack(JsonValue json)
        {
            // An "sc" of 0 means the claim succeeded; any other value changes nothing.
            if (json.Get("sc").GetInt() == 0)
            {
                mNPData.AddRecId(mCurRecId);
                // Finds the task item by id among the pooled task controls and refreshes only its
                // button.
                mItemCtrlList.Find(s => s.GetId() == mCurRecId).RefreshBtn();

                // Rechecks after the id was recorded, so the tab's notification turns off once
                // nothing of this type can be claimed.
                var canRec = mNPData.IsTaskTypeCanRec(Day, mCurTabId);
                mTabsMap[mCurTabId].SetNotif(canRec);
                if (mRecDel != null)
                {
                    mRecDel();
                }
                RewardManager.GetInstance().ProcessCurrency(json, true, false);
            }
        }

        /// <summary>
        /// Can be called again to switch days. It rebuilds the tabs for the new day and reopens its
        /// default tab.
        /// </summary>
        public void RefreshContentByDay(int day)
        {
            Day = day;
            InitTabs();
            OpenDefaultType();

            mBehavior.gameObject.SetActive(true);
        }


        void OpenDefaultType()
        {
            // Start is called directly so the toggle is set up before use. Setting false then true
            // forces a change into the selected state; the content is then shown explicitly.
            mTabsMap[mDefaultTabId].GetToggle().Start();
            mTabsMap[mDefaultTabId].GetToggle().Set(false);
            mTabsMap[mDefaultTabId].GetToggle().Set(true);
            ShowContentByType(mDefaultTabId);
        }
    }
}
