using Base;
using UnityEngine;
using Xunit;

// The hero story and hero star trial battles: nothing in the first commit opens them (their panels
// are scripts it lacks), so each is entered as the game enters a battle over the main screen
// (a storeContent BattlePlayerScene with the battle data its Wrap packed), and its handler is made
// as the battle scene makes it; the playback's end goes to the stand-in server.
public class HeroBattleTests
{
    private const string MAIN = "DragonMainScene/Container/BasePanel";

    private static void Enter(JsonValue battle, int lastResult)
    {
        battle.Add("lastResult", lastResult);
        BattlePlayerScene scene = new BattlePlayerScene(battle, "BattleScene");
        scene.SetBackUIState(SceneBackUIState.storeContent);
        HTSceneManager.GetInstance().LoadScene(scene);
        Assert.False(Player.Shown(MAIN));
    }

    private static void LogIn()
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));
    }

    private static void PlayStory(int menuId, int storyIndex, int lastResult)
    {
        JsonValue battle = JsonValue.Object();
        HeroDungeonBattleSceneHandler.Wrap(battle, storyIndex, menuId);
        Enter(battle, lastResult);
        new HeroDungeonBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
    }

    private static void PlayTrial(bool isAdvanceStar, int lastResult)
    {
        JsonValue battle = JsonValue.Object();
        HeroImproveBattleSceneHandler.Wrap(battle, isAdvanceStar, 0, 1, 2);
        Enter(battle, lastResult);
        new HeroImproveBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
    }

    // A won story: the server's rewards show on the win panel and reach the bag; confirming goes
    // back to the main screen the battle was entered over.
    [Fact]
    public void AWonHeroStoryShowsItsRewardsAndConfirmGoesBackToTheMainScreen()
    {
        LogIn();
        int coin = KnapsackManager.GetInstance().GetCoin();
        PlayStory(1, 0, 1);
        Assert.True(World.FramesUntil(() => Player.Shown("HeroStoryWinPanel")));
        Transform grid = GameObject.Find("HeroStoryWinPanel/reward_grid").transform;
        Assert.Equal(3, grid.childCount);
        Assert.Equal("200", grid.GetChild(1).Find("Num").GetComponent<UILabel>().text);
        Assert.Equal("3001", grid.GetChild(2).Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal(coin + 200, KnapsackManager.GetInstance().GetCoin());

        Player.Click("HeroStoryWinPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));
        Assert.False(Player.Shown("HeroStoryWinPanel"));
        Assert.False(HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene);
    }

    // A lost story shows the lose panel and gives nothing; a quit goes straight back; a menu with no
    // tries left is refused with the server's error and no end panel.
    [Fact]
    public void ALostOrQuitStoryGivesNothingAndAMenuWithNoTriesIsRefused()
    {
        LogIn();
        int coin = KnapsackManager.GetInstance().GetCoin();
        PlayStory(1, 1, 0);
        Assert.True(World.FramesUntil(() => Player.Shown("DungeonBattleLoseEndPanel")));
        Player.Click("DungeonBattleLoseEndPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));

        JsonValue battle = JsonValue.Object();
        HeroDungeonBattleSceneHandler.Wrap(battle, 0, 1);
        Enter(battle, 1);
        new HeroDungeonBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
        BattleHandleManager.GetInstance().OnPauseQuit();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));
        Assert.False(Player.Shown("HeroStoryWinPanel"));
        Assert.Equal(coin, KnapsackManager.GetInstance().GetCoin());

        PlayStory(2, 0, 1);
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        Assert.Equal("No tries left for this story.", Player.Text("WeakTipPanel/weaktip_text_label"));
        World.Frames(10);
        Assert.False(Player.Shown("HeroStoryWinPanel"));
        Assert.Equal(coin, KnapsackManager.GetInstance().GetCoin());
    }

    // A won star trial raises the hero's star on the server, shows the improve win panel and opens
    // the trial again; confirming goes back to the main screen.
    [Fact]
    public void AWonStarTrialRaisesTheHerosStarAndShowsTheWinPanel()
    {
        LogIn();
        HeroManager.GetInstance().SetStarAdvance(true);
        PlayTrial(false, 1);
        Assert.True(World.FramesUntil(() => Player.Shown("HeroImproveWinPanel")));
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo().GetStar() == 2));
        Assert.True(HeroManager.GetInstance().GetIsStarBattleWin());
        Assert.False(HeroManager.GetInstance().GetIsStarAdvance());
        Assert.Equal(0, HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime);

        Player.Click("HeroImproveWinPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));
        Assert.False(Player.Shown("HeroImproveWinPanel"));
    }

    // An advance-star win opens the hero's info panel instead (the way back is the advance UI's);
    // a loss shows the lose panel and keeps the server's reopening time; a quit keeps it too and
    // drops the fail token; the battle's special button opens the strengthen panel.
    [Fact]
    public void StarTrialAdvanceWinLossQuitAndSpecial()
    {
        LogIn();
        PlayTrial(true, 1);
        Assert.True(World.FramesUntil(() => Player.Shown("base_eidolon_info_panel")));
        Assert.Equal("1", Player.Text("base_eidolon_info_panel/eidolon_info_level_label"));
        Assert.False(Player.Shown("HeroImproveWinPanel"));
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo().GetStar() == 2));
        Player.Click("base_eidolon_info_panel/close_btn");
        HeroImproveBattleSceneHandler.BackAdvanceUI();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));

        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        PlayTrial(false, 0);
        Assert.True(World.FramesUntil(() => Player.Shown("DungeonBattleLoseEndPanel")));
        Assert.True(HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime >= now + 3600);
        Assert.Equal(2, HeroManager.GetInstance().GetHeroInfo().GetStar());
        Player.Click("DungeonBattleLoseEndPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));

        HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime = 0;
        HeroManager.GetInstance().SetAdvanFailToken("t1");
        JsonValue battle = JsonValue.Object();
        HeroImproveBattleSceneHandler.Wrap(battle, false, 0, 2, 3);
        Enter(battle, 1);
        new HeroImproveBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
        BattleHandleManager.GetInstance().OnSpecial();
        Assert.True(Player.Shown("HeroPromoteStrenthPanel"));
        BattleHandleManager.GetInstance().OnPauseQuit();
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime >= now + 3600));
        Assert.Equal(string.Empty, HeroManager.GetInstance().GetAdvanceFailToken());
        Assert.True(TBBattleContext.GetInstance().GetBattleExtendData().Get("isQuit").GetBoolean());
        Assert.Equal(2, HeroManager.GetInstance().GetHeroInfo().GetStar());
        Assert.True(Player.Shown(MAIN));
    }
}

