using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class ActivityTests
{
    // The program started, its managers loaded and fed the player's profile as the login does.
    private static void Start(string profile)
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        int progress = 0;
        GameModuleManager.GetInstance().StartCoroutine(GameModuleManager.GetInstance().LoadConfigs(value => progress = value));
        Assert.True(World.FramesUntil(() => progress == 100));
        EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", JsonUtility.ToObject(profile));
    }

    private static string Text(Transform root, string path)
    {
        return root.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void FestivalExchangeTradesFirecrackersUntilItsLimit()
    {
        Start("{\"knapsack\": [{\"type\": 3061, \"num\": 5}]}");
        FestivalExchangePanelController.Creat();
        Transform panel = AssetBundleLoad.Instance.GetSpecialObj("FestivalExchangePanel").transform;
        Transform first = panel.Find("ExchangeGrid").GetChild(0);
        Assert.Equal(2, panel.Find("ExchangeGrid").childCount);
        Assert.Equal("5", Text(panel, "firecrackerRemainLab"));
        Assert.Equal("Left: 2", Text(first, "exchang_remain_time_lab"));
        Assert.Equal("Firecracker", Text(first, "exchangeItemPos/ItemExchangePre(Clone)/knapsack_item_name_label"));
        Assert.False(panel.Find("ExchangeGrid").GetChild(1).Find("ExchangeBtnAble").gameObject.activeSelf);

        for (int left = 1; left >= 0; left--)
        {
            UIEventListener.Get(first.Find("ExchangeBtnAble").gameObject).onClick(null);
            World.FramesUntil(() => Text(first, "exchang_remain_time_lab") == "Left: " + left);
            Assert.Equal("Left: " + left, Text(first, "exchang_remain_time_lab"));
        }
        Assert.Equal("1", Text(panel, "firecrackerRemainLab"));
        Assert.True(first.Find("ExchangeBtnUnable").gameObject.activeSelf);
        Assert.Equal(2, KnapsackManager.GetInstance().GetPack().GetItemNum(1001));

        // Opened again before the uses so far are known, the server refuses the used-up exchange.
        ActivityDataManager.instance.Clear();
        EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", JsonUtility.ToObject("{\"knapsack\": [{\"type\": 3061, \"num\": 5}]}"));
        Object.Destroy(panel.gameObject);
        FestivalExchangePanelController.Creat();
        first = AssetBundleLoad.Instance.GetSpecialObj("FestivalExchangePanel").transform.Find("ExchangeGrid").GetChild(0);
        Assert.Equal("Left: 2", Text(first, "exchang_remain_time_lab"));
        UIEventListener.Get(first.Find("ExchangeBtnAble").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => Text(first, "exchang_remain_time_lab") == "Left: 0"));
        Assert.Equal("5", Text(first.parent.parent, "firecrackerRemainLab"));
    }

    [Fact]
    public void TimedEventsShowTheirTargetsAndTheExtraInfoItsPurchases()
    {
        Start("{}");
        EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
        Assert.True(World.FramesUntil(() => ActivityDataManager.instance.AllTimeActDataList.Count == 2));
        ActivityEventData topUp = ActivityDataManager.instance.GetDataByEventId(1);
        Assert.Equal("Top-up Days", topUp.eventName);
        Assert.Equal(ActivityStateType.begin, topUp.GetActivityState());
        Assert.Equal(ActRecStateType.cantReceive_received, topUp.ItemLst[0].recState);
        Assert.Equal(ActRecStateType.canReceive, topUp.ItemLst[1].recState);
        Assert.Equal(ActRecStateType.cantReceive_noReach, topUp.ItemLst[2].recState);
        Assert.Equal(2, topUp.GetMinCanReceiveData().targetIndex);
        Assert.Equal(2, topUp.GetReachTargetNum());
        // No name in the player's language: the config's title; rewards only after the event's end.
        ActivityEventData lucky = ActivityDataManager.instance.GetDataByEventId(2);
        Assert.Equal("Lucky Days", lucky.eventName);
        Assert.Equal(ActRecStateType.cantReceive_waitTime, lucky.ItemLst[0].recState);
        Assert.Equal(new System.Collections.Generic.List<int> { 4, 5, 6 }, ActivityDataManager.instance.GetOpenActIdList());

        ActivityExtraInfo extra = new ActivityExtraInfo(JsonUtility.ToObject("{\"totalLoginCount\": 4, \"newPlayerRewardRecvStat\": [1, 2]}"));
        Assert.Equal(4, extra.TotalLoginCount);
        Assert.Equal(2, extra.LoginRewaradRecState.Count);
        Assert.Empty(extra.GrowthFundRewaradRecState);
        Assert.True(World.FramesUntil(() => extra.EveryBodyBuyCount == 37));
        Assert.Equal(new System.Collections.Generic.List<int> { 1, 2 }, extra.EveryBodyBuyRecState);
    }

    // A view with a label record, as the icons' prefabs carry.
    private static LSharpBehavior Icon(string className, params string[] labels)
    {
        GameObject go = new GameObject("Icon");
        foreach (string label in labels)
        {
            new GameObject(label).AddComponent<UILabel>().transform.parent = go.transform;
        }
        LSharpBehavior behavior = go.AddComponent<LSharpBehavior>();
        behavior.RecordUI(go.transform, true);
        return BaseBehavior.Create(go, className);
    }

    [Fact]
    public void BPIconCountsDownToTheActivityEnd()
    {
        Start("{\"bpActEndTime\": " + (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3725) + "}");
        UILabel time = Icon("Base.BPActIconCtr", "countDownLab").transform.Find("countDownLab").GetComponent<UILabel>();
        Assert.True(World.FramesUntil(() => time.text.StartsWith("01:02:")));

        ActivityDataManager.instance.BPActEndT = 0;
        Assert.True(World.FramesUntil(() => time.text == "00:00:00"));
        Assert.Equal("00:00:00", Icon("Base.BPActIconCtr", "countDownLab").transform.Find("countDownLab").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TimeLimitWarriorTurnsFreeWhileItsEventIsOpen()
    {
        Start("{\"newEidolonEventLastFreeTime\": 0, \"newEidolonEventRewardRecored\": [300, 300, 600]}");
        bool free = false;
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", (id, on) => free |= id == 10070 && on);
        TimeLimitWarriorManager warrior = TimeLimitWarriorManager.GetInstance();
        Assert.Equal(new System.Collections.Generic.List<int> { 300, 600 }, warrior.receivedBoxScore);
        Assert.False(warrior.IsActiveOpen());
        EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
        Assert.True(World.FramesUntil(() => free));
        Assert.True(warrior.IsActiveOpen());

        // Event 1's tables: score rewards by range, boxes by score, the extras summed.
        warrior.neeId = 1;
        Assert.Equal(1, warrior.GetRewardData()[0].startValue);
        Assert.Equal(2, warrior.GetBoxData()[300].stoneItemNum);
        Assert.Equal(15, warrior.GetAdditionReward().GetItems()[0].GetNum());
        warrior.neeId = 2;
        Assert.Empty(warrior.GetRewardData());
    }

    [Fact]
    public void PrizeLeverPullsOnceADragAlongItAndSwingsBack()
    {
        World.Fresh();
        GameObject lever = new GameObject("Lever");
        ArmController arm = lever.AddComponent<ArmController>();
        arm.dir = new Vector2(0, 1);
        arm.threshold = 10;
        int pulls = 0;
        arm.SetDelegate(go => pulls++);

        lever.SendMessage("OnPress", true);
        lever.SendMessage("OnDrag", new Vector2(30, 5));
        Assert.Equal(0, pulls);
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        Assert.Equal(1, pulls);
        World.Frames(45);
        Assert.Equal(290f, lever.transform.localRotation.eulerAngles.x, 1);

        // Pressed again while the wheel still turns: nothing until it reports its end and a second passes.
        World.Frames(50);
        lever.SendMessage("OnPress", true);
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        Assert.Equal(1, pulls);
        arm.SetIsWheelPlaying();
        World.Frames(21);
        lever.SendMessage("OnDrag", new Vector2(0, 20));
        Assert.Equal(2, pulls);
    }

    [Fact]
    public void ConsumptionRankShowsTheRewardsAndOpensTheRanking()
    {
        Start("{}");
        Transform act = ConsumptionRankActCtr.Create(new GameObject("Content")).transform;
        Assert.True(World.FramesUntil(() => Text(act, "myRankValue") == "4"));
        Transform second = act.Find("List/Grid").GetChild(1);
        Assert.Equal("Bram", Text(second, "nameLab"));
        Assert.True(second.Find("secondIcon").gameObject.activeSelf);
        Assert.Equal("9000", Text(second.Find("itemParent").GetChild(1), "num"));
        Assert.True(World.FramesUntil(() => Text(act, "mTimerLabel").Contains("d ")));

        UIEventListener.Get(act.Find("Button").gameObject).onClick(null);
        Transform ranking = AssetBundleLoad.Instance.GetSpecialObj("ConsumptionRankPanel").transform;
        Assert.Equal("4", Text(ranking, "myRankValue"));
        Transform fourth = ranking.Find("List/Grid").GetChild(2);
        Assert.Equal("player", Text(fourth, "nameLab"));
        Assert.Equal("1200", Text(fourth, "costLab"));
        Assert.True(fourth.Find("rankLab").gameObject.activeSelf);
        Assert.Equal("4", Text(fourth, "rankLab"));
    }

    // The newcomer data as the program holds it before the panels open (they read it, then refresh).
    private static void StartNP()
    {
        Start("{}");
        SessionManager.GetInstance().SetCreateTime(GameManager.GetInstance().GetCurrentTime());
        ActivityDataManager.instance.UpdateNPData();
        Assert.True(World.FramesUntil(() => ActivityDataManager.instance.GetActNPData().GetEndTime() > 0));
    }

    [Fact]
    public void NPActivityShowsTheDayTasksClaimsTheDoneOneAndItsShop()
    {
        StartNP();
        ActivityNPController.Create(true);
        Transform panel = AssetBundleLoad.Instance.GetSpecialObj("ActivityNPPanel").transform;
        Transform dayTabs = panel.Find("tabs_Grid");
        Assert.Equal(2, dayTabs.childCount);
        Assert.True(dayTabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);
        Assert.True(dayTabs.GetChild(1).Find("tabLock").gameObject.activeSelf);
        Assert.True(World.FramesUntil(() => Text(panel, "netTimeObj/netTimeValue").Length == 8));

        Transform content = panel.Find("contentObj").GetChild(0);
        Transform tabs = content.Find("bottomTabGrid");
        Assert.Equal(new[] { "Growth", "Welfare", "Shop" }, new[] { 0, 1, 2 }.Select(i => Text(tabs.GetChild(i), "tabLabel")));
        Transform done = content.Find("Scroll/activitContentGrid").GetChild(0);
        Transform undone = content.Find("Scroll/activitContentGrid").GetChild(1);
        Assert.Equal("Reach level", Text(done, "activityContentItemTitleLabel1"));
        Assert.Equal("3/10", Text(undone, "activityContentItemCurLabel"));
        Assert.True(undone.Find("activityContentItemBtnUnAble").gameObject.activeSelf);

        int gold = KnapsackManager.GetInstance().GetItemNum(1001);
        UIEventListener.Get(done.Find("activityContentItemBtnAble").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => done.Find("activityContentItemBtnDone").gameObject.activeSelf));
        Assert.Equal(gold + 50, KnapsackManager.GetInstance().GetItemNum(1001));
        Assert.False(tabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);
        Assert.False(dayTabs.GetChild(0).Find("tabNotif").gameObject.activeSelf);

        // A locked day only tips; the shop tab lists the day's goods.
        UIEventListener.Get(dayTabs.GetChild(1).gameObject).onClick(null);
        Assert.Same(content, panel.Find("contentObj").GetChild(0));
        UIEventListener.Get(tabs.GetChild(2).gameObject).onClick(null);
        Transform good = content.Find("Scroll/ShopGrid").GetChild(0);
        Assert.Equal("100", Text(good, "costValue"));
        Assert.Equal("Left: 2", Text(good, "tipLab"));
    }

    [Fact]
    public void SevenDayRewardsClaimEveryReachedMarkOnce()
    {
        StartNP();
        Transform panel = SevenDayAllRewardPanelController.Create(new GameObject("Content"), null).GetGameObject().transform;
        Transform marks = panel.Find("active_box_parent");
        Assert.Equal("33%", Text(marks.GetChild(0), "box_socre"));
        Assert.Equal("100%", Text(marks.GetChild(1), "box_socre"));
        Assert.True(marks.GetChild(0).Find("eidolon_expert_effect").gameObject.activeSelf);
        Assert.True(panel.Find("receive_btn").gameObject.activeSelf);

        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        GameObject receive = panel.Find("receive_btn").gameObject;
        UIEventListener.Get(receive).onClick(null);
        Assert.True(World.FramesUntil(() => panel.Find("no_receive_btn").gameObject.activeSelf));
        Assert.Equal(diamonds + 30, KnapsackManager.GetInstance().GetItemNum(1002));
        Assert.False(marks.GetChild(0).Find("eidolon_expert_effect").gameObject.activeSelf);

        // Claimed again: the server has nothing left and the panel says so.
        UIEventListener.Get(receive).onClick(null);
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        Assert.Equal("Nothing to claim yet", Player.Text("WeakTipPanel/weaktip_text_label"));
        Assert.Equal(diamonds + 30, KnapsackManager.GetInstance().GetItemNum(1002));
    }

    [Fact]
    public void SummerGrowBagPaysItsDaysOnceBoughtAndTheSupperBagStaysUnpaid()
    {
        HeroWorld.LogIn();
        bool? dot = null;
        Transform bag = SummerGrowBagContentCtrl.Create(new GameObject("Content"), (on, id) => dot = on).GetGameObject().transform;
        Assert.True(World.FramesUntil(() => bag.gameObject.activeSelf));
        Assert.Equal("98", Text(bag, "activityContentCostValue"));
        Transform day1 = bag.Find("activityContentScrollview/activityContentGrid").GetChild(0);
        Assert.Equal("Day 1", Text(day1, "itemAbleLabel"));
        Assert.False(day1.Find("sqllibao_effect_01").gameObject.activeSelf);

        UIEventListener.Get(bag.Find("activityContentBuyBtnAble").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => bag.Find("activityContentBuyBtnBuyed").gameObject.activeSelf));
        Assert.True(day1.Find("sqllibao_effect_01").gameObject.activeSelf);
        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        UIEventListener.Get(day1.gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => day1.Find("itemUnAbleSprite").gameObject.activeSelf));
        Assert.Equal(diamonds + 40, KnapsackManager.GetInstance().GetItemNum(1002));
        Assert.False(dot.Value);

        // The souls box wants VIP 5: its buy button is off and a click only tips.
        Transform box = SummerSoulsBoxContentCtrl.Create(new GameObject("Content")).GetGameObject().transform;
        Assert.True(World.FramesUntil(() => box.gameObject.activeSelf));
        Assert.Equal("VIP 5 can buy", Text(box, "souls_box_buy_des"));
        Assert.Equal(2, box.Find("activityContentGrid").childCount);
        Assert.True(box.Find("activityContentBuyBtnUnable").gameObject.activeSelf);

        // The supper bag's good is ordered through the shop (302) and never paid.
        SummerSupperBagContentCtrl supperBag = SummerSupperBagContentCtrl.Create(new GameObject("Content"));
        bool ordered = false;
        supperBag.CloseActDel = go => ordered = true;
        Transform supper = supperBag.GetGameObject().transform;
        Assert.True(World.FramesUntil(() => supper.Find("activityContentGrid").childCount == 1));
        Transform good = supper.Find("activityContentGrid").GetChild(0);
        Assert.Equal("2.99", Text(good, "itemPriceLabel"));
        int gold = KnapsackManager.GetInstance().GetItemNum(1001);
        UIEventListener.Get(good.Find("itemBuyBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => ordered));
        World.Frames(20);
        Assert.Equal(gold, KnapsackManager.GetInstance().GetItemNum(1001));
    }

    // The main screen's events button (nav 10058), clicked as a user does.
    private static Transform OpenSummerAct()
    {
        GameObject button = OpButton.Create(10058, new GameObject("LeftTable")).GetObj();
        UIEventListener.Get(button).onClick(button);
        Assert.True(World.FramesUntil(() => GameObject.Find("SummerActPanel/activityBase_left/Sprite_jiantou") != null));
        return GameObject.Find("SummerActPanel").transform;
    }

    [Fact]
    public void SummerActTabsSwitchBetweenTheEventsAndTheSummerContents()
    {
        HeroWorld.LogIn();
        bool? dot = null;
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", (id, on) => dot = id == 10058 ? on : dot);
        Transform panel = OpenSummerAct();
        Transform tabs = panel.Find("activityBase_left/activityBase_leftScrollview/activityBase_leftGrid");
        Transform content = panel.Find("activityBase_right/activity_parent/activityBase_ContentPos");
        Assert.Equal(new[] { "Top-up Days", "Lucky Days", "Grow Bag", "Souls Box" }, new[] { 0, 1, 2, 3 }.Select(i => Text(tabs.GetChild(i), "tabNameLabel")));
        Assert.False(dot.Value);
        // The first tab is chosen: the event's targets, the reached one claimable.
        Assert.True(tabs.GetChild(0).Find("tabSelect").gameObject.activeSelf);
        Assert.Equal("Top-up Days", Text(panel, "activityBase_right/activity_Title_Label"));
        Assert.True(content.Find("ActivityProgressTypeContentObj/activityContentGrid").GetChild(1).Find("receiveBtn").gameObject.activeSelf);

        UIEventListener.Get(tabs.GetChild(2).gameObject).onClick(tabs.GetChild(2).gameObject);
        Assert.True(World.FramesUntil(() => content.childCount == 1 && content.GetChild(0).name == "SummerGrowBagContentObj"));
        Assert.Equal("Grow Bag", Text(panel, "activityBase_right/activity_Title_Label"));
        Assert.False(tabs.GetChild(0).Find("tabSelect").gameObject.activeSelf);
        UIEventListener.Get(tabs.GetChild(3).gameObject).onClick(tabs.GetChild(3).gameObject);
        Assert.True(World.FramesUntil(() => content.childCount == 1 && content.GetChild(0).name == "SummerSoulsBoxContentObj"));
        Assert.Equal("VIP 5 can buy", Text(content.GetChild(0), "souls_box_buy_des"));
        // The chosen tab again keeps its content; the close button slides the panel away.
        Transform box = content.GetChild(0);
        UIEventListener.Get(tabs.GetChild(3).gameObject).onClick(tabs.GetChild(3).gameObject);
        World.Frames(2);
        Assert.Same(box, content.GetChild(0));
        UIEventListener.Get(panel.Find("activityBase_right/activityBaseCloseBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => GameObject.Find("SummerActPanel") == null));
    }

    [Fact]
    public void SummerActOffersToSkipTodayOnlyWhenOpenedAtLoginAndStaysShutWhenHidden()
    {
        // The test role's login opened this panel by default (data/activity.json).
        HeroWorld.LogIn();
        Transform panel = OpenSummerAct();
        GameObject box = panel.Find("activityBase_right/hideOtherBox").gameObject;
        Assert.True(box.transform.Find("hideDefaultOpenLabel").gameObject.activeSelf);
        UIEventListener.Get(box).onClick(box);
        Assert.True(box.transform.Find("hideOtherTip").gameObject.activeSelf);
        Assert.True(ActivityDataManager.instance.isCloseDefault);
        UIEventListener.Get(box).onClick(box);
        Assert.False(box.transform.Find("hideOtherTip").gameObject.activeSelf);
        Assert.False(ActivityDataManager.instance.isCloseDefault);
        Object.Destroy(panel.gameObject);
        World.Frames(1);

        ActivityDataManager.instance.IsHideSpecAct = true;
        GameObject button = OpButton.Create(10058, new GameObject("LeftTable")).GetObj();
        UIEventListener.Get(button).onClick(button);
        World.Frames(10);
        Assert.Null(GameObject.Find("SummerActPanel"));
    }
}
