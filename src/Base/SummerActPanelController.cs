/*
 * Builds and drives a tabbed activity panel: the constructor wires controls and broadcasts
 * "request_activity_update", and each "refresh_activity" or "other_activity_tab_notif_update"
 * event rebuilds every tab through OnRefresh, OnInitItem and OninitSummerTab. Normal tabs come
 * from the activity data manager's event list, while summer tabs come from the static id list
 * filtered by the server's open-id list. The first toggle is then selected, and clicking a tab
 * closes the previous content through a stored close delegate before creating the new one under
 * the content parent. Closing slides both halves of the panel out and ends the UIComponent once
 * the tween finishes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Holoville.HOTween;

using ProtobufProto;

/// <summary>
/// 夏日狂欢面板
/// </summary>
namespace Base
{
	/// <summary>
	/// Holds one panel instance per LSharpBehavior; tab dictionaries, the toggle list and the sort
	/// counter are shared by all the rebuild and click methods below.
	/// </summary>
	public class SummerActPanelController
	{
		/// <summary>
		/// Key of the behavior integer read in the constructor and cast to ActThemeType_, which
		/// then selects the activity instance for every notif query.
		/// </summary>
		protected const string OTHER_ACT_TYPE_KEY = "otherActType";
		protected const string HOLIDAY_TYPE_KEY = "holidayType";

		protected int mNetPrto = 23002;

		/// <summary>
		/// Event id of the special tab in the normal list; it is inserted first in the toggle list,
		/// named with prefix 0, and its content is built from a list of discount events rather than
		/// one event.
		/// </summary>
		public const int DISCOUNT_GROUP_ID = 314159;
		private int sort = 1;

		/// <summary>
		/// Candidate summer activity ids in the order their tabs are created; OninitSummerTab adds
		/// a tab only for ids that are also in mOpenActIdList and that match a switch case.
		/// </summary>
		public static List<int> mCanOpenList;
		/// <summary>
		/// Static constructor fills the candidate list once per type load; every id is distinct,
		/// which keeps the later mSummerActTabDic.Add calls from hitting a duplicate key.
		/// </summary>
		static SummerActPanelController()
		{
			List<int> list = new List<int>();
			list.Add(1);
			list.Add(2);
			list.Add(3);
			list.Add(4);
			list.Add(6);
			list.Add(8);
			list.Add(11);
			list.Add(12);
			list.Add(13);
			list.Add(14);
			list.Add(15);
			list.Add(17);//公会伤害排行
			list.Add(18);//战力消耗
			list.Add(19);
			list.Add(21);
			mCanOpenList = list;
		}

		public static bool isBJDebug = false;
		UIAnimationAction mStartAni;
		public LSharpBehavior mBehavior;

		/// <summary>
		/// UIComponent on the behavior; calling End on it is how every path here closes the panel.
		/// </summary>
		private UIComponent root_;
		private UIScrollView mLeftScrollView;
		private UIGrid mLeftGrid;
		private GameObject mActivityTabPre;
		private GameObject mSpriteJiantou;

		private GameObject mContentParent;

		/// 普通tab
		// key是eventId
		protected Dictionary<int, ActivityTab> mTabDic;
		/// 宝匣tab
		// key是eventId
		protected Dictionary<int, ActivityTab> mSummerActTabDic;

		protected UILabel mTitleLabel;
		protected ActivityBaseContentController mCurContentController;

		/// <summary>
		/// Toggles in display order: the discount tab at index 0 if present, then normal tabs, then
		/// summer tabs; InitDefaultContent selects index 0.
		/// </summary>
		protected List<UIToggle> mTabsToggle;
		private int mNavId;
		private SystemDelegate.VoidDelegate mContentCloseDel;

		/// 其他活动的类型（老参数中的aid，Task中的groupId） 来标记使用不同策划活动的不同实例
		protected ActThemeType_ mOActType;
		/// 当前开启的活动列表
		protected List<int> mOpenActIdList;

		private UILabel mHideDefaultOpenLabel;
		private GameObject mHideDefaultOpenBox;
		private GameObject mHideDefaultOpenBoxTip;
		/// <summary>
		/// Mirrors ActivityDataManager.isCloseDefault and flips on every click of the "hide today"
		/// box.
		/// </summary>
		private bool isCloseDefault = false;
		private GameObject mObjParent;

		/// <summary>
		/// Set on the first successful rebuild so the intro animation coroutine runs only once per
		/// panel.
		/// </summary>
		private bool isInitFinish = false;
		/// <summary>
		/// Currently selected tab; a click on its own GameObject is ignored so the content is not
		/// rebuilt.
		/// </summary>
		private ActivityTab mCurTab;
		/// <summary>
		/// Set by OnEnd before the slide-out tweens finish, so OnObjEnd only ends the panel after a
		/// close request.
		/// </summary>
		private bool isDo = false;

		public SummerActPanelController()
		{
		}
		/// <summary>
		/// Toggles the "don't show today" state and persists it: when turning it on it writes
		/// today's day of month as key and value, when turning it off it writes the previous day.
		/// For example on the 15th, the first click writes "15": 15 and the second writes "14": 14.
		/// The state is also pushed to the data manager and the check mark is shown or hidden to
		/// match.
		/// </summary>
		private void DefaultOpen(GameObject go)
		{
			JsonValue IsShowDefaultJson = new JsonValue();
			int _day = DateTime.Now.Day;
			if (!isCloseDefault)
			{
				IsShowDefaultJson.Add(_day.ToString(), _day);
				isCloseDefault = true;
			}
			else
			{
				IsShowDefaultJson.Add((_day - 1).ToString(), _day - 1);
				isCloseDefault = false;
			}
			ActivityDataManager.instance.isCloseDefault = isCloseDefault;
			mHideDefaultOpenBoxTip.SetActive(isCloseDefault);
			BJUtility.WriteJsonToFile(IsShowDefaultJson,"IsShowDefaultPanel");
		}
		/// <summary>
		/// Wires controls, reads the activity type, registers refresh listeners and requests data;
		/// the tab list is built later when the refresh event arrives, not here.
		/// </summary>
		public SummerActPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIManager.GetInstance().AddUnClosePanel(behavior.gameObject);
			GameObject closeBtnObj = mBehavior.GetCtrl("activityBase_close_zone");
			GameObject closeTopUIBtnObj = mBehavior.GetCtrl("activityBaseCloseBtn");

			mHideDefaultOpenLabel = mBehavior.GetLabel("hideDefaultOpenLabel");
			mHideDefaultOpenLabel.text = LanguageManager.GetInstance().GetText("act_today_not_show");
      mHideDefaultOpenBox = mBehavior.GetCtrl("hideOtherBox");
			UIEventListener.Get(mHideDefaultOpenBox).onClick = DefaultOpen;
			mHideDefaultOpenBoxTip = mBehavior.GetCtrl("hideOtherTip");
			// The "hide today" label is shown only when the logged default-open panel id equals
			// 10058, the same id that Init stores and OnRefresh broadcasts; the check mark then
			// restores the saved state.
			if (ActivityDataManager.instance.GetLogDefOpPanelID() == 10058)
			{
				mHideDefaultOpenLabel.gameObject.SetActive(true);
				isCloseDefault = ActivityDataManager.instance.isCloseDefault;
				mHideDefaultOpenBoxTip.SetActive(isCloseDefault);
			}
			else
			{
				mHideDefaultOpenLabel.gameObject.SetActive(false);
			}
			root_ = mBehavior.GetComponent<UIComponent>();
			// When special activities are hidden the panel ends at once and returns before
			// listeners are added, the open-id list is created or Send is called.
			if (ActivityDataManager.instance.IsHideSpecAct)
			{
				root_.End();
				return;
			}

			// The integer from the behavior is cast straight to ActThemeType_ with no range check.
			int ot = mBehavior.GetInt(OTHER_ACT_TYPE_KEY);
			mOActType = (ActThemeType_)ot;
			mOpenActIdList = new List<int>();
			UIEventListener.Get(closeBtnObj).onClick = OnEnd;
			UIEventListener.Get(closeTopUIBtnObj).onClick = OnEnd;

			mLeftScrollView = mBehavior.GetCtrl("activityBase_leftScrollview").GetComponent<UIScrollView>();
			mLeftGrid = mBehavior.GetCtrl("activityBase_leftGrid").GetComponent<UIGrid>();
			mActivityTabPre = mBehavior.GetCtrl("activityBase_tab");
			mContentParent = mBehavior.GetCtrl("activityBase_ContentPos");
			mTitleLabel = mBehavior.GetLabel("activity_Title_Label");
			mObjParent = mBehavior.GetCtrl("activity_parent");
			mSpriteJiantou = mBehavior.GetCtrl("Sprite_jiantou");
			mSpriteJiantou.SetActive(false);

			mActivityTabPre.SetActive(false);
			// Both events rebuild the whole tab list through OnRefresh; OnDestroy removes the same
			// pair.
			EventNotificationCenter.GetInstance().AddListener("refresh_activity", OnRefresh);//刷新界面
			EventNotificationCenter.GetInstance().AddListener("other_activity_tab_notif_update", OnRefresh);//刷新界面

			// Asks the rest of the program for fresh activity data; the tabs appear only when a
			// refresh event comes back.
			Send();
		}
		private void NextFrame(GameObject go)
		{
		}
		private void Init()
		{
			// Only sets the nav id used by the panel; called at the start of each refresh.
			mNavId = 10058;
		}
		private void DelayRequest()
		{
			Send();
		}

		#region 各种活动tab加载
		/// <summary>
		/// Appends one summer tab per open candidate id in the order of mCanOpenList, then selects
		/// the first toggle and, on the first build only, starts the intro animation. An id that
		/// matches no case adds nothing.
		/// </summary>
		private void OninitSummerTab()
		{
			foreach (int item in mCanOpenList)
			{
				if (IsActOpen(item))
				{
					switch (item)
					{
						case (int)Operation.TURNING_DICE:
							AddTurningDiscActivityTab();
							break;
						case (int)Operation.CHARGERETURN:
							AddChargeReturnActivityTab();
							break;
						case (int)Operation.CROSS_ARENA:
							break;
						case (int)Operation.GROWBAG://成长礼包
							AddGrowGiftActivityTab();
							break;
						case (int)Operation.SOUL_CHARGE:
							AddHunxiaActivityTab();
							break;
						case (int)Operation.LUCKY_PUNCH:
							AddLuckTurningDiscActivityTab();
							break;
						case (int)Operation.MATERIAL_HAND_IN://材料上交
							AddExchangeActivityTab();
							break;
						case (int)Operation.MATERIAL_EXCHANGE://材料兑换
							AddMaterialExchangeTab();
							break;
						case (int)Operation.SLOT_MACHINE://老虎机活动
							AddSlotMachineTab();
							break;
						case (int)Operation.ACTIVITY_DAY_CHARGE://累计充值
							AddTargetChargeTotalTab();
							break;
						case (int)Operation.ACTIVITY_SINGLE_CHARGE://单笔充值
							AddChargeSingleTab();
							break;
                        case (int)Operation.GUILD_DAMAGE_RANK://公会伤害排行
                            AddGuildRankTab();
                            break;
						case (int)Operation.ACTIVITY_SPIRIT_CONSUME:
							AddConsumptionTab();
							break;
						case (int)Operation.ACTIVITY_BUY_DAY:
							AddDailyLimitBuyTab();
							break;
						case (int)Operation.ACTIVITY_BUY_TIME_LIMIT:
							AddTimeLimitBuyTab();
							break;
					}
				}
			}
			// Runs after every rebuild, so the first toggle is reopened each time the data
			// refreshes.
			InitDefaultContent();
			if (!isInitFinish)
			{
				isInitFinish = true;
				mBehavior.StartCoroutine(FirstInit());
			}

		}

		/// <summary>
		/// Slot machine tab; its notif dot is asked from the data manager for this activity type,
		/// and unlike the later Add methods its name gets no sort prefix.
		/// </summary>
		private void AddSlotMachineTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.SLOT_MACHINE, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.SLOT_MACHINE));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
		}
		/// <summary>
		/// Cumulative charge tab, built the same way as the slot machine tab, with no sort prefix
		/// on the name.
		/// </summary>
		private void AddTargetChargeTotalTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.ACTIVITY_DAY_CHARGE, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.ACTIVITY_DAY_CHARGE));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
		}
		/// <summary>
		/// Material exchange tab, same pattern with a queried notif and no name prefix.
		/// </summary>
		private void AddMaterialExchangeTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.MATERIAL_EXCHANGE, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.MATERIAL_EXCHANGE));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
		}
		/// <summary>
		/// Material hand-in tab, same pattern with a queried notif and no name prefix.
		/// </summary>
		private void AddExchangeActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.MATERIAL_HAND_IN, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.MATERIAL_HAND_IN));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
		}
		/// <summary>
		/// Single charge tab, same pattern with a queried notif and no name prefix.
		/// </summary>
		private void AddChargeSingleTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.ACTIVITY_SINGLE_CHARGE, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.ACTIVITY_SINGLE_CHARGE));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
		}


		/// <summary>
		/// Linear search in the open-id list from the data manager; false when the id is absent.
		/// </summary>
		protected bool IsActOpen(int eventId)
		{
			return mOpenActIdList.IndexOf(eventId) >= 0;
		}

		/// <summary>
		/// Soul charge tab starts with no notif dot; its name is prefixed with the running sort
		/// number, which is then advanced.
		/// </summary>
		private void AddHunxiaActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.SOUL_CHARGE, false);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			// Prefixing keeps the trailing "_id" part that OnActivityTabClicked parses, because
			// the number goes at the front of the name.
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}

		/// <summary>
		/// Charge return tab with no notif dot and a sort prefix.
		/// </summary>
		private void AddChargeReturnActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.CHARGERETURN, false);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}

		/// <summary>
		/// Grow gift tab with a queried notif dot and a sort prefix.
		/// </summary>
		private void AddGrowGiftActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.GROWBAG, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.GROWBAG));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}

		/// <summary>
		/// Turning dice tab with a queried notif dot and a sort prefix.
		/// </summary>
		private void AddTurningDiscActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.TURNING_DICE, ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.TURNING_DICE));
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}

        /// <summary>
        /// Guild damage rank tab with no notif dot and a sort prefix.
        /// </summary>
        private void AddGuildRankTab()
        {
            ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.GUILD_DAMAGE_RANK, false);
            tabInfo.isSummerAct = true;
            ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
            mSummerActTabDic.Add(tabInfo.tabId, tab);
            mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
            tab.GetGameObject().name = sort + tab.GetGameObject().name;
            sort++;
        }

		/// <summary>
		/// Consumption tab with no notif dot and a sort prefix.
		/// </summary>
		private void AddConsumptionTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.ACTIVITY_SPIRIT_CONSUME, false);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}
		/// <summary>
		/// Daily limit buy tab; its dot comes from the data manager's isDailyBuyTip flag, which
		/// OpenSummerActContent clears when the tab is opened.
		/// </summary>
		private void AddDailyLimitBuyTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.ACTIVITY_BUY_DAY,ActivityDataManager.instance.isDailyBuyTip);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = 13 + tab.GetGameObject().name;//单笔限时一直是第13个位置
			// The counter still advances even though the prefix here is fixed, so later tabs keep
			// unique numbers.
			sort++;
		}
		/// <summary>
		/// Time limit buy tab; its dot comes from isTimeBuyTip, cleared when the tab is opened, and
		/// it uses the same fixed prefix as the daily buy tab.
		/// </summary>
		private void AddTimeLimitBuyTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.ACTIVITY_BUY_TIME_LIMIT,ActivityDataManager.instance.isTimeBuyTip);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = 13 + tab.GetGameObject().name;//单笔限时一直是第13个位置
			sort++;
		}

		/// <summary>
		/// Lucky punch tab with no notif dot and a sort prefix.
		/// </summary>
		private void AddLuckTurningDiscActivityTab()
		{
			ActivityTabInfo tabInfo = new ActivityTabInfo((int)Operation.LUCKY_PUNCH, false);
			tabInfo.isSummerAct = true;
			ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
			mSummerActTabDic.Add(tabInfo.tabId, tab);
			mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
			tab.GetGameObject().name = sort + tab.GetGameObject().name;
			sort++;
		}
		#endregion
		/// <summary>
		/// Callback handed to content controllers so they can update a summer tab's dot; ids
		/// without a summer tab are ignored.
		/// </summary>
		private void RefreshTabState(bool isNotif, int eventId)
		{
			if (mSummerActTabDic.ContainsKey(eventId))
			{
				mSummerActTabDic[eventId].SetNotif(isNotif);
				// When the dot goes off, the activity is also marked as received for the current
				// activity type in the data manager.
				if (!isNotif)
				{
					ActivityDataManager.instance.SetOtherActReceive((int)mOActType, eventId);
				}
			}
		}

		/// <summary>
		/// Rebuilds every tab from scratch: new dictionaries, a cleared toggle list and grid,
		/// normal tabs from AllTimeActDataList, then the open-id list and the summer tabs. It is
		/// also called by OpenContent when a tab's data has vanished.
		/// </summary>
		private void OnInitItem()
		{
			List<ActivityEventData> dataList = ActivityDataManager.instance.AllTimeActDataList;
			mTabDic = new Dictionary<int, ActivityTab>();
			mSummerActTabDic = new Dictionary<int, ActivityTab>();
			// The list is reused across rebuilds, so stale toggles from the destroyed tabs must be
			// cleared here.
			if (mTabsToggle == null)
			{
				mTabsToggle = new List<UIToggle>();
			}
			else
			{
				mTabsToggle.Clear();
			}

			// Destroys the previous tab objects before new ones are created under the same grid.
			BJUtility.ClearChild(mLeftGrid.gameObject);
			// Normal tabs are numbered first and summer tabs continue the same counter; for
			// example three normal tabs get 11, 12 and 13, and the first prefixed summer tab gets
			// 14.
			sort = 11;//Summer从11开始编号
			foreach (ActivityEventData item in dataList)
			{
				ActivityTabInfo tabInfo = new ActivityTabInfo(item);
				// A repeated tab id creates no second tab; it only refreshes the existing one when
				// the new entry carries a notif, so a dot set by any duplicate stays on.
				if (mTabDic.ContainsKey(tabInfo.tabId))
				{
					if (tabInfo.isNotif)
					{
						mTabDic[tabInfo.tabId].Refresh(tabInfo);
					}
				}
				else
				{
					ActivityTab tab = ActivityTab.Create(tabInfo, mActivityTabPre, mLeftGrid.gameObject, OnActivityTabClicked);
					mTabDic.Add(tabInfo.tabId, tab);
					// The discount tab goes to the front of the toggle list so it becomes the
					// default selection, and its name prefix 0 does not consume a sort number.
					if (tabInfo.tabId == DISCOUNT_GROUP_ID)//特殊活动
					{
						mTabsToggle.Insert(0, tab.GetGameObject().GetComponent<UIToggle>());
						tab.GetGameObject().name = 0 + tab.GetGameObject().name;

					}
					else
					{
						mTabsToggle.Add(tab.GetGameObject().GetComponent<UIToggle>());
						tab.GetGameObject().name = sort + tab.GetGameObject().name;
						sort++;
					}
				}
			}

			// Fetched after the normal tabs and before OninitSummerTab, which filters candidates
			// against it.
			mOpenActIdList = ActivityDataManager.instance.GetOpenActIdList();
			OninitSummerTab();
		}


		/// <summary>
		/// Intro animation: fades in the background, repositions the grid and animates the tab list
		/// left to right, showing the arrow sprite when that animation finishes.
		/// </summary>
		private System.Collections.IEnumerator FirstInit()
		{
			TweenAlpha t = mBehavior.GetCtrl("activityBase_bg").AddComponentIfNull<TweenAlpha>();
			t.enabled = true;
			t.PlayForward();

			mLeftGrid.repositionNow = true;
			UIListItemAnim listAnim = mLeftGrid.gameObject.AddComponentIfNull<UIListItemAnim>();
			listAnim.dir = direction.leftToRight;
			listAnim.SetFinishDel(SetJiantouState);

			// Each numeric yield in a Unity coroutine waits one frame, so the right-side tween
			// starts two frames later.
			yield return 1;
			yield return 1;

			TweenPosition tween2 = mBehavior.GetCtrl("activityBase_right").GetComponent<TweenPosition>();
			tween2.PlayForward();

			// A refresh that produced no tabs at all closes the panel.
			if (mTabDic.Count == 0 && mSummerActTabDic.Count == 0)
			{
				EndObj();
			}

		}
		/// <summary>
		/// Handler for both refresh events: clears this panel's UI notif, resets the nav id and
		/// rebuilds every tab.
		/// </summary>
		private void OnRefresh()
		{
			EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10058, false);
			Init();
			OnInitItem();
		}

		/// <summary>
		/// Calls the stored close delegate once and forgets it, and drops the current content
		/// controller, so only one content view is alive at a time.
		/// </summary>
		private void CleanLastContent()
		{
			if (mContentCloseDel != null)
			{
				mContentCloseDel();
				mContentCloseDel = null;
			}
			if (mCurContentController != null)
			{
				mCurContentController = null;
			}
		}

		/// <summary>
		/// Selects a tab and opens its content; ignores null and the already selected tab.
		/// </summary>
		private void OnActivityTabClicked(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			if (mCurTab != null && mCurTab.GetGameObject() == go)
			{
				return;
			}
			// The event id is the text after the last underscore of the tab's name; for example a
			// name ending in "_314159" gives 314159, and a name without a numeric tail makes
			// int.Parse throw.
			int selID = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

			if (mCurTab != null)
			{
				mCurTab.Select(false);
			}
			mCurTab = BaseBehavior.GetControllerObj<ActivityTab>(go);

			mCurTab.Select(true);
			// Summer tabs and normal tabs use separate content builders because their ids come
			// from different sources.
			if (mCurTab.mData.isSummerAct)
			{
				OpenSummerActContent(selID);
			}
			else
			{
				OpenContent(selID);
			}
		}

		/// <summary>
		/// Selects the first toggle and opens its content; with no toggles nothing is selected.
		/// </summary>
		protected void InitDefaultContent()
		{
			if (mTabsToggle.Count > 0)
			{
				// Start is called before value is set, before the toggle is activated.
				mTabsToggle[0].Start();
				mTabsToggle[0].value = true;
			}
			else
			{
				return;
			}
			OnActivityTabClicked(mTabsToggle[0].gameObject);
		}
		private void SetJiantouState()
		{
		    mSpriteJiantou.SetActive(true);
		}

		/// <summary>
		/// from server
		/// </summary>
		/// <param name="eventId"></param>
		protected void OpenSummerActContent(int eventId)
		{

			// Closes whatever content is shown before building the new one.
			CleanLastContent();

			// Each case creates the content under the content parent, stores its Close for the
			// next CleanLastContent, sets the title and adjusts panel depth relative to this
			// panel's UIPanel depth; several cases also reset the tab's dot. The indexing into
			// mSummerActTabDic relies on the clicked tab having been created for that id.
			switch (eventId)
			{
				case (int)Operation.SOUL_CHARGE:
					SummerSoulsBoxContentCtrl soulBoxCtl = SummerSoulsBoxContentCtrl.Create(mContentParent);
					mContentCloseDel = soulBoxCtl.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct6"));
					NGUIUtility.AdjustPanelDepth(soulBoxCtl.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
					break;
				case (int)Operation.CHARGERETURN:
					SummerChargeReturnContentCtrl cngRtnCtrl = SummerChargeReturnContentCtrl.Create(mContentParent);
					mContentCloseDel = cngRtnCtrl.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct2"));
					NGUIUtility.AdjustPanelDepth(cngRtnCtrl.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
					break;
				case (int)Operation.TURNING_DICE:
					TurningDiscPanelController turnDiscCtrl = TurningDiscPanelController.Create(mContentParent, RefreshTabState);
					mContentCloseDel = turnDiscCtrl.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct3"));
					NGUIUtility.AdjustPanelDepth(turnDiscCtrl.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
					break;
				case (int)Operation.GROWBAG:
					SummerGrowBagContentCtrl summerBagCtrl = SummerGrowBagContentCtrl.Create(mContentParent, RefreshTabState);
					mContentCloseDel = summerBagCtrl.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct4"));
					NGUIUtility.AdjustPanelDepth(summerBagCtrl.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
					break;
				case (int)Operation.LUCKY_PUNCH:
					LuckyTurningPanelController luckyTurnCtr = LuckyTurningPanelController.Create(mContentParent, null);
					mContentCloseDel = luckyTurnCtr.Close;
                    mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct3"));
					NGUIUtility.AdjustPanelDepth(luckyTurnCtr.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
					break;
				case (int)Operation.MATERIAL_HAND_IN://材料上交
					MetialExchangePanelController metExchangeCtr = MetialExchangePanelController.Create(mContentParent, false, RefreshTabState);
					mContentCloseDel = metExchangeCtr.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct14"));
					// Opening hand-in clears its dot directly, while exchange below re-queries the
					// data manager instead.
					mSummerActTabDic[(int)Operation.MATERIAL_HAND_IN].SetNotif(false);
					NGUIUtility.AdjustPanelDepth(metExchangeCtr.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, false);
					break;
				case (int)Operation.MATERIAL_EXCHANGE://材料兑换
					MetialExchangePanelController metialExchg = MetialExchangePanelController.Create(mContentParent, true, RefreshTabState);
					mContentCloseDel = metialExchg.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct13"));
					mSummerActTabDic[(int)Operation.MATERIAL_EXCHANGE].SetNotif(ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.MATERIAL_EXCHANGE));
					NGUIUtility.AdjustPanelDepth(metialExchg.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, false);
					break;
				case (int)Operation.SLOT_MACHINE://老虎机活动
					OneArmBanditController slotMachineCtr = OneArmBanditController.Create(mContentParent, RefreshTabState);
					mContentCloseDel = slotMachineCtr.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct11"));
					mSummerActTabDic[(int)Operation.SLOT_MACHINE].SetNotif(false);
					NGUIUtility.AdjustPanelDepth(slotMachineCtr.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, false);
					break;
				case (int)Operation.ACTIVITY_DAY_CHARGE://累计大妖充值活动
					SummerDayChargeContentControl mDayChargeCtr = SummerDayChargeContentControl.Create(mContentParent, RefreshTabState);
					mContentCloseDel = mDayChargeCtr.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct12"));
					mSummerActTabDic[(int)Operation.ACTIVITY_DAY_CHARGE].SetNotif(ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.ACTIVITY_DAY_CHARGE));
					NGUIUtility.AdjustPanelDepth(mDayChargeCtr.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, false);
					break;
				case (int)Operation.ACTIVITY_SINGLE_CHARGE://单笔充值
					ActivityContentController mSingleChargeCtr = ActivityContentController.Create(mContentParent,RefreshTabState);
					mContentCloseDel = mSingleChargeCtr.Close;
					mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct15"));
					mSummerActTabDic[(int)Operation.ACTIVITY_SINGLE_CHARGE].SetNotif(ActivityDataManager.instance.IsOtherEvenitNotif((int)mOActType, (int)Operation.ACTIVITY_SINGLE_CHARGE));
					NGUIUtility.AdjustPanelDepth(mSingleChargeCtr.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, false);
					break;
            case (int)Operation.GUILD_DAMAGE_RANK://公会伤害排行
                GuildRankActCtr mguild = GuildRankActCtr.Create(mContentParent);
                mContentCloseDel = mguild.Close;
				mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct17"));
                mSummerActTabDic[(int)Operation.GUILD_DAMAGE_RANK].SetNotif(false);
                NGUIUtility.AdjustPanelDepth(mguild.gameObject, mBehavior.GetComponent<UIPanel>().depth, false);
                break;
			case (int)Operation.ACTIVITY_SPIRIT_CONSUME:
				ConsumptionRankActCtr mConsumptionCtr = ConsumptionRankActCtr.Create(mContentParent);
				mContentCloseDel = mConsumptionCtr.Close;
				mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct18"));
				mSummerActTabDic[(int)Operation.ACTIVITY_SPIRIT_CONSUME].SetNotif(false);
				NGUIUtility.AdjustPanelDepth(mConsumptionCtr.gameObject, mBehavior.GetComponent<UIPanel>().depth, false);
				break;
			case (int)Operation.ACTIVITY_BUY_DAY://每日购买
				DailyLimitBuyActCtr mDailyBuyActCtr = DailyLimitBuyActCtr.Create(mContentParent);
				mContentCloseDel = mDailyBuyActCtr.Close;
				mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct19"));
				mSummerActTabDic[(int)Operation.ACTIVITY_BUY_DAY].SetNotif(false);
				// Clearing the flag keeps the dot off when the tabs are rebuilt, because
				// AddDailyLimitBuyTab reads this flag.
				ActivityDataManager.instance.isDailyBuyTip = false;
				NGUIUtility.AdjustPanelDepth(mDailyBuyActCtr.gameObject, mBehavior.GetComponent<UIPanel>().depth, false);
				break;
			case (int)Operation.ACTIVITY_BUY_TIME_LIMIT://限时购买
				TimeLimitBuyActCtr mTimeLimitBuyActCtr = TimeLimitBuyActCtr.Create(mContentParent);
				mContentCloseDel = mTimeLimitBuyActCtr.Close;
				mTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("other_act_tab_name_summerAct21"));
				ActivityDataManager.instance.isTimeBuyTip = false;
				mSummerActTabDic[(int)Operation.ACTIVITY_BUY_TIME_LIMIT].SetNotif(false);
				NGUIUtility.AdjustPanelDepth(mTimeLimitBuyActCtr.gameObject, mBehavior.GetComponent<UIPanel>().depth, false);
				break;
			default:
					break;
			}
			// CleanLastContent has just nulled mCurContentController and no case above sets it, so
			// the close delegate set in the switch is kept.
			if (mCurContentController != null)
			{
				mContentCloseDel = mCurContentController.OnClose;
			}
		}

		/// <summary>
		/// from server
		/// </summary>
		/// <param name="eventId"></param>
		protected void OpenContent(int eventId)
		{

			// Builds content for normal tabs; a missing event or an empty discount list makes the
			// panel rebuild its tabs instead of opening anything.
			CleanLastContent();

			// The discount tab shows all events of the discount receive type in one view.
			if (eventId == DISCOUNT_GROUP_ID)
			{
				List<ActivityEventData> dataList = ActivityDataManager.instance.GetDataListByRecType((int)RecType.DiscountAct);
				// An empty or null list means the tab is stale, so the tabs are rebuilt, which
				// also reselects the first toggle.
				if (dataList == null || dataList.Count == 0)
				{
					OnInitItem();
					return;
				}
				mTitleLabel.text = LanguageManager.GetInstance().GetText(mTabDic[eventId].mData.tabName);
				mCurContentController = ActivityDisountTypeControl.Create(dataList, mContentParent, "ActivityDescriptTypeContentObj");
				NGUIUtility.AdjustPanelDepth(mCurContentController.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
			}
			else
			{
				// A null result means the event ended or was removed since the tabs were built.
				ActivityEventData data = ActivityDataManager.instance.GetDataByEventId(eventId);
				if (data == null)
				{
					OnInitItem();
					return;
				}
				mTitleLabel.text = LanguageManager.GetInstance().GetText(mTabDic[eventId].mData.tabName);
				mCurContentController = ActivityBaseContentController.Create(data, mContentParent, "ActivityProgressTypeContentObj", ContentActEndCallBack, GetRewardCallBack);
				
				NGUIUtility.AdjustPanelDepth(mCurContentController.GetGameObject(), mBehavior.GetComponent<UIPanel>().depth, true);
			}
			if (mCurContentController != null)
			{
				mContentCloseDel = mCurContentController.OnClose;
			}
		}
		/// <summary>
		/// Called by a content view when its activity ends: shows a tip, closes that content and
		/// asks for new data, which leads to a rebuild through the refresh event.
		/// </summary>
		protected void ContentActEndCallBack(int eventId)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("activity_end_tip"), true);
			mCurContentController.OnClose();
			Send();
		}
		/// <summary>
		/// Called after a reward is claimed to set the tab's dot from whether any reward can still
		/// be received; ids without a normal tab are ignored.
		/// </summary>
		protected void GetRewardCallBack(int eventId)
		{
			ActivityEventData data = ActivityDataManager.instance.GetDataByEventId(eventId);
			if (mTabDic.ContainsKey(eventId))
			{
				mTabDic[eventId].SetNotif(data.IsAtLeastOneCanReceive());
			}
		}


		/// <summary>
		/// Broadcasts the data request that the constructor and the end callback rely on.
		/// </summary>
		private void Send()
		{
			EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
		}
		private void UpdateDataRequest()
		{
			TaskManager.CreateTask(UpdateDataRequestDelay()).Start();
		}
		private System.Collections.IEnumerator UpdateDataRequestDelay()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			EventNotificationCenter.GetInstance().Broadcast("request_activity_update");

			yield break;
		}
			
		private bool IsCardTabNotif()
		{
			if (VipManager.GetInstance().CanReciveCard(CardType.monthCard) ||
				VipManager.GetInstance().CanReciveCard(CardType.finalCard))
			{
				return true;
			}
			return false;
		}
		#region 动画

		/// <summary>
		/// Slides the object by val on the x axis over 0.4 seconds and calls OnObjEnd when done.
		/// </summary>
		void OnCkObjBegin(GameObject go, float val)
		{
			Vector3 pos = go.gameObject.transform.localPosition;
			HOTween.To(go.gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(pos.x + val, pos.y, pos.z)).OnComplete(OnObjEnd)).Play();
		}
		void OnObjEnd()
		{
			
			// Tween completion ends the panel only after OnEnd has set isDo.
			if (!isDo) return;
			EndObj();
		}
		void EndObj()
		{
			root_.End();
		}

		/// <summary>
		/// Close handler for both close buttons: slides the left part by -409 and the right part by
		/// 1551, then ends the panel when the tweens complete.
		/// </summary>
		public void OnEnd(GameObject obj)
		{
			OnCkObjBegin(mBehavior.GetCtrl("activityBase_left"), -409);
			// Set before the tweens complete, so their completion callbacks see it as true.
			isDo = true;
			OnCkObjBegin(mBehavior.GetCtrl("activityBase_right"), 1551);
		}
		#endregion


		/// <summary>
		/// 清理进入标记
		/// </summary>
		private void RefreshEnterNotif()
		{
			ActivityDataManager.instance.RefresnBtn(ActivityType.normal);
		}

		/// <summary>
		/// Clears the entry marker for normal activities and removes the two listeners added in the
		/// constructor.
		/// </summary>
		public void OnDestroy()
		{
			RefreshEnterNotif();
			EventNotificationCenter.GetInstance().RemoveListener("refresh_activity", OnRefresh);
			EventNotificationCenter.GetInstance().RemoveListener("other_activity_tab_notif_update", OnRefresh);
		}
	}
}
