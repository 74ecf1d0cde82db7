/*
 * Plays the game's event screens from the outside. Each test begins with Start or LogIn, clicks UI
 * paths or sends OnClick, OnPress and OnDrag messages, then polls frames with World.FramesUntil
 * until a view, label or count changes. Results are read from label texts, activeSelf flags and
 * KnapsackManager item counts, and some tests also check the ActivityDataManager and
 * EventNotificationCenter singletons. Paths are joined from the constants below, so renaming a
 * child object breaks every test whose path passes through it. Every wait is asserted, so a state
 * that never arrives fails the test rather than being passed over.
 */
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class ActivityTests
{
    /// <summary>
    /// Prefixes end in '/' so that appending a child's name gives a full GameObject.Find path. ACT
    /// has no trailing slash, so paths built on it add '/' themselves, as TABS and CONTENT do.
    /// </summary>
    private const string PANELS = "UIRoot/Camera2D/Anchor/";
    private const string BASE = "DragonMainScene/Container/BasePanel/";
    private const string ACT = PANELS + "SummerActPanel";
    private const string TABS = ACT + "/activityBase_left/activityBase_leftScrollview/activityBase_leftGrid/";
    private const string CONTENT = ACT + "/activityBase_right/activity_parent/activityBase_ContentPos/";

    // The program started, its managers loaded and fed the player's profile as the login does.
    private static void Start(string profile)
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        int progress = 0;
        // LoadConfigs runs as a coroutine on the module manager and reports progress through the
        // callback. The wait holds until it reports 100, so the broadcast below reaches managers
        // whose configs have finished loading.
        GameModuleManager.GetInstance().StartCoroutine(GameModuleManager.GetInstance().LoadConfigs(value => progress = value));
        Assert.True(World.FramesUntil(() => progress == 100));
        // The profile string is parsed to a JsonValue first. TimedEvents passes "{}", so that
        // broadcast carries an empty object.
        EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", JsonUtility.ToObject(profile));
    }

    // Logged in; the role's profile opens the events panel at entry, its last tab (the souls box) made.
    private static void LogIn()
    {
        HeroWorld.LogIn();
        // Later tests read the tab grid as soon as LogIn returns, so this tab existing is the sign
        // that the grid is ready.
        Assert.True(World.FramesUntil(() => GameObject.Find(TABS + "15activityTab_6") != null));
    }

    // The events panel's tab of that name clicked; the content view it opens.
    private static Transform OpenTab(string tab, string view)
    {
        Player.Click(TABS + tab);
        // The wait is on the view's path, not the tab's, so the Find that follows returns the
        // opened content and cannot be null.
        Assert.True(World.FramesUntil(() => GameObject.Find(CONTENT + view) != null));
        return GameObject.Find(CONTENT + view).transform;
    }

    private static string Text(Transform root, string path)
    {
        // If the path is missing, Find returns null and GetComponent throws, so the test fails at
        // the lookup rather than at a later assert.
        return root.Find(path).GetComponent<UILabel>().text;
    }

    private static bool Shown(string path, string child)
    {
        // activeSelf reads the child's own flag, so a child set active under a hidden parent still
        // counts as shown.
        return GameObject.Find(path).transform.Find(child).gameObject.activeSelf;
    }

    private static void Click(Transform button)
    {
        // Sends OnClick straight to a Transform the test already holds, such as rows picked by
        // index that have no fixed path for Player.Click.
        button.SendMessage("OnClick");
    }

    // The weak tip with that text shows (tips queue one after another).
    private static bool Tip(string text)
    {
        // Each frame checks both that the panel exists and that its label matches exactly, so a
        // tip with other text does not end the wait.
        return World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null && Player.Text("WeakTipPanel/weaktip_text_label") == text);
    }

    private static int Num(int type)
    {
        // Item counts by type; the tests keep Num(1001) as gold and Num(1002) as diamonds.
        return KnapsackManager.GetInstance().GetItemNum(type);
    }

    [Fact]
    public void AnEventsReachedTargetIsClaimedOnceAndTheServerKeepsIt()
    {
        LogIn();
        Transform rows = GameObject.Find(CONTENT + "ActivityProgressTypeContentObj/activityContentGrid").transform;
        // Row 1 of the grid shows target "3-0" and is the one claimed below; row 2's button is
        // hidden before any claim.
        Assert.Equal("3-0", Text(rows.GetChild(1), "targetLabel"));
        Assert.False(rows.GetChild(2).Find("receiveBtn").gameObject.activeSelf);
        int gold = Num(1001);
        Click(rows.GetChild(1).Find("receiveBtn"));
        // The button hiding marks the claim as done; the gold check after it expects exactly 20
        // more of 1001.
        Assert.True(World.FramesUntil(() => !rows.GetChild(1).Find("receiveBtn").gameObject.activeSelf));
        Assert.Equal(gold + 20, Num(1001));

        // Refetching proves the claim was stored beyond the UI: the claimed grid row 1 matches
        // ItemLst[1], and target id 2 must then appear in receivedId.
        EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
        Assert.True(World.FramesUntil(() => ActivityDataManager.instance.GetDataByEventId(1).receivedId.Contains(2)));
        Assert.Equal(ActRecStateType.cantReceive_received, ActivityDataManager.instance.GetDataByEventId(1).ItemLst[1].recState);
    }

    [Fact]
    public void TimedEventsShowTheirTargetsAndTheExtraInfoItsPurchases()
    {
        // Starts without the login, so no panel opens and the event list is requested by
        // broadcasting request_activity_update directly.
        Start("{}");
        EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
        Assert.True(World.FramesUntil(() => ActivityDataManager.instance.AllTimeActDataList.Count == 2));
        ActivityEventData topUp = ActivityDataManager.instance.GetDataByEventId(1);
        Assert.Equal("Top-up Days", topUp.eventName);
        Assert.Equal(ActivityStateType.begin, topUp.GetActivityState());
        // Event 1's three targets cover the claim states in order: already taken, claimable, not
        // reached.
        Assert.Equal(ActRecStateType.cantReceive_received, topUp.ItemLst[0].recState);
        Assert.Equal(ActRecStateType.canReceive, topUp.ItemLst[1].recState);
        Assert.Equal(ActRecStateType.cantReceive_noReach, topUp.ItemLst[2].recState);
        // The only canReceive item is ItemLst[1], while the asserted targetIndex is 2; the reached
        // count of 2 covers items 0 and 1.
        Assert.Equal(2, topUp.GetMinCanReceiveData().targetIndex);
        Assert.Equal(2, topUp.GetReachTargetNum());
        // No name in the player's language: the config's title; rewards only after the event's end.
        ActivityEventData lucky = ActivityDataManager.instance.GetDataByEventId(2);
        Assert.Equal("Lucky Days", lucky.eventName);
        Assert.Equal(ActRecStateType.cantReceive_waitTime, lucky.ItemLst[0].recState);
        // The list is compared in order, so a change in ordering fails here even if the same ids
        // are present.
        Assert.Equal(new[] { 4, 5, 6, 2, 11, 12, 15, 21, 18 }, ActivityDataManager.instance.GetOpenActIdList());

        // Built directly from JSON rather than fetched. The missing growth-fund key gives an empty
        // list, and the two-entry recv array gives a count of 2.
        ActivityExtraInfo extra = new ActivityExtraInfo(JsonUtility.ToObject("{\"totalLoginCount\": 4, \"newPlayerRewardRecvStat\": [1, 2]}"));
        Assert.Equal(4, extra.TotalLoginCount);
        Assert.Equal(2, extra.LoginRewaradRecState.Count);
        Assert.Empty(extra.GrowthFundRewaradRecState);
        // The value is waited on over frames rather than read at once. Neither 37 nor the [1, 2]
        // buy states appear in the JSON above, so they come from somewhere else.
        Assert.True(World.FramesUntil(() => extra.EveryBodyBuyCount == 37));
        Assert.Equal(new System.Collections.Generic.List<int> { 1, 2 }, extra.EveryBodyBuyRecState);
    }

    [Fact]
    public void TheEventsButtonOpensTheTabsWhoseContentsSwitchAndTheCloseButtonSlidesItAway()
    {
        LogIn();
        // The panel opens by itself at login, so it is closed first; reopening it from the button
        // is what this test checks.
        Player.Click(ACT + "/activityBase_right/activityBaseCloseBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(ACT) == null));
        bool? dot = null;
        // The listener keeps the last flag sent for id 10058 and leaves dot unchanged for other
        // ids. dot stays null until such a notice arrives, so dot.Value below throws and fails the
        // test if none was sent.
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", (id, on) => dot = id == 10058 ? on : dot);
        Player.Click(BASE + "LeftTable/10058");
        Assert.True(World.FramesUntil(() => GameObject.Find(ACT + "/activityBase_left/Sprite_jiantou") != null));
        Transform tabs = GameObject.Find(TABS).transform;
        // Ten tab labels in the grid's child order, so moving a tab fails this check as well.
        Assert.Equal(new[] { "Top-up Days", "Lucky Days", "Charge Return", "Grow Bag", "Souls Box", "Prize Lever", "Top-up Rewards", "Single Top-up", "Spending Rank", "Limited Offers" },
            Enumerable.Range(0, tabs.childCount).Select(i => Text(tabs.GetChild(i), "tabNameLabel")));
        Assert.False(dot.Value);
        // The first tab is chosen; another shows its own content and title, the chosen one again keeps it.
        Assert.True(tabs.GetChild(0).Find("tabSelect").gameObject.activeSelf);
        Transform bag = OpenTab("14activityTab_4", "SummerGrowBagContentObj");
        Assert.Equal("Grow Bag", Player.Text(ACT + "/activityBase_right/activity_Title_Label"));
        Assert.False(tabs.GetChild(0).Find("tabSelect").gameObject.activeSelf);
        // Only the opened view sits under the content anchor, so the first tab's content is not
        // kept next to it.
        Assert.Equal(1, bag.parent.childCount);
        // Clicking the already chosen tab and letting two frames pass must leave the same
        // instance, checked with Assert.Same rather than by name.
        Player.Click(TABS + "14activityTab_4");
        World.Frames(2);
        Assert.Same(bag, GameObject.Find(CONTENT + "SummerGrowBagContentObj").transform);
        Player.Click(ACT + "/activityBase_right/activityBaseCloseBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(ACT) == null));
    }

    [Fact]
    public void TheDefaultPanelOffersToSkipTodayAndStaysShutWhenHidden()
    {
        LogIn();
        Transform box = GameObject.Find(ACT + "/activityBase_right/hideOtherBox").transform;
        Assert.Equal("Don't show today", Text(box, "hideDefaultOpenLabel"));
        // The first click writes today's day of the month as a key in the IsShowDefaultPanel file.
        // The second click turns the tip off, yet isCloseDefault stays false.
        Player.Click(ACT + "/activityBase_right/hideOtherBox");
        Assert.True(box.Find("hideOtherTip").gameObject.activeSelf);
        Assert.True(BJUtility.ReadJsonFromFile("IsShowDefaultPanel").HasKey(System.DateTime.Now.Day.ToString()));
        Player.Click(ACT + "/activityBase_right/hideOtherBox");
        Assert.False(box.Find("hideOtherTip").gameObject.activeSelf);
        Assert.False(ActivityDataManager.instance.isCloseDefault);
        // box.parent.parent is SummerActPanel itself (hideOtherBox sits under activityBase_right,
        // which sits under the panel), so the whole panel is destroyed; one frame lets that happen
        // before the button is tried.
        Object.Destroy(box.parent.parent.gameObject);
        World.Frames(1);

        // With IsHideSpecAct set, the button opens nothing even after ten frames.
        ActivityDataManager.instance.IsHideSpecAct = true;
        Player.Click(BASE + "LeftTable/10058");
        World.Frames(10);
        Assert.Null(GameObject.Find(ACT));
    }

    [Fact]
    public void TheGrowBagTakesItsCostAndTheSoulsBoxSellsOneOfItsPrizes()
    {
        LogIn();
        Transform bag = OpenTab("14activityTab_4", "SummerGrowBagContentObj");
        // diamonds is read only after the bag is bought, so the day-one claim below is checked as
        // exactly +40.
        Assert.Equal("98", Text(bag, "activityContentCostValue"));
        Click(bag.Find("activityContentBuyBtnAble"));
        Assert.True(World.FramesUntil(() => bag.Find("activityContentBuyBtnBuyed").gameObject.activeSelf));
        int diamonds = Num(1002);
        Transform day1 = bag.Find("activityContentScrollview/activityContentGrid").GetChild(0);
        // Clicking the first day's row claims it; its unable sprite showing marks it as taken.
        Click(day1);
        Assert.True(World.FramesUntil(() => day1.Find("itemUnAbleSprite").gameObject.activeSelf));
        Assert.Equal(diamonds + 40, Num(1002));

        // The server took the bag's 98 of the role's 100: 42 left pay one box of 30, not two.
        Transform box = OpenTab("15activityTab_6", "SummerSoulsBoxContentObj");
        Assert.True(World.FramesUntil(() => box.Find("activityContentBuyBtnAble").gameObject.activeSelf));
        Assert.Equal("VIP 0 can buy", Text(box, "souls_box_buy_des"));
        Click(box.Find("activityContentBuyBtnAble"));
        // Its prize is one of the three shown (a diamond among them).
        Assert.True(World.FramesUntil(() => Num(1002) <= diamonds + 40 - 29));
        Click(box.Find("activityContentBuyBtnAble"));
        Assert.True(Tip("Not enough items."));
    }

    [Fact]
    public void TheChargeTabsShowTheChargedAmountAndClaimTheReachedTarget()
    {
        LogIn();
        Transform total = OpenTab("activityTab_12", "SummerDayChargeContentObj");
        Transform grid = total.Find("targetGrid");
        // The target rows are built after the view opens, so the grid is waited on before its rows
        // are read.
        Assert.True(World.FramesUntil(() => grid.childCount == 2));
        Assert.Equal("300", Text(total, "valueLabel"));
        Assert.Equal("Gold x100", Text(grid.GetChild(0), "rewardLabel"));
        Assert.False(grid.GetChild(1).Find("receiveBtn").gameObject.activeSelf);
        // The tab's dot is on while the first target is claimable and off once it has been taken.
        Assert.True(Shown(TABS + "activityTab_12", "tabNotif"));
        int gold = Num(1001);
        Click(grid.GetChild(0).Find("receiveBtn"));
        Assert.True(World.FramesUntil(() => grid.GetChild(0).Find("receivedSprite").gameObject.activeSelf));
        Assert.Equal(gold + 100, Num(1001));
        Assert.False(Shown(TABS + "activityTab_12", "tabNotif"));

        Transform single = OpenTab("activityTab_15", "ActivitySingleChargeContentObj");
        // The single top-up view is checked only for its second row's reward label.
        Assert.True(World.FramesUntil(() => single.Find("targetGrid").childCount == 2));
        Assert.Equal("Diamond x30", Text(single.Find("targetGrid").GetChild(1), "rewardLabel"));
        Transform back = OpenTab("13activityTab_2", "SummerChargeReturnContentObj");
        // The charge-return view shows the same 300 charged as the total tab, with 60 to be
        // returned at the end.
        Assert.True(World.FramesUntil(() => Text(back, "chargeLabel") == "Charged: 300"));
        Assert.Equal("Returned at the end: 60", Text(back, "returnLabel"));
    }

    [Fact]
    public void ThePrizeLeverPullsOnceADragAlongItAndAgainOnceItsPrizeShows()
    {
        LogIn();
        Transform slot = OpenTab("activityTab_11", "OneArmBanditPanel");
        // The cost label filling in is the sign that the slot view is ready.
        Assert.True(World.FramesUntil(() => Text(slot, "costLabel") == "10"));
        GameObject lever = slot.Find("arm").gameObject;
        int diamonds = Num(1002);
        // One press, a mostly sideways drag, then two drags of 20 along y make up the first pull.
        lever.SendMessage("OnPress", true);
        lever.SendMessage("OnDrag", new Vector2(30, 5));
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        // Pulled again before the prize shows: nothing.
        lever.SendMessage("OnPress", true);
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        Assert.True(World.FramesUntil(() => Text(slot, "prizeLabel") != string.Empty));
        Assert.Contains(Text(slot, "prizeLabel"), new[] { "Gold x100", "Gold x300", "Stamina x10" });
        // Only one cost of 10 is taken, which shows the early second pull was ignored.
        Assert.Equal(diamonds - 10, Num(1002));

        // The lever swings down and back, and frees a second after the prize shows.
        World.Frames(90);
        // After 90 frames the lever's local x angle is 20 degrees, compared to one decimal place.
        Assert.Equal(20f, lever.transform.localRotation.eulerAngles.x, 1);
        lever.SendMessage("OnPress", true);
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        // A new pull now costs another 10, making diamonds - 20 in all.
        Assert.True(World.FramesUntil(() => Num(1002) == diamonds - 20));
    }

    [Fact]
    public void TheLimitedOffersSellEachGoodUpToItsLimit()
    {
        LogIn();
        Transform offers = OpenTab("13activityTab_21", "timeLimitBuyActObj");
        // Two goods appear; the first, Gold x300, can be bought once.
        Assert.True(World.FramesUntil(() => offers.Find("goodGrid").childCount == 2));
        Transform good = offers.Find("goodGrid").GetChild(0);
        Assert.Equal("Gold x300", Text(good, "nameLabel"));
        Assert.Equal("Left: 1", Text(good, "leftLabel"));
        int gold = Num(1001), diamonds = Num(1002);
        Click(good.Find("buyBtn"));
        // After one purchase the row reads Left: 0 and hides its button. The +300 gold and -20
        // diamonds checked below come from that single purchase.
        Assert.True(World.FramesUntil(() => Text(offers.Find("goodGrid").GetChild(0), "leftLabel") == "Left: 0"));
        Assert.False(offers.Find("goodGrid").GetChild(0).Find("buyBtn").gameObject.activeSelf);
        Assert.Equal(gold + 300, Num(1001));
        Assert.Equal(diamonds - 20, Num(1002));
        // Any countdown other than 00:00:00 passes; the exact time left is not checked.
        Assert.NotEqual("00:00:00", Text(offers, "timeLabel"));
    }

    [Fact]
    public void TheSpendingRankShowsTheRewardsAndOpensTheRanking()
    {
        LogIn();
        Transform act = OpenTab("16activityTab_18", "consumptionRankActObj");
        // Rank 4 appearing is the sign the ranking data has arrived; the rows are read after it.
        Assert.True(World.FramesUntil(() => Text(act, "myRankValue") == "4"));
        Assert.Equal("Details", Text(act, "explainLab"));
        // Row 1 holds second place, with its own icon and 9000 in its second item slot.
        Transform second = act.Find("List/Grid").GetChild(1);
        Assert.Equal("Bram", Text(second, "nameLab"));
        Assert.True(second.Find("secondIcon").gameObject.activeSelf);
        Assert.Equal("9000", Text(second.Find("itemParent").GetChild(1), "num"));
        // The timer only has to contain "d " at some frame.
        Assert.True(World.FramesUntil(() => Text(act, "mTimerLabel").Contains("d ")));

        Click(act.Find("Button"));
        // Found straight after the click with no wait, so the ranking panel must exist as soon as
        // the click returns.
        Transform ranking = GameObject.Find(PANELS + "ConsumptionRankPanel").transform;
        Assert.Equal("Player", Text(ranking, "playerLab"));
        Assert.Equal("Rank", Text(ranking, "rankLab"));
        // Grid child 2 holds rank 4, the same rank that myRankValue shows above.
        Transform fourth = ranking.Find("List/Grid").GetChild(2);
        Assert.Equal("player", Text(fourth, "nameLab"));
        Assert.Equal("1200", Text(fourth, "costLab"));
        Assert.Equal("4", Text(fourth, "rankLab"));
    }

    [Fact]
    public void FestivalExchangeTradesFirecrackersUntilItsLimit()
    {
        LogIn();
        // The bottom bar's 10011 button opens the exchange; a cloned item appearing in the grid
        // shows it has been filled.
        Player.Click(BASE + "BottomContainer/10011");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "FestivalExchangePanel/ExchangeGrid/exchangItem(Clone)") != null));
        Transform panel = GameObject.Find(PANELS + "FestivalExchangePanel").transform;
        Transform first = panel.Find("ExchangeGrid").GetChild(0);
        Assert.Equal("5", Text(panel, "firecrackerRemainLab"));
        Assert.Equal("Left: 2", Text(first, "exchang_remain_time_lab"));
        // The first exchange costs 2 and can be done twice; the second item's able button is
        // hidden from the start.
        Assert.Equal("2", Text(first, "exchangeItemPos/ItemExchangePre(Clone)/knapsack_item_num_label"));
        Assert.False(panel.Find("ExchangeGrid").GetChild(1).Find("ExchangeBtnAble").gameObject.activeSelf);
        int gold = Num(1001);
        // Each pass clicks once and waits for the count to drop: first to Left: 1, then to Left:
        // 0.
        for (int left = 1; left >= 0; left--)
        {
            Click(first.Find("ExchangeBtnAble"));
            Assert.True(World.FramesUntil(() => Text(first, "exchang_remain_time_lab") == "Left: " + left));
        }
        // Two exchanges at 2 each take the 5 firecrackers down to 1, and each gives one gold, +2
        // in all.
        Assert.Equal("1", Text(panel, "firecrackerRemainLab"));
        Assert.True(first.Find("ExchangeBtnUnable").gameObject.activeSelf);
        Assert.Equal(gold + 2, Num(1001));
    }

    // Logged in with the account that many days old; the main screen's newcomer button clicked.
    public static Transform OpenNP(int navId, int daysOld)
    {
        LogIn();
        // The create time is moved back daysOld days of 86400 seconds, and this happens before the
        // data is requested.
        SessionManager.GetInstance().SetCreateTime(GameManager.GetInstance().GetCurrentTime() - daysOld * 86400);
        bool loaded = false;
        // The listener stays registered, so once loaded is reset below it also catches the panel's
        // own request.
        EventNotificationCenter.GetInstance().AddListener("np_activity_data_update", () => loaded = true);
        ActivityDataManager.instance.UpdateNPData();
        Assert.True(World.FramesUntil(() => loaded));
        // The panel asks for the data again as it opens, and refreshes with the answer.
        loaded = false;
        Player.Click(BASE + "LeftTable/" + navId);
        // Both conditions must hold: the panel's own data answer has arrived and the panel exists.
        Assert.True(World.FramesUntil(() => loaded && GameObject.Find(PANELS + "ActivityNPPanel") != null));
        return GameObject.Find(PANELS + "ActivityNPPanel").transform;
    }

    [Fact]
    public void NPActivityShowsTheDayTasksClaimsTheDoneOneAndItsShop()
    {
        Transform panel = OpenNP(10062, 0);
        Transform dayTabs = panel.Find("tabs_Grid");
        // For an account 0 days old, day 1 has a claim waiting and day 2 is locked.
        Assert.True(dayTabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);
        Assert.True(dayTabs.GetChild(1).Find("tabLock").gameObject.activeSelf);
        // The net time label is waited on until it has 8 characters.
        Assert.True(World.FramesUntil(() => Text(panel, "netTimeObj/netTimeValue").Length == 8));

        Transform content = panel.Find("contentObj").GetChild(0);
        Transform tabs = content.Find("bottomTabGrid");
        Assert.Equal(new[] { "Growth", "Welfare", "Shop" }, new[] { 0, 1, 2 }.Select(i => Text(tabs.GetChild(i), "tabLabel")));
        // Row 0 is done and claimable; row 1 is at 3 of 10 with its button unable.
        Transform done = content.Find("Scroll/activitContentGrid").GetChild(0);
        Transform undone = content.Find("Scroll/activitContentGrid").GetChild(1);
        Assert.Equal("Reach level", Text(done, "activityContentItemTitleLabel1"));
        Assert.Equal("3/10", Text(undone, "activityContentItemCurLabel"));
        Assert.True(undone.Find("activityContentItemBtnUnAble").gameObject.activeSelf);

        int gold = Num(1001);
        Click(done.Find("activityContentItemBtnAble"));
        Assert.True(World.FramesUntil(() => done.Find("activityContentItemBtnDone").gameObject.activeSelf));
        Assert.Equal(gold + 50, Num(1001));
        // Claiming the only done task clears the dot on both its content tab and its day tab.
        Assert.False(tabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);
        Assert.False(dayTabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);

        // A locked day only tips; the shop tab lists the day's goods.
        Click(dayTabs.GetChild(1));
        // Clicking the locked day leaves the same content instance in place.
        Assert.Same(content, panel.Find("contentObj").GetChild(0));
        Click(tabs.GetChild(2));
        Transform good = content.Find("Scroll/ShopGrid").GetChild(0);
        Assert.Equal("100", Text(good, "costValue"));
        Assert.Equal("Left: 2", Text(good, "tipLab"));
    }

    [Fact]
    public void TheSevenDaysAllRewardsTabClaimsEveryReachedMarkOnce()
    {
        Transform panel = OpenNP(10062, 0);
        // The third day-tab child is the attendance tab; opening it puts ActiveAllRewardPanel
        // under contentObj.
        Transform all = panel.Find("tabs_Grid").GetChild(2);
        Assert.Equal("Attendance rewards", Text(all, "tabLabel1"));
        Click(all);
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "ActivityNPPanel/contentObj/ActiveAllRewardPanel") != null));
        Transform rewards = GameObject.Find(PANELS + "ActivityNPPanel/contentObj/ActiveAllRewardPanel").transform;
        Transform marks = rewards.Find("active_box_parent");
        // The first mark is at 33%, with its effect on before the claim and off after; one receive
        // gives 30 diamonds.
        Assert.Equal("33%", Text(marks.GetChild(0), "box_socre"));
        Assert.True(marks.GetChild(0).Find("eidolon_expert_effect").gameObject.activeSelf);

        int diamonds = Num(1002);
        Click(rewards.Find("receive_btn"));
        Assert.True(World.FramesUntil(() => rewards.Find("no_receive_btn").gameObject.activeSelf));
        Assert.Equal(diamonds + 30, Num(1002));
        Assert.False(marks.GetChild(0).Find("eidolon_expert_effect").gameObject.activeSelf);
    }

    // The newcomer rewards taken are the server's: a new login still has them.
    [Fact]
    public void TheNewcomerTaskAndAttendanceRewardsAreKeptForTheNextLogin()
    {
        // Claims the same task and attendance rewards as the two tests above: +50 gold and +30
        // diamonds.
        Transform panel = OpenNP(10062, 0);
        int gold = Num(1001), diamonds = Num(1002);
        Transform done = panel.Find("contentObj").GetChild(0).Find("Scroll/activitContentGrid").GetChild(0);
        Click(done.Find("activityContentItemBtnAble"));
        Assert.True(World.FramesUntil(() => done.Find("activityContentItemBtnDone").gameObject.activeSelf));
        Click(panel.Find("tabs_Grid").GetChild(2));
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "ActivityNPPanel/contentObj/ActiveAllRewardPanel") != null));
        Transform rewards = GameObject.Find(PANELS + "ActivityNPPanel/contentObj/ActiveAllRewardPanel").transform;
        Click(rewards.Find("receive_btn"));
        Assert.True(World.FramesUntil(() => rewards.Find("no_receive_btn").gameObject.activeSelf));

        // keepServer: true logs in again against the same server state. The counts are waited on,
        // not read at once, because they must come back with the new login.
        Player.LogIn(keepServer: true);
        Assert.True(World.FramesUntil(() => Num(1001) == gold + 50));
        Assert.Equal(diamonds + 30, Num(1002));
    }

    [Fact]
    public void TheWarriorButtonLightsWhileItsEventIsFreeAndOpensItsRewards()
    {
        LogIn();
        // The 10070 button gains its op_notify child some frames after login, so it is waited on.
        Assert.True(World.FramesUntil(() => GameObject.Find(BASE + "LeftTable/10070/op_notify") != null));
        Player.Click(BASE + "LeftTable/10070");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "TimeLimitWarriorPanel") != null));
        Transform panel = GameObject.Find(PANELS + "TimeLimitWarriorPanel").transform;
        Transform ranks = panel.Find("rankGrid"), boxes = panel.Find("boxGrid");
        // Rank row 1 covers places 1 to 100; box row 1, at 300, is already received and box row 2
        // is not.
        Assert.Equal("1-100", Text(ranks.GetChild(1), "keyLabel"));
        Assert.Equal("Diamond x50", Text(ranks.GetChild(1), "rewardLabel"));
        Assert.Equal("300", Text(boxes.GetChild(1), "keyLabel"));
        Assert.True(boxes.GetChild(1).Find("receivedSprite").gameObject.activeSelf);
        Assert.False(boxes.GetChild(2).Find("receivedSprite").gameObject.activeSelf);
        Assert.Equal("Gold x15", Text(panel, "extraLabel"));

        // Its icon counts down to the BP activity's end, and stays at zero after it.
        UILabel time = panel.Find("BPActIcon/countDownLab").GetComponent<UILabel>();
        // The countdown is first longer than the 8 characters of 00:00:00. Once BPActEndT is set
        // to 0, it must settle at 00:00:00.
        Assert.True(World.FramesUntil(() => time.text.Length > 8));
        ActivityDataManager.instance.BPActEndT = 0;
        Assert.True(World.FramesUntil(() => time.text == "00:00:00"));
        Click(panel.Find("closeBtn"));
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "TimeLimitWarriorPanel") == null));
    }

    [Fact]
    public void SupperBagOrdersThroughTheShopAndStaysUnpaid()
    {
        // Out of reach from the main screen: the events panel's open list has no 5 (README).
        LogIn();
        // Made directly on a new GameObject rather than through the events panel; the test treats
        // a call to CloseActDel as the order going out.
        SummerSupperBagContentCtrl supperBag = SummerSupperBagContentCtrl.Create(new GameObject("Content"));
        bool ordered = false;
        supperBag.CloseActDel = go => ordered = true;
        Transform supper = supperBag.GetGameObject().transform;
        Assert.True(World.FramesUntil(() => supper.Find("activityContentGrid").childCount == 1));
        Transform good = supper.Find("activityContentGrid").GetChild(0);
        Assert.Equal("2.99", Text(good, "itemPriceLabel"));
        int gold = Num(1001);
        // onClick is called with a null object directly through the listener, without sending a
        // click message.
        UIEventListener.Get(good.Find("itemBuyBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => ordered));
        // Twenty frames later gold is unchanged: placing the order grants nothing without payment.
        World.Frames(20);
        Assert.Equal(gold, Num(1001));
    }
}
