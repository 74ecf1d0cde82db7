/*
 * Each test drives the game through its own screens: OpenFishing waits for the main screen's
 * fishing button and the panel's count label, Start clicks a play button and waits until the scene
 * manager reports a FishScene, and CatchAFish and FireAll tap the screen until the score rises or
 * the bullets run out. Confirm leaves a result panel and waits for the main screen, so a finished
 * session leaves the state that OpenFishing expects and sessions can be chained in a loop. The
 * last test builds the pricing manager on its own, without a login, and runs its Init to the end
 * by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Fishing from the main screen's fishing button: the panel's plays and rank rewards, a session in the
// fishing scene (the cannon fires where the screen is tapped, nets catch), its result and the way
// back; the stand-in server starts, pays and ends the sessions.
public class FishTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string MAIN = "DragonMainScene/Container/BasePanel/";
    private const string PANEL = ANCHOR + "FishMainPanel/";
    /// <summary>
    /// Root of the instantiated fishing scene; Confirm checks that its cannon is gone after the way
    /// back.
    /// </summary>
    private const string SCENE = "FishScene(Clone)/";

    private static void OpenFishing()
    {
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "LeftTable/10160")));
        Player.Click(MAIN + "LeftTable/10160");
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "Count")));
    }

    /// <summary>
    /// Returns the manager singleton once the scene has switched; the hidden main screen shows that
    /// a play replaces it rather than opening over it.
    /// </summary>
    private static FishManager Start(string button)
    {
        Player.Click(PANEL + button);
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is FishScene));
        Assert.False(Player.Shown(MAIN));
        return FishManager.GetInstance();
    }

    // The fish swim down the middle to the cannon: taps over it until a shot's net catches one.
    private static void CatchAFish(FishManager manager)
    {
        // Each try taps once, then advances 10 frames so the bullet and its net can land before
        // the score is read; after 40 tries without a catch the assert fails.
        Assert.True(World.FramesUntil(() =>
        {
            EngineHost.Tap(640, 600);
            World.Frames(10);
            return manager.GetFishInfo().GetScore() > 0;
        }, 40));
    }

    // The session's last bullets; it ends when they are gone.
    private static void FireAll(FishManager manager, string resultPanel)
    {
        // No frame cap: the loop ends only when the remaining bullets reach zero, one tap and one
        // frame at a time.
        while (manager.GetFishInfo().GetRemainBullet() > 0)
        {
            EngineHost.Tap(640, 600);
            World.Frames(1);
        }
        Assert.True(World.FramesUntil(() => Player.Shown(resultPanel)));
    }

    private static void Confirm(string button)
    {
        Player.Click(button);
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "LeftTable")));
        Assert.False(Player.Shown(SCENE + "Cannon"));
    }

    [Fact]
    public void ACoinSessionPaysItsScoreInCoinsAndSpendsAFreePlay()
    {
        Player.LogIn();
        OpenFishing();
        Assert.Equal("Free plays left: 3", Player.Text(PANEL + "Count"));
        Transform rows = GameObject.Find(PANEL + "CoinRank").transform;
        Assert.Equal("2-10", rows.GetChild(1).Find("fish_reward_rank_lab").GetComponent<UILabel>().text);
        Assert.Equal("300", rows.GetChild(1).Find("reward_item_grid/0/knapsack_item_num_label").GetComponent<UILabel>().text);
        int coin = KnapsackManager.GetInstance().GetCoin();

        FishManager manager = Start("CoinBtn");
        Assert.Equal("20", Player.Text(SCENE + "UI/Panel/Time"));
        CatchAFish(manager);
        Assert.Equal(manager.GetFishInfo().GetScore().ToString(), Player.Text(SCENE + "UI/Panel/Coin"));
        FireAll(manager, "FishTipPanel");
        string score = manager.GetFishInfo().GetScore().ToString();
        Assert.Equal(score, Player.Text("FishTipPanel/Score"));
        Assert.Equal(score, Player.Text("FishTipPanel/Coin"));
        // The bag gains exactly the session's score, the same number the tip panel shows as both
        // score and coins.
        Assert.Equal(coin + int.Parse(score), KnapsackManager.GetInstance().GetCoin());

        Confirm("FishTipPanel/ConfirmBtn");
        OpenFishing();
        Assert.Equal("Free plays left: 2", Player.Text(PANEL + "Count"));
    }

    // Each caught fish of the material scene drops its own material (fish 2 an essence, fish 3 a
    // summon ticket), which the result panel lists.
    [Fact]
    public void AMaterialSessionGivesEachCaughtFishsMaterial()
    {
        Player.LogIn();
        OpenFishing();
        FishManager manager = Start("MaterialBtn");
        int essence = KnapsackManager.GetInstance().GetItemNum(3001);
        int ticket = KnapsackManager.GetInstance().GetItemNum(3003);
        CatchAFish(manager);
        // The saved fishCounts has one key per fish caught, so Single both names the caught fish
        // and fails if two kinds were caught.
        int fishId = int.Parse(manager.GetFishInfo().Save().Get("fishCounts").GetKeys().Single());
        int material = fishId == 2 ? 3001 : 3003;
        // The summed count must rise by exactly one, so exactly one material arrived, whichever
        // fish dropped it.
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(3001) + KnapsackManager.GetInstance().GetItemNum(3003) == essence + ticket + 1));
        Assert.Equal(material == 3001 ? essence + 1 : essence, KnapsackManager.GetInstance().GetItemNum(3001));

        FireAll(manager, "FishMaterialResultPanel");
        Transform item = GameObject.Find("FishMaterialResultPanel/Grid").transform.GetChild(0);
        Assert.Equal(KnapsackManager.GetInstance().GetItemName(material), item.Find("knapsack_item_name_label").GetComponent<UILabel>().text);
        Confirm("FishMaterialResultPanel/ConfirmBtn");
    }

    // Past the free plays a play is bought with diamonds, at the next price of the scene's table.
    [Fact]
    public void PastTheFreePlaysAPlayCostsDiamonds()
    {
        Player.LogIn();
        // Three coin sessions spend the three free plays that the first test shows.
        for (int i = 0; i < 3; i++)
        {
            OpenFishing();
            FireAll(Start("CoinBtn"), "FishTipPanel");
            Confirm("FishTipPanel/ConfirmBtn");
        }
        OpenFishing();
        Assert.Equal("Next play: 10 diamonds (3 left)", Player.Text(PANEL + "Count"));
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        // The returned manager is not needed here; only the diamonds taken for the play are
        // checked.
        Start("CoinBtn");
        Assert.Equal(diamond - 10, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void FishLSManagerPricesThePlays()
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        Base.FishLSManager fish = new Base.FishLSManager(new GameObject("FishLS").AddComponent<LSharpBehavior>());
        System.Collections.IEnumerator init = fish.Init();
        // Init is an iterator, so calling MoveNext until it returns false runs all its steps at
        // once, without a coroutine runner.
        while (init.MoveNext()) { }
        // With 3 plays used and 1 bought, no free play is left; the next bought play costs 20 and
        // 2 purchases remain.
        fish.RefreshCount(JsonUtility.ToObject("{\"boughtFishGameCount\": 1, \"usedFishGameCount\": 3}"));
        Assert.False(fish.CheckHasFreeCount());
        Assert.Equal(0, fish.GetFreeCountRemain());
        Assert.Equal(20, fish.GetCurrentBuyCountCost(1));
        Assert.Equal(2, fish.GetBuyCountRemain());
        // With 5 bought, the price reads 0 and no purchase is offered.
        fish.RefreshCount(JsonUtility.ToObject("{\"boughtFishGameCount\": 5, \"usedFishGameCount\": 1}"));
        Assert.Equal(0, fish.GetCurrentBuyCountCost(1));
        Assert.False(fish.CheckHasBuyChance());
        Assert.Equal(2, fish.GetRankRewardList(1).Count);
        // 1 has a rank reward list of two rows; 3 has none and gives null rather than an empty
        // list.
        Assert.Null(fish.GetRankRewardList(3));
    }
}
