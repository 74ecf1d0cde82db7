using Base;
using UnityEngine;
using Xunit;

public class MarriageTests
{
    // The program started, its managers loaded (the marriage manager among them, with its ring
    // tables) and fed the player's profile as the login does.
    private static void StartMarried(string marryInfo)
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        int progress = 0;
        GameModuleManager.GetInstance().StartCoroutine(GameModuleManager.GetInstance().LoadConfigs(value => progress = value));
        Assert.True(World.FramesUntil(() => progress == 100));
        EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", JsonUtility.ToObject(
            "{\"knapsack\": [{\"type\": 3104, \"num\": 3}], \"coupleTaskRecv\": 1, \"marryInfo\": " + marryInfo + "}"));
    }

    private static string Text(GameObject panel, string path)
    {
        return panel.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void RingPanelShowsTheRingAndLevelsItUp()
    {
        StartMarried("{\"couple\": 10002, \"ringLevel\": 0, \"pointMap\": {}}");
        Assert.True(MarriageManager.GetInstance().isMarried);
        Assert.Equal(1, MarriageManager.GetInstance().mRemainPoint);

        GameObject panel = MarriageRingPanelCtr.Create().gameObject;
        Assert.True(World.FramesUntil(() => Text(panel, "NowIntimacy") != ""));
        Assert.Equal("0", Text(panel, "RingNowLevel"));
        Assert.Equal("3/2", Text(panel, "Cost_Info_Item/knapsack_item_num_lab"));
        Assert.Equal("10", panel.transform.Find("PropGrid").GetChild(0).Find("prop_value_label").GetComponent<UILabel>().text);
        Assert.Equal("HP:", panel.transform.Find("PropGrid").GetChild(1).Find("prop_name_label").GetComponent<UILabel>().text);

        UIEventListener.Get(panel.transform.Find("LeveUpBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => Text(panel, "RingNowLevel") == "1"));
        Assert.Equal("1/5", Text(panel, "Cost_Info_Item/knapsack_item_num_lab"));
        Assert.Equal("2", Text(panel, "RemainPointValueLab"));
    }

    [Fact]
    public void ProposeListsOnlyFriendsWhoCanMarryAndHandsOnThePick()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo() != null));
        FriendManager.GetInstance().SendGetFriendRequest();
        Assert.True(World.FramesUntil(() => FriendManager.GetInstance().GetFriendCount() > 0));
        // The server's friends are below level 15: none to propose to.
        ProposeDropPanelCtr.Create(null);
        GameObject panel = AssetBundleLoad.Instance.GetSpecialObj("ProposeDropFriendList");
        Assert.Equal("No friend can be proposed to", Text(panel, "BG/ListIsNullTip/tip_label"));
        Assert.Equal(0, panel.transform.Find("Grid").childCount);
        Object.Destroy(panel);

        FriendManager.GetInstance().LoadFriendList(JsonUtility.ToObject("{\"friends\": [" +
            "{\"gpId\": 10002, \"name\": \"Aria\", \"level\": 20, \"heroId\": 2, \"vipLevel\": 3}," +
            "{\"gpId\": 10003, \"name\": \"Borin\", \"level\": 30, \"heroId\": 1}]}"));
        FriendInfo picked = null;
        ProposeDropPanelCtr.Create(info => picked = info);
        panel = AssetBundleLoad.Instance.GetSpecialObj("ProposeDropFriendList");
        Transform row = panel.transform.Find("Grid").GetChild(0);
        Assert.Equal(1, panel.transform.Find("Grid").childCount);
        Assert.Equal("Aria", Text(row.gameObject, "friend_name_label"));
        Assert.Equal("VIP 3", Text(row.gameObject, "vip_level_lab"));
        UIEventListener.Get(row.Find("SelectItemBtn").gameObject).onClick(null);
        Assert.Equal(10002, picked.uid);
        Assert.True(World.FramesUntil(() => panel == null));
    }

    [Fact]
    public void MarriedPanelShowsTheCoupleTasksAndTakesRewardAndRedPacket()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => MarriageManager.GetInstance().isMarried));
        NavigationManager.Instance.OpenPage(NavigationDataManager.instance.GetNavPathConfig(10125).path);
        GameObject panel = AssetBundleLoad.Instance.GetSpecialObj("MarriedPanel");
        Assert.Equal("Aria", Text(panel, "mCoupleNameLab"));
        Assert.Equal("Silver Ring", Text(panel, "mRingName"));
        Assert.True(World.FramesUntil(() => Text(panel, "mIntimacyLab") == "150"));
        Transform tasks = panel.transform.Find("mItemParent");
        Assert.Equal("Send flowers three times", Text(tasks.GetChild(1).gameObject, "task_name"));
        Assert.Equal("(3/3)", Text(tasks.GetChild(1).gameObject, "taskVale"));
        // The strip sums the tasks' rewards: 500 gold and 10 diamonds.
        Assert.Equal(2, panel.transform.Find("mTaskRewardParent").childCount);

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
    [Fact]
    public void BuyFashionFromTheMarriedPanelPaysDiamondsAndTheProfileHoldsFashions()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => MarriageManager.GetInstance().isMarried));
        // The profile's costumes reach FashionManager with the login.
        Assert.Equal(2, FashionManager.GetInstance().GetFashionInfo(830101).GetLevel());
        NavigationManager.Instance.OpenPage(NavigationDataManager.instance.GetNavPathConfig(10125).path);
        GameObject married = AssetBundleLoad.Instance.GetSpecialObj("MarriedPanel");
        UIEventListener.Get(married.transform.Find("mBuyFashionBtn").gameObject).onClick(null);
        GameObject panel = AssetBundleLoad.Instance.GetSpecialObj("BuyFashionPanel");
        Assert.Equal("2", Text(panel, "costValue1"));
        Assert.Equal("4", Text(panel, "costValue2"));

        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        UIEventListener.Get(panel.transform.Find("button1").gameObject).onClick(null);
        GameObject dialog = AssetBundleLoad.Instance.GetSpecialObj("CostDialog");
        UIEventListener.Get(dialog.transform.Find("info_confirm_btn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(1002) == diamonds - 2));
        GameObject tip = AssetBundleLoad.Instance.GetSpecialObj("RewardTipPanel");
        Assert.Equal("Wedding dress", Text(tip, "reward_list/reward_item/knapsack_item_name_label"));
    }
    [Fact]
    public void RecyclingAFashionRefundsItsLevelCostsButNotDiamonds()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830101) != null));
        // Level 2 of quality 2 cost 5 of item 3201 and 10 diamonds: the items come back, with the costume.
        System.Collections.Generic.List<KnapsackItem> reward = new FashionRecycleRewardInfo().GetFashionRecycleReward(830101);
        Assert.Equal(new[] { "3201:5", "830101:1" }, reward.ConvertAll(r => r.GetItemType() + ":" + r.GetOffset()).ToArray());
    }
    [Fact]
    public void FashionPanelShowsTheOwnedOutfitsByTypeAndSwitchesTabs()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => FashionManager.GetInstance().GetFashionInfo(830101) != null));
        GameObject panel = AssetBundleLoad.Instance.CreateGameObject("FashionMainPanel");
        Assert.Equal("Outfits owned: " + FashionManager.GetInstance().GetFashionInfoMap().Count, Text(panel, "mFashionDetailTitleLab"));
        Transform tabs = panel.transform.Find("mTabs");
        Assert.Equal("Clothes", Text(tabs.gameObject, "fashion_type_item_1/mTypeName"));
        // Clothes are owned but none worn: the tab and the panel remind.
        Assert.True(tabs.Find("fashion_type_item_1/TipIcon").gameObject.activeSelf);
        Assert.True(panel.transform.Find("tipIcon").gameObject.activeSelf);
        Transform grid = panel.transform.Find("mDetailObj/fashion_grid");
        Assert.Equal("Lv.2", Text(grid.GetChild(0).gameObject, "level"));

        UIEventListener.Get(tabs.Find("fashion_type_item_2").gameObject).onClick(null);
        Assert.True(tabs.Find("fashion_type_item_2/mCheckSign").gameObject.activeSelf);
        Assert.False(panel.transform.Find("tipIcon").gameObject.activeSelf);
        Assert.True(panel.transform.Find("mDetailObj/fashion_empty_label").gameObject.activeSelf);
    }
    [Fact]
    public void MarriedEffectShowsBothNamesThenRemovesItself()
    {
        Player.LogIn();
        GameObject effect = MarriedEffectCtr.Create("Player", "Aria").gameObject;
        Assert.Equal("Aria", Text(effect, "name2"));
        Assert.True(World.FramesUntil(() => effect.transform.Find("name1").localScale == Vector3.one));
        Assert.Equal("Player", Text(effect, "name1"));
        // Grown in 0.3 s, shown 2.5 s, faded in 0.3 s, gone 2 s later.
        World.Frames(40);
        Assert.True(effect != null);
        Assert.True(World.FramesUntil(() => effect == null, 100));
    }
    [Fact]
    public void FashionPropGainIsNextLessCurrentAndZeroWhenNotANumber()
    {
        FashionProp prop = new FashionProp();
        prop.SetPropVal("100");
        prop.SetPropNextVal("120");
        Assert.Equal(20, prop.GetLvUpDiffVal());
        prop.SetPropNextVal("12%");
        Assert.Equal(0, prop.GetLvUpDiffVal());
    }
}
