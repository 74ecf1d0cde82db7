/*
 * Covers the marriage and fashion screens after a scripted login: the ring panel, proposing, the
 * couple panel's tasks and red packet, buying, listing and recycling outfits, and the handbook.
 * Panels are opened through main-screen buttons or fetched by name from
 * AssetBundleLoad.GetSpecialObj. They are driven by clicks or by calling a UIEventListener's
 * onClick directly. Several facts log in again with keepServer, so that what the server stored in
 * the first session is read back. Diamond, coin and item counts are compared through
 * KnapsackManager before and after each change.
 */
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class MarriageTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string MAIN = "DragonMainScene/Container/BasePanel/";

    private static string Text(GameObject panel, string path)
    {
        // Transform.Find searches below the given panel. Unlike GameObject.Find, it also reaches
        // inactive children, so labels in hidden parts can still be read.
        return panel.transform.Find(path).GetComponent<UILabel>().text;
    }

    private static bool Tipped(string text)
    {
        // Tip panels are searched among EngineHost.Roots by name and text, with frames advanced
        // until one matches. A tip showing other text does not count.
        return World.FramesUntil(() => EngineHost.Roots.Any(go => go.name == "WeakTipPanel" && go.transform.Find("weaktip_text_label").GetComponent<UILabel>().text == text));
    }

    [Fact]
    public void RingPanelLevelsUpWithTheKnapsacksCapsulesShowsAllStatsAndResetsThePoints()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10125");
        Player.Click(ANCHOR + "MarriedPanel/mRingBtn");
        const string RING = ANCHOR + "MarriageRingPanel/";
        // A non-empty NowIntimacy label is taken as the sign that the ring data has arrived.
        Assert.True(World.FramesUntil(() => Player.Text(RING + "NowIntimacy") != ""));
        Assert.Equal("0", Player.Text(RING + "RingNowLevel"));
        Assert.Equal("3/2", Player.Text(RING + "Cost_Info_Item/knapsack_item_num_lab"));
        Assert.Equal("HP:", GameObject.Find(RING + "PropGrid").transform.GetChild(1).Find("prop_name_label").GetComponent<UILabel>().text);
        // TotalBtn opens the all-stats overlay; clicking its close_zone deactivates it again.
        Player.Click(RING + "TotalBtn");
        Assert.Equal("All stats", Player.Text(RING + "NowPropObj/prop_title_label"));
        Assert.Equal("Attack:10", Player.Text(RING + "NowPropObj/prop_grid/prop_item/Label"));
        Player.Click(RING + "NowPropObj/close_zone");
        Assert.False(Player.Shown(RING + "NowPropObj"));

        // The capsules are the knapsack's, checked and taken on both sides.
        Player.Click(RING + "LeveUpBtn");
        // At level 0 the player holds 3 capsules and the level-up needs 2. Levelling up takes 2,
        // which leaves 1 of item 3104, shows 1/5 for the next level and grants 2 points.
        Assert.True(World.FramesUntil(() => Player.Text(RING + "RingNowLevel") == "1"));
        Assert.Equal(1, KnapsackManager.GetInstance().GetItemNum(3104));
        Assert.Equal("1/5", Player.Text(RING + "Cost_Info_Item/knapsack_item_num_lab"));
        Assert.Equal("2", Player.Text(RING + "RemainPointValueLab"));

        // Spending one point raises its row to Lv.1 and leaves 1. A reset, confirmed in
        // CostDialog, returns both points and costs 20 diamonds.
        Player.Click(RING + "RingPointItemGrid/RingPointItem/point_add_btn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "RemainPointValueLab") == "1"));
        Assert.Equal("Lv.1", Player.Text(RING + "RingPointItemGrid/RingPointItem/point_level_label"));
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        Player.Click(RING + "ResetBtn");
        Player.Click(ANCHOR + "CostDialog/info_confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "RemainPointValueLab") == "2"));
        Assert.Equal("Lv.0", Player.Text(RING + "RingPointItemGrid/RingPointItem/point_level_label"));
        Assert.Equal(diamond - 20, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void AnUnmarriedPlayerProposesToAFriendWhoCanMarryAndTheirYesWedsThem()
    {
        Player.LogIn();
        // The events panel opens at entry; the friend's answer shows once back on the main screen.
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "SummerActPanel")));
        Player.Click(ANCHOR + "SummerActPanel/activityBase_right/activityBaseCloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "SummerActPanel")));
        Player.ClickMain("LeftTable/10125");
        // The player starts married: button 10125 is shown and 10117 is not. Divorcing, confirmed
        // in NewConfirmDlg, removes 10125.
        Assert.False(Player.Shown(MAIN + "LeftTable/10117"));
        Player.Click(ANCHOR + "MarriedPanel/mDivorceBtn");
        Player.Click(ANCHOR + "NewConfirmDlg/ConfirmBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN + "LeftTable/10125")));

        Player.ClickMain("LeftTable/10117");
        const string PROPOSE = ANCHOR + "ProposePanel/";
        Assert.Equal("1/1", Player.Text(PROPOSE + "ring_icon/ring_num_label"));
        Player.Click(PROPOSE + "propose_btn");
        // Proposing without a target only shows a tip. The friend list arrives from the server, so
        // three friends are awaited before choosing.
        Assert.True(Tipped("Choose a friend to propose to."));
        Assert.True(World.FramesUntil(() => FriendManager.GetInstance().GetFriendCount() == 3));
        // Only Cora is from level 15 and plays another hero.
        Player.Click(PROPOSE + "choose_btn");
        Transform grid = GameObject.Find(ANCHOR + "ProposeDropFriendList/Grid").transform;
        Assert.Equal(1, grid.childCount);
        Assert.Equal("VIP 2", Text(grid.GetChild(0).gameObject, "vip_level_lab"));
        // The row's onClick delegate is called directly with a null sender, which selects Cora as
        // the target.
        UIEventListener.Get(grid.GetChild(0).Find("SelectItemBtn").gameObject).onClick(null);
        Assert.Equal("Cora", Player.Text(PROPOSE + "target_name_label"));

        Player.Click(PROPOSE + "propose_btn");
        Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "ProposePanel")));
        // The accepted proposal leaves none of item 3103, plays Marriage_effect with both names,
        // shows the confirm dialog and brings 10125 back in place of 10117.
        Assert.Equal(0, KnapsackManager.GetInstance().GetItemNum(3103));
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "Marriage_effect")));
        Assert.Equal("Player", Player.Text(ANCHOR + "Marriage_effect/name1"));
        Assert.Equal("Cora", Player.Text(ANCHOR + "Marriage_effect/name2"));
        Assert.Equal("Cora accepted your proposal!", Player.Text(ANCHOR + "NewConfirmDlg/Content"));
        Assert.True(MarriageManager.GetInstance().isMarried);
        Assert.True(Player.Shown(MAIN + "LeftTable/10125"));
        Assert.False(Player.Shown(MAIN + "LeftTable/10117"));
        // Grown in 0.3 s, shown 2.5 s, faded in 0.3 s, gone 2 s later.
        Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "Marriage_effect"), 150));

        // The server keeps the new partner for the next login.
        Player.LogIn(keepServer: true);
        Player.ClickMain("LeftTable/10125");
        Assert.Equal("Cora", Player.Text(ANCHOR + "MarriedPanel/mCoupleNameLab"));
        Assert.Equal(10004, MarriageManager.GetInstance().mCouple);
        // The partner top-up goes to the current partner's account.
        System.Reflection.FieldInfo roleName = typeof(MarriedPanelCtr).GetField("targetRoleName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // targetRoleName is private and filled after the panel opens, so it is read by reflection
        // inside the wait.
        Assert.True(World.FramesUntil(() => (string)roleName.GetValue(GameObject.Find(ANCHOR + "MarriedPanel").GetComponent<MarriedPanelCtr>()) == "Cora"));
    }

    [Fact]
    public void MarriedPanelShowsTheCoupleTasksAndTakesRewardAndRedPacket()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => MarriageManager.GetInstance().isMarried));
        Player.ClickMain("LeftTable/10125");
        GameObject panel = AssetBundleLoad.Instance.GetSpecialObj("MarriedPanel");
        Assert.Equal("Aria", Text(panel, "mCoupleNameLab"));
        Assert.Equal("Silver Ring", Text(panel, "mRingName"));
        // Intimacy arrives later than the names, so only that label is awaited.
        Assert.True(World.FramesUntil(() => Text(panel, "mIntimacyLab") == "150"));
        Transform tasks = panel.transform.Find("mItemParent");
        Assert.Equal("Send flowers three times", Text(tasks.GetChild(1).gameObject, "task_name"));
        Assert.Equal("(3/3)", Text(tasks.GetChild(1).gameObject, "taskVale"));
        // The strip sums the tasks' rewards: 500 gold and 10 diamonds.
        Assert.Equal(2, panel.transform.Find("mTaskRewardParent").childCount);

        // Taking the task reward shows mReceivedObj, hides mGetBtn and sets IsReceive. Taking the
        // red packet then shows mSendMoneyBtn and 88 on the packet effect, and MoneyPacket drops
        // to 0.
        UIEventListener.Get(panel.transform.Find("mGetBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => panel.transform.Find("mReceivedObj").gameObject.activeSelf));
        Assert.False(panel.transform.Find("mGetBtn").gameObject.activeSelf);
        Assert.True(MarriageManager.GetInstance().IsReceive);

        Assert.True(panel.transform.Find("mGetMoneyBtn").gameObject.activeSelf);
        UIEventListener.Get(panel.transform.Find("mGetMoneyBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => panel.transform.Find("mSendMoneyBtn").gameObject.activeSelf));
        Assert.Equal("88", Text(panel, "RedPacketEffect/red_packet_num_label"));
        Assert.Equal(0, MarriageManager.GetInstance().MoneyPacket);
    }

    // The ring's level and point, the tasks' reward and the red packet are the server's: a new
    // login shows them as they were left.
    [Fact]
    public void TheRingTheTaskRewardAndTheRedPacketAreKeptForTheNextLogin()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10125");
        int coin = KnapsackManager.GetInstance().GetCoin();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        // Each change below goes to the server: the task reward, the red packet, one ring level
        // and one point.
        Player.Click(ANCHOR + "MarriedPanel/mGetBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MarriedPanel/mReceivedObj")));
        Player.Click(ANCHOR + "MarriedPanel/mGetMoneyBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MarriedPanel/mSendMoneyBtn")));
        const string RING = ANCHOR + "MarriageRingPanel/";
        Player.Click(ANCHOR + "MarriedPanel/mRingBtn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "NowIntimacy") != ""));
        Player.Click(RING + "LeveUpBtn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "RingNowLevel") == "1"));
        Player.Click(RING + "RingPointItemGrid/RingPointItem/point_add_btn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "RemainPointValueLab") == "1"));

        Player.LogIn(keepServer: true);
        Player.ClickMain("LeftTable/10125");
        // After the second login the level-1 ring is named Gold Ring, not Silver Ring. The
        // balances include the task reward (500 gold, 10 diamonds) and the 88-diamond red packet.
        // The 3104 count is 1 because the level-up took 2 of the 3.
        Assert.Equal("Gold Ring", Player.Text(ANCHOR + "MarriedPanel/mRingName"));
        Assert.True(Player.Shown(ANCHOR + "MarriedPanel/mReceivedObj"));
        Assert.True(Player.Shown(ANCHOR + "MarriedPanel/mSendMoneyBtn"));
        Assert.Equal(coin + 500, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal(diamond + 10 + 88, KnapsackManager.GetInstance().GetDiamond());
        Assert.Equal(1, KnapsackManager.GetInstance().GetItemNum(3104));
        Player.Click(ANCHOR + "MarriedPanel/mRingBtn");
        Assert.True(World.FramesUntil(() => Player.Text(RING + "NowIntimacy") != ""));
        Assert.Equal("Lv.1", Player.Text(RING + "RingPointItemGrid/RingPointItem/point_level_label"));
    }
    [Fact]
    public void BuyFashionFromTheMarriedPanelPaysDiamondsAndTheProfileHoldsFashions()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => MarriageManager.GetInstance().isMarried));
        // The profile's costumes reach FashionManager with the login.
        Assert.Equal(2, FashionManager.GetInstance().GetFashionInfo(830101).GetLevel());
        Player.ClickMain("LeftTable/10125");
        GameObject married = AssetBundleLoad.Instance.GetSpecialObj("MarriedPanel");
        UIEventListener.Get(married.transform.Find("mBuyFashionBtn").gameObject).onClick(null);
        GameObject panel = AssetBundleLoad.Instance.GetSpecialObj("BuyFashionPanel");
        // button1 buys the dress shown at cost 2. Once CostDialog is confirmed, item 1002 drops by
        // 2, the reward tip names the dress and FashionManager gains 830001.
        Assert.Equal("2", Text(panel, "costValue1"));
        Assert.Equal("4", Text(panel, "costValue2"));

        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        UIEventListener.Get(panel.transform.Find("button1").gameObject).onClick(null);
        GameObject dialog = AssetBundleLoad.Instance.GetSpecialObj("CostDialog");
        UIEventListener.Get(dialog.transform.Find("info_confirm_btn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(1002) == diamonds - 2));
        GameObject tip = AssetBundleLoad.Instance.GetSpecialObj("RewardTipPanel");
        Assert.Equal("Wedding dress", Text(tip, "reward_list/reward_item/knapsack_item_name_label"));
        Assert.NotNull(FashionManager.GetInstance().GetFashionInfo(830001));
        // The couple set while the dress is owned keeps the dress once.
        UIEventListener.Get(panel.transform.Find("button2").gameObject).onClick(null);
        UIEventListener.Get(AssetBundleLoad.Instance.GetSpecialObj("CostDialog").transform.Find("info_confirm_btn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830002) != null));

        // The server owns the bought outfit: after a new login it is recycled as any other.
        Player.LogIn(keepServer: true);
        Player.ClickMain("LeftTable/10099");
        Transform grid = null;
        // grid is assigned inside the wait. The null-conditional covers the frames before the
        // panel exists, and the wait also requires both rows.
        Assert.True(World.FramesUntil(() => (grid = GameObject.Find(ANCHOR + "FashionMainPanel/mDetailObj/fashion_grid")?.transform) != null && grid.childCount == 2));
        Transform dress = grid.Cast<Transform>().Single(row => row.Find("name").GetComponent<UILabel>().text == "Wedding dress");
        UIEventListener.Get(dress.Find("recycle_btn").gameObject).onClick(null);
        // Recycling the dress removes fashion 830001 and puts one 830001 item in the knapsack. A
        // third login then shows 830002 kept and 830001 still gone.
        Player.Click(ANCHOR + "ConfirmDlg(Clone)/ConfirmBtn");
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830001) == null));
        Assert.Equal(1, KnapsackManager.GetInstance().GetItemNum(830001));
        Player.LogIn(keepServer: true);
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830002) != null));
        Assert.Null(FashionManager.GetInstance().GetFashionInfo(830001));
    }
    [Fact]
    public void TheOutfitsHandbookShowsEachGroupWithTheOwnedOutfitsLit()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10099");
        Player.Click(ANCHOR + "FashionMainPanel/mHandbookBtn");
        Transform[] groups = GameObject.Find(ANCHOR + "FashionHandBookPanel/GroupTable").transform.Cast<Transform>().ToArray();
        // Groups are picked by their title, not by position in the table.
        Transform festival = groups.Single(g => g.Find("title").GetComponent<UILabel>().text == "Festival outfits");
        Transform wedding = groups.Single(g => g.Find("title").GetComponent<UILabel>().text == "Wedding outfits");
        Assert.Equal(2, wedding.Find("grid").childCount);
        // A grey icon marks the first wedding outfit, which is not owned; a white icon marks the
        // first festival outfit, which is.
        Assert.Equal(Color.grey, wedding.Find("grid").GetChild(0).GetComponent<KnapsackIconView>().icon_.color);
        Assert.Equal(Color.white, festival.Find("grid").GetChild(0).GetComponent<KnapsackIconView>().icon_.color);
    }

    [Fact]
    public void TheRedPacketPaysItsCostUpToTheWeeksCount()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10125");
        Player.Click(ANCHOR + "MarriedPanel/mGetMoneyBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MarriedPanel/mSendMoneyBtn")));
        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        // Each send first shows the week's count so far, 0 and then 1. The two sends together cost
        // 100 diamonds. The third send is refused with a tip and costs nothing.
        for (int sent = 0; sent < 2; sent++)
        {
            Player.Click(ANCHOR + "MarriedPanel/mSendMoneyBtn");
            Assert.Equal(sent.ToString(), Player.Text(ANCHOR + "RedPacketPanel/WeeklyCount/Value"));
            Player.Click(ANCHOR + "RedPacketPanel/SendBtn");
            Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "RedPacketPanel")));
        }
        Assert.Equal(diamonds - 100, KnapsackManager.GetInstance().GetItemNum(1002));
        Player.Click(ANCHOR + "MarriedPanel/mSendMoneyBtn");
        Player.Click(ANCHOR + "RedPacketPanel/SendBtn");
        Assert.True(Tipped("No red packets left to send this week."));
        Assert.Equal(diamonds - 100, KnapsackManager.GetInstance().GetItemNum(1002));
    }

    [Fact]
    public void RecyclingAnOutfitGivesBackItsLevelCostsButNotDiamondsAndTheOutfitItem()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10099");
        const string DETAIL = ANCHOR + "FashionMainPanel/mDetailObj/";
        Assert.True(World.FramesUntil(() => Player.Shown(DETAIL + "fashion_grid/fashion_item")));
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        // Level 2 of quality 2 cost 5 of item 3201 and 10 diamonds.
        Player.Click(DETAIL + "fashion_grid/fashion_item/recycle_btn");
        // The confirm text lists what comes back: five Gift Packs and the outfit itself. The 10
        // diamonds are not returned, which the check on 3201 = 5 and the unchanged diamond count
        // confirm.
        Assert.Equal("Recycle this outfit? You get: Gift Pack x5, Festival robe x1", Player.Text(ANCHOR + "ConfirmDlg(Clone)/Content"));
        Player.Click(ANCHOR + "ConfirmDlg(Clone)/ConfirmBtn");
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(3201) == 5));
        Assert.Equal(1, KnapsackManager.GetInstance().GetItemNum(830101));
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());
        Assert.Null(FashionManager.GetInstance().GetFashionInfo(830101));
        // With the only outfit gone, the grid shows its empty label and the owned count reads 0.
        Assert.True(World.FramesUntil(() => Player.Shown(DETAIL + "fashion_empty_label")));
        Assert.Equal("Outfits owned: 0", Player.Text(ANCHOR + "FashionMainPanel/mFashionDetailTitleLab"));
    }
    [Fact]
    public void FashionPanelShowsTheOwnedOutfitsByTypeAndSwitchesTabs()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830101) != null));
        Player.ClickMain("LeftTable/10099");
        GameObject panel = GameObject.Find(ANCHOR + "FashionMainPanel");
        // The owned count must match FashionManager's map, however many outfits the profile holds.
        Assert.Equal("Outfits owned: " + FashionManager.GetInstance().GetFashionInfoMap().Count, Text(panel, "mFashionDetailTitleLab"));
        Transform tabs = panel.transform.Find("mTabs");
        Assert.Equal("Clothes", Text(tabs.gameObject, "fashion_type_item_1/mTypeName"));
        // Clothes are owned but none worn: the tab and the panel remind.
        Assert.True(tabs.Find("fashion_type_item_1/TipIcon").gameObject.activeSelf);
        Assert.True(panel.transform.Find("tipIcon").gameObject.activeSelf);
        Transform grid = panel.transform.Find("mDetailObj/fashion_grid");
        Assert.Equal("Lv.2", Text(grid.GetChild(0).gameObject, "level"));

        // Switching to tab 2, which owns nothing, checks its mark, clears the panel's reminder
        // icon and shows the empty label.
        UIEventListener.Get(tabs.Find("fashion_type_item_2").gameObject).onClick(null);
        Assert.True(tabs.Find("fashion_type_item_2/mCheckSign").gameObject.activeSelf);
        Assert.False(panel.transform.Find("tipIcon").gameObject.activeSelf);
        Assert.True(panel.transform.Find("mDetailObj/fashion_empty_label").gameObject.activeSelf);
    }
    [Fact]
    public void FashionPropGainIsNextLessCurrentAndZeroWhenNotANumber()
    {
        FashionProp prop = new FashionProp();
        prop.SetPropVal("100");
        prop.SetPropNextVal("120");
        // GetLvUpDiffVal is the next value minus the current one: 120 - 100 = 20. A next value of
        // "12%" is not a plain number and gives 0.
        Assert.Equal(20, prop.GetLvUpDiffVal());
        prop.SetPropNextVal("12%");
        Assert.Equal(0, prop.GetLvUpDiffVal());
    }
}
