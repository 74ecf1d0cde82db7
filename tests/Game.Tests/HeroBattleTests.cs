using Base;
using UnityEngine;
using Xunit;

// The hero story and hero star trial battles, from the Trials cards of the main screen: the panel's
// button has the server compute the battle, the battle driver plays it over the panel, and its end
// goes to the stand-in server and back to the panel.
public class HeroBattleTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string STORY = ANCHOR + "HeroStoryPanel/hero_story_grid/";
    private const string TRIAL = ANCHOR + "EidolonTrialsPanel/";

    private static void OpenCard(string card)
    {
        HeroWorld.Open(10036);
        string path = ANCHOR + "TrialsPanel/Scroll View/Grid/" + card;
        Assert.True(World.FramesUntil(() => Player.Shown(path)));
        Player.Click(path);
    }

    // Plays the battle the button starts to its end panel.
    private static void Fight(string button, string endPanel)
    {
        Player.Click(button);
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
        Assert.False(Player.Shown(ANCHOR + "TrialsPanel"));
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + endPanel), 4000));
    }

    private static void Confirm(string endPanel)
    {
        Player.Click(ANCHOR + endPanel + "/confirm_btn");
        Assert.True(World.FramesUntil(() => !(HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene)));
        Assert.True(Player.Shown("DragonMainScene/Container/BasePanel"));
    }

    // A won story: the server's rewards show on the win panel and reach the bag; confirming goes
    // back to the story panel, which shows the try spent and the story cleared.
    [Fact]
    public void AWonHeroStoryShowsItsRewardsAndComesBackToTheStoryPanel()
    {
        OpenCard("hero_story_item_obj");
        Assert.Equal("Tries left: 3", Player.Text(STORY + "1/hero_story_count_label"));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Fight(STORY + "1/hero_story_fight_btn", "HeroStoryWinPanel");
        Transform grid = GameObject.Find(ANCHOR + "HeroStoryWinPanel/reward_grid").transform;
        Assert.Equal("200", grid.GetChild(1).Find("Num").GetComponent<UILabel>().text);
        Assert.Equal("3001", grid.GetChild(2).Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal(coin + 200, KnapsackManager.GetInstance().GetCoin());

        Confirm("HeroStoryWinPanel");
        Assert.Equal("Tries left: 2", Player.Text(STORY + "1/hero_story_count_label"));
        Assert.Equal("Stories cleared: 1", Player.Text(STORY + "1/hero_story_clear_label"));
        Assert.True(Player.Shown(ANCHOR + "TrialsPanel"));
    }

    // The story's hero exp (400) takes the hero from level 1 to 3 with 100 of the next 300: the
    // main screen's level, exp and main task tip show it, and so does a new login.
    [Fact]
    public void AWonHeroStoryGivesTheHeroExpAndLevels()
    {
        const string MAIN = "DragonMainScene/Container/BasePanel/";
        OpenCard("hero_story_item_obj");
        Fight(STORY + "1/hero_story_fight_btn", "HeroStoryWinPanel");
        Confirm("HeroStoryWinPanel");
        void Check()
        {
            Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Offset/MainTaskTip/Label")));
            Assert.Equal("3", Player.Text(MAIN + "Upper/Level"));
            Assert.Equal("100/300", Player.Text(MAIN + "Upper/Exp/ExpLabel"));
            Assert.Equal("Main task: reach level 5 (3/5)", Player.Text(MAIN + "Offset/MainTaskTip/Label"));
        }
        Check();
        Player.LogIn(keepServer: true);
        Check();
    }

    // The menu's next story is then too strong: the loss shows the lose panel and gives nothing; a
    // quit from the battle goes straight back and gives nothing either; a menu with no tries left
    // is refused with the server's error and no battle.
    [Fact]
    public void ALostOrQuitStoryGivesNothingAndAMenuWithNoTriesIsRefused()
    {
        OpenCard("hero_story_item_obj");
        Fight(STORY + "1/hero_story_fight_btn", "HeroStoryWinPanel");
        Confirm("HeroStoryWinPanel");
        int coin = KnapsackManager.GetInstance().GetCoin();
        Fight(STORY + "1/hero_story_fight_btn", "DungeonBattleLoseEndPanel");
        Confirm("DungeonBattleLoseEndPanel");
        Assert.Equal("Tries left: 2", Player.Text(STORY + "1/hero_story_count_label"));

        Player.Click(STORY + "1/hero_story_fight_btn");
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
        BattleHandleManager.GetInstance().OnPauseQuit();
        Assert.True(World.FramesUntil(() => Player.Shown(STORY + "1")));
        Assert.False(Player.Shown(ANCHOR + "DungeonBattleLoseEndPanel"));
        Assert.Equal("Tries left: 2", Player.Text(STORY + "1/hero_story_count_label"));
        Assert.Equal(coin, KnapsackManager.GetInstance().GetCoin());

        Player.Click(STORY + "2/hero_story_fight_btn");
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        Assert.Equal("No tries left for this story.", Player.Text("WeakTipPanel/weaktip_text_label"));
        Assert.False(HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene);
    }

    // A won star trial raises the hero's star on the server and shows the improve win panel; back on
    // the trial panel the next star is the last one.
    [Fact]
    public void AWonStarTrialRaisesTheHerosStar()
    {
        OpenCard("eidolon_trials_item_obj");
        Assert.Equal(BJUtility.CreateQualityStar(2, false), Player.Text(TRIAL + "trials_next_star_label"));
        Fight(TRIAL + "trials_fight_btn", "HeroImproveWinPanel");
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo().GetStar() == 2));
        Assert.True(HeroManager.GetInstance().GetIsStarBattleWin());
        Confirm("HeroImproveWinPanel");
        Assert.Equal(BJUtility.CreateQualityStar(2, false), Player.Text(TRIAL + "trials_star_label"));
        Assert.Equal(BJUtility.CreateQualityStar(3, false), Player.Text(TRIAL + "trials_next_star_label"));
    }

    // The next star's trial is lost: the server closes it for an hour, the panel says when it opens
    // and a new try is refused there.
    [Fact]
    public void ALostOrQuitStarTrialClosesTheTrial()
    {
        OpenCard("eidolon_trials_item_obj");
        Fight(TRIAL + "trials_fight_btn", "HeroImproveWinPanel");
        Confirm("HeroImproveWinPanel");
        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Fight(TRIAL + "trials_fight_btn", "DungeonBattleLoseEndPanel");
        Assert.True(HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime >= now + 3600);
        Confirm("DungeonBattleLoseEndPanel");
        Assert.StartsWith("Opens again in", Player.Text(TRIAL + "trials_open_label"));
        Player.Click(TRIAL + "trials_fight_btn");
        Assert.Equal("The trial is closed for now.", Player.Text("WeakTipPanel/weaktip_text_label"));
        Assert.False(HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene);
        Assert.Equal(2, HeroManager.GetInstance().GetHeroInfo().GetStar());
    }
}
