using UnityEngine;
using Xunit;

// Nothing in the game opens the fishing scene yet: the tests load it as the engine would, start a
// session with the server's answer, and call the nets' and bullets' OnTriggerEnter as physics would.
public class FishTests
{
    private static FishManager OpenScene(int sceneId)
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Materials").AddComponent<FishMaterialConfigManager>();
        Object.Instantiate(Resources.Load<GameObject>("Fish/FishScene"));
        FishManager manager = FishManager.GetInstance();
        manager.Init(sceneId, "u1");
        manager.StartGame(JsonUtility.ToObject("{\"id\": \"log1\"}"));
        World.FramesUntil(() => manager.GetFishHolder().childCount > 0);
        return manager;
    }

    // A shot that touches a fish casts a net; the fish in the net is caught and scores.
    private static bool ShootAFish(FishManager manager)
    {
        Fish fish = manager.GetFishHolder().GetComponentInChildren<Fish>();
        Collider body = fish.GetComponent<Collider>();
        FishBullet bullet = Object.Instantiate(Resources.Load<GameObject>("Fish/FishBullet")).GetComponent<FishBullet>();
        manager.Shoot();
        bullet.OnTriggerEnter(body);
        manager.GetToolHolder().GetComponentInChildren<FishNet>().OnTriggerEnter(body);
        return World.FramesUntil(() => fish == null);
    }

    [Fact]
    public void ASessionCatchesFishAndTheServerPaysTheScoreWhenTimeRunsOut()
    {
        FishManager manager = OpenScene(1);
        Assert.Equal(2, manager.GetFishCannonConfig().netScale_);
        Assert.Equal("3", GameObject.Find("FishScene(Clone)/UI/Panel/Time").GetComponent<UILabel>().text);

        Assert.True(ShootAFish(manager));
        Assert.Equal(19, manager.GetFishInfo().GetRemainBullet());
        Assert.Equal(50, manager.GetFishInfo().GetScore());
        Assert.Equal("50", GameObject.Find("FishScene(Clone)/UI/Panel/Coin").GetComponent<UILabel>().text);
        Assert.False(manager.IsCheat());

        Assert.True(World.FramesUntil(() => AssetBundleLoad.Instance.GetSpecialObj("Fish/GUI/FishTipPanel") != null));
        Assert.True(manager.GetIsPause());
        FishTipPanelController tip = AssetBundleLoad.Instance.GetSpecialObj("Fish/GUI/FishTipPanel").GetComponent<FishTipPanelController>();
        Assert.Equal("50", tip.scoreLab.text);
        Assert.Equal("50", tip.coinLab.text);
        // The local log is blanked once the server took the session.
        Assert.True(BJUtility.ReadJsonFromFile(GlobalConfig.GetFishLogPath("u1", 1)).Get("root").IsNull());
    }

    [Fact]
    public void ACatchInTheMaterialSceneKeepsTheServersMaterialInTheLocalLog()
    {
        FishManager manager = OpenScene(2);
        string log = GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId());
        // StartGame zeroes the session's material counts.
        Assert.Equal(0, BJUtility.ReadJsonFromFile(log).Get("PetEgg").GetInt());

        Assert.True(ShootAFish(manager));
        FishMaterialConfigManager materials = FishMaterialConfigManager.GetInstance();
        Assert.True(World.FramesUntil(() => materials.GetMaterialCountByType((int)ShopPropsType.TYPE_PET_EGG) == 1));
        Assert.Equal(1, materials.GetData()[(int)ShopPropsType.TYPE_PET_EGG]);
        Assert.Single(materials.GetData());

        FishMaterialRewardConfig config = new FishMaterialRewardConfig();
        config.SetMaterialCount((int)ShopPropsType.TYPE_TREASURE_MAP2, 4);
        config = new FishMaterialRewardConfig();
        config.Load();
        Assert.Equal(4, config.GetMaterialCount((int)ShopPropsType.TYPE_TREASURE_MAP2));
        // The session config rewrites the whole log, dropping the drops counted by id.
        Assert.Empty(materials.GetData());
    }

    [Fact]
    public void FishLSManagerPricesPlaysAndListsTheRankRewards()
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        Base.FishLSManager fish = new Base.FishLSManager(new GameObject("FishLS").AddComponent<LSharpBehavior>());
        System.Collections.IEnumerator init = fish.Init();
        while (init.MoveNext()) { }
        fish.RefreshCount(JsonUtility.ToObject("{\"boughtFishGameCount\": 1, \"usedFishGameCount\": 3}"));
        Assert.False(fish.CheckHasFreeCount());
        Assert.Equal(0, fish.GetFreeCountRemain());
        Assert.Equal(20, fish.GetCurrentBuyCountCost(1));
        Assert.Equal(2, fish.GetBuyCountRemain());
        fish.RefreshCount(JsonUtility.ToObject("{\"boughtFishGameCount\": 5, \"usedFishGameCount\": 1}"));
        Assert.Equal(0, fish.GetCurrentBuyCountCost(1));
        Assert.False(fish.CheckHasBuyChance());

        Assert.Equal(2, fish.GetRankRewardList(1).Count);
        Assert.Null(fish.GetRankRewardList(3));
        GameObject list = new GameObject("RankList");
        JsonValue rewards = JsonUtility.ToObject("[{\"type\": 1001, \"num\": 500}, {\"type\": 3001, \"num\": 1}]");
        Base.FishRankItemRewardController.Create("1", list, Resources.Load<GameObject>("Fish/FishRankRewardItem"),
            RewardInfo.CreateRewardInfo(rewards).GetItems());
        Transform row = list.transform.GetChild(0);
        Assert.Equal("1", row.Find("fish_reward_rank_lab").GetComponent<UILabel>().text);
        Transform grid = row.Find("reward_item_grid");
        Assert.Equal(2, grid.childCount);
        Assert.Equal("500", grid.Find("0/knapsack_item_num_label").GetComponent<UILabel>().text);
        Assert.Equal("3001", grid.Find("1/knapsack_item_icon").GetComponent<UISprite>().spriteName);
        Assert.False(row.Find("baseContentItem").gameObject.activeSelf);

        // TestFish, as the engine starts it in a scene.
        Assert.Equal(4, new GameObject("Test").AddComponent<TestFish>().sceneId);
    }
}
