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
}
