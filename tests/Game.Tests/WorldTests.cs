using System.Linq;
using UnityEngine;
using Xunit;

// The world map under the main screen: taps walk the player (the host's tap command, through Input),
// characters open their function, other players come with their followers, the settings panel holds
// the map's setting and the plot dialogs, which show in the hero story battles.
public class WorldTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string MAIN = "DragonMainScene/Container/BasePanel/";
    private const string ME = "WorldMap/Characters/Me";

    private static Transform LogIn()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(ME)));
        World.Frames(2);
        return GameObject.Find(ME).transform;
    }

    // The map's camera looks down on the player from 10 up, 90 pixels to a unit on the 1280x720
    // screen: the screen point over the map point (x, z) seen from the camera where it stands.
    private static void TapMapAt(float x, float z)
    {
        Vector3 camera = GameObject.Find("WorldMap/MainCamera").transform.position;
        EngineHost.Tap(640 + (x - camera.x) * 90, 360 + (z - camera.z) * 90);
    }

    [Fact]
    public void ATapWalksThePlayerThereAndTheCameraFollows()
    {
        Transform me = LogIn();
        TapMapAt(-2, -3);
        World.Frames(3);
        Assert.True(me.Find("Role").GetComponent<Elvevex.MyRoleController>().isMoving);
        Assert.True(World.FramesUntil(() => me.position == new Vector3(-2, 0, -3)));
        World.Frames(3);
        Assert.Equal(new Vector3(-2, 10, -3), GameObject.Find("WorldMap/MainCamera").transform.position);
        Assert.True(me.Find("Role").GetComponent<Animator>().GetBool("stand"));
    }

    // The fisherman's function is fishing: the player walks to stand in front of him (half a unit
    // along his facing), and the chat opens the fishing panel. The smith has no function.
    [Fact]
    public void ATapOnACharacterWalksToItAndOpensItsFunction()
    {
        Transform me = LogIn();
        Assert.Equal("Fishing", Player.Text("WorldMap/Npcs/4/Function"));
        Assert.False(Player.Shown("WorldMap/Npcs/1/Function"));
        TapMapAt(3, 2);
        World.Frames(5);
        Assert.False(Player.Shown(ANCHOR + "FishMainPanel"));
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "FishMainPanel")));
        Assert.Equal(new Vector3(2.5f, 0, 2), me.position);
    }

    // A tap on another player shows the main screen's icon of that player.
    [Fact]
    public void ATapOnAnotherPlayerShowsWhoItIs()
    {
        LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown("WorldMap/OtherPlayers/other_player_0/OtherPlayer")));
        Assert.False(Player.Shown(MAIN + "InterludeOtherPlayer"));
        Vector3 mira = GameObject.Find("WorldMap/OtherPlayers/other_player_0").transform.position;
        TapMapAt(mira.x, mira.z);
        World.Frames(1);
        Assert.Equal("Mira", Player.Text(MAIN + "InterludeOtherPlayer/Name"));
        Assert.Equal(Vector3.zero, GameObject.Find(ME).transform.position);
    }

    // The server's other player comes with a follower on its own agent, which walks after it.
    [Fact]
    public void AnOtherPlayersFollowerWalksBehindIt()
    {
        LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown("WorldMap/OtherPlayers/follower_70003/Charactor_70003")));
        Elvevex.FollowerController follower = GameObject.Find("WorldMap/OtherPlayers/follower_70003/Charactor_70003").GetComponent<Elvevex.FollowerController>();
        Transform mira = GameObject.Find("WorldMap/OtherPlayers/other_player_0").transform;
        Assert.Same(mira, follower.followTarget.transform.parent);
        Assert.True(World.FramesUntil(() => follower.isMoving));
        Assert.True(World.FramesUntil(() => Vector3.Distance(follower.transform.parent.position, mira.position - new Vector3(0, 0, 2)) <= 1.1f));
    }

    // The player's own head tip shows the name and the guild; the head panel's title choice and
    // rename change it.
    [Fact]
    public void ThePlayersHeadTipFollowsTheTitleChoiceAndTheRename()
    {
        LogIn();
        string tip = ME + "/Role/HeadTip/";
        Assert.Equal("Player", Player.Text(tip + "SelfName"));
        Assert.True(World.FramesUntil(() => Player.Text(tip + "Society") == "Dawn (President)"));
        Player.Click(MAIN + "Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/head_set_title_type_btn");
        Player.Click(ANCHOR + "SetTitleTypePanel/CoupleBtn");
        Assert.True(World.FramesUntil(() => Player.Text(tip + "Society") == "Husband of Aria"));

        Player.Click(ANCHOR + "HeadPanel/head_modify_name_btn");
        GameObject.Find(ANCHOR + "ModifyNamePanel/NameInput").GetComponent<UIInput>().value = "Knight";
        Player.Click(ANCHOR + "ModifyNamePanel/OkBtn");
        Assert.True(World.FramesUntil(() => Player.Text(tip + "SelfName") == "Knight"));
    }

    // The main screen's box hides the other players with their followers; shown again, each has
    // one follower.
    [Fact]
    public void HidingTheOtherPlayersTakesTheirFollowersToo()
    {
        LogIn();
        Transform others = GameObject.Find("WorldMap/OtherPlayers").transform;
        Assert.True(World.FramesUntil(() => Player.Shown("WorldMap/OtherPlayers/follower_70003")));
        Player.Click(MAIN + "OtherPlayerBox");
        World.Frames(1);
        Assert.Equal(0, others.childCount);
        Player.Click(MAIN + "OtherPlayerBox");
        Assert.True(World.FramesUntil(() => Player.Shown("WorldMap/OtherPlayers/other_player_0")));
        Assert.Equal(new[] { "other_player_0", "follower_70003" }, new[] { 0, 1 }.Select(i => others.GetChild(i).name));
        Assert.Equal(2, others.childCount);
    }

    // The settings panel opens the map's setting: the other players' limit, kept between 0 and the
    // configured most (20).
    [Fact]
    public void TheSettingsPanelSetsTheOtherPlayersLimitWithinItsRange()
    {
        LogIn();
        Player.Click(MAIN + "TopRightGrid/10001");
        Player.Click(ANCHOR + "SystemSettingPanel/InterludeBtn");
        string panel = ANCHOR + "InterludeSettingPanel/";
        Assert.Equal("Other players", Player.Text(panel + "Title"));
        Assert.Equal("5", Player.Text(panel + "Num"));
        Player.Click(panel + "PlusBtn");
        Assert.Equal("6", Player.Text(panel + "Num"));
        Player.Click(panel + "MaxBtn");
        Player.Click(panel + "PlusBtn");
        Assert.Equal("20", Player.Text(panel + "Num"));
        for (int i = 0; i < 21; i++)
        {
            Player.Click(panel + "DecBtn");
        }
        Assert.Equal(0, WorldMapManager.otherPlayerLimit);
        Player.Click(panel + "CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "InterludeSettingPanel")));
    }

    // The first story menu's fight, from the Trials button unless its panel is still open.
    private static void FightStory()
    {
        string card = ANCHOR + "TrialsPanel/Scroll View/Grid/hero_story_item_obj";
        if (!Player.Shown(ANCHOR + "HeroStoryPanel"))
        {
            Player.Click(MAIN + "BottomContainer/10036");
            Assert.True(World.FramesUntil(() => Player.Shown(card)));
            Player.Click(card);
        }
        Player.Click(ANCHOR + "HeroStoryPanel/hero_story_grid/1/hero_story_fight_btn");
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
    }

    // With the plot dialogs on, the story's battle waits on its menu's plot: its lines in turn, each
    // on its side, until they are read or skipped; then the battle plays to its end. With the dialogs
    // off no plot shows.
    [Fact]
    public void TheStoryBattleShowsItsPlotFirstWhenThePlotDialogsAreOn()
    {
        HeroWorld.LogIn();
        Player.Click(MAIN + "TopRightGrid/10001");
        Player.Click(ANCHOR + "SystemSettingPanel/PlotToggle");
        Player.Click(ANCHOR + "SystemSettingPanel/CloseBtn");
        FightStory();
        string plot = ANCHOR + "PlotDialogPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(plot + "left_role")));
        Assert.Equal("The forest is quiet. Too quiet.", Player.Text(plot + "left_role/left_text"));
        Player.Click(plot + "texture");
        Assert.Equal("Then let us wake it up!", Player.Text(plot + "right_role/right_text"));
        Assert.False(Player.Shown(plot + "left_role"));
        World.Frames(40);
        Assert.False(Player.Shown(ANCHOR + "HeroStoryWinPanel"));
        Player.Click(plot + "texture");
        Player.Click(plot + "skip_btn");
        Assert.False(Player.Shown(ANCHOR + "PlotDialogPanel"));
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "HeroStoryWinPanel"), 4000));

        Player.Click(ANCHOR + "HeroStoryWinPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "HeroStoryPanel")));
        Player.Click(MAIN + "TopRightGrid/10001");
        Player.Click(ANCHOR + "SystemSettingPanel/PlotToggle");
        Player.Click(ANCHOR + "SystemSettingPanel/CloseBtn");
        FightStory();
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "DungeonBattleLoseEndPanel"), 4000));
        Assert.False(Player.Shown(ANCHOR + "PlotDialogPanel"));
    }
}
