using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class GuildWarTests
{
    // A fight's data entered as the program enters a battle; the driver plays it on the field.
    private static void Fight(JsonValue battle)
    {
        BattlePlayerScene scene = new BattlePlayerScene(battle, "BattleScene");
        scene.Init();
        scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
        HTSceneManager.GetInstance().LoadScene(scene);
    }

    private const string ROUND = "\"rounds\": [{\"agents\": [{\"id\": 1, \"isAttack\": true, \"pos\": 0, \"hp\": 500, \"charactorId\": 1}, "
        + "{\"id\": 11, \"isAttack\": false, \"pos\": 0, \"hp\": 100, \"charactorId\": 10002}], "
        + "\"skillEventInfos\": [{\"cast\": 1, \"skill\": \"SkillRunHit\", \"target\": 11, \"hpOffset\": -100}]}]";

    // A guild land fight (GvG): the battle scene factory makes its handler and the header of both
    // sides over the field: attackers on the left (named from the far end), defenders on the right,
    // each slot with its team's hero; a death broadcast marks the slot before the index and moves the
    // name plate to it, and a reverted view swaps the sides. The fight ends on the GvG panel with the
    // server's result.
    [Fact]
    public void AGuildLandFightShowsBothSidesAndEndsOnTheGvgPanel()
    {
        GuildTests.LogIn();
        string team = "{\"members\": [{\"isHero\": 0, \"level\": 5, \"connectId\": \"9\", \"name\": \"Pet\"}, {\"isHero\": 1, \"level\": 30, \"connectId\": \"7\", \"name\": \"{0}\"}]}";
        JsonValue battle = JsonValue.Parse("{\"battleType\": 4, \"isRevert\": false, \"battleInfo\": {\"result\": 1}, \"attacks\": [" + team.Replace("{0}", "A1") + ", "
            + team.Replace("{0}", "A2") + "], \"defends\": [" + team.Replace("{0}", "D1") + "], " + ROUND + "}");
        Fight(battle);
        Assert.True(World.FramesUntil(() => TBDPlayerModel.GetInstance() != null));
        Transform ui = TBDPlayerModel.GetInstance().transform.Find("GvgBattleUI");
        Transform a1 = ui.Find("Left/gvg_battle_left_item_object_2");
        Assert.Equal("A1", a1.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("30", a1.Find("Level").GetComponent<UILabel>().text);
        Assert.Equal("A2", ui.Find("Left/gvg_battle_left_item_object_1/Name").GetComponent<UILabel>().text);
        Assert.Equal("D1", ui.Find("Right/gvg_battle_left_item_object_1/Name").GetComponent<UILabel>().text);
        Assert.Equal("Attack", ui.Find("VsLeft").GetComponent<UILabel>().text);

        EventNotificationCenter.GetInstance().Broadcast<int, int, bool>("battle_gvg_ui_is_die_show", 1, 1, false);
        Assert.Equal("Fallen", a1.Find("Die").GetComponent<UILabel>().text);
        Assert.False(a1.Find("Head").gameObject.activeSelf);
        Assert.True(a1.Find("HeadDie").gameObject.activeSelf);
        Assert.False(a1.Find("NameBg").gameObject.activeSelf);
        Assert.True(ui.Find("Left/gvg_battle_left_item_object_1/NameBg").gameObject.activeSelf);
        Assert.False(ui.Find("Right/gvg_battle_left_item_object_1/Die").gameObject.activeSelf);

        Assert.True(World.FramesUntil(() => Player.Shown("GvgBattleEndPanel")));
        Assert.True(Player.Shown("GvgBattleEndPanel/Win"));
        Assert.False(Player.Shown("GvgBattleEndPanel/Lose"));

        TBBattleContext.GetInstance().Init(JsonValue.Parse("{\"isRevert\": true}"));
        BaseBehavior.GetControllerObj<GvgBattleUIObjectCreator>(ui.gameObject).Init(battle);
        World.Frames(1);
        Assert.Equal("D1", ui.Find("Left/gvg_battle_left_item_object_1/Name").GetComponent<UILabel>().text);
        Assert.Equal(2, ui.Find("Right").childCount);
        Assert.Equal("Defence", ui.Find("VsLeft").GetComponent<UILabel>().text);
    }

    // A guild point fight as its handler wraps it: the driver ends it on the guild point panel with
    // the result its wrap wrote, for the player.
    [Fact]
    public void AGuildPointFightEndsOnItsPanelWithTheWrappedResult()
    {
        GuildTests.LogIn();
        JsonValue battle = JsonValue.Parse("{\"battleType\": 5, " + ROUND + "}");
        JsonValue battleInfo = GuildPointBattleSceneHandler.Wrap(battle, JsonValue.Object(), 0);
        Assert.Equal("Player", battleInfo.Get("playerInfo").Get("name").GetString());
        Fight(battle);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildPointBattleEndPanel")));
        Assert.True(Player.Shown("GuildPointBattleEndPanel/Lose"));
        Assert.False(Player.Shown("GuildPointBattleEndPanel/Win"));
    }

    private static Transform Row(string grid, int i)
    {
        return GameObject.Find(grid).transform.GetChild(i);
    }

    // The guild battle main panel shows the server's activity, ranking and command levels; raising a
    // command in the buff panel spends the guild's usable activity.
    [Fact]
    public void GuildBattleMainPanelShowsTheRankAndRaisingABuffSpendsActivity()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Assert.True(World.FramesUntil(() => Player.Text("GuildBattleMainPanel/guildActVal") == "350"));
        Assert.Equal("Gold Field", Player.Text("GuildBattleMainPanel/battlePointName"));
        Assert.Equal("S1.Dawn", Row("GuildBattleMainPanel/RankList/Grid", 0).Find("Detail/Name").GetComponent<UILabel>().text);
        Assert.Equal("S1.Dusk", Row("GuildBattleMainPanel/RankList/Grid", 1).Find("Detail/Name").GetComponent<UILabel>().text);
        Assert.Equal("0", Row("GuildBattleMainPanel/Buffs", 0).Find("buffItemLevel").GetComponent<UILabel>().text);
        Player.Click("GuildBattleMainPanel/ActExplainBtn");
        Assert.Equal("Guild activity", Player.Text("ExplainPanel/Title"));
        Player.Click("ExplainPanel/CloseBtn");

        Player.Click("GuildBattleMainPanel/BuffBtn");
        Assert.Equal("150", Player.Text("GuildBattleBuffPanel/Remain"));
        Transform buff = Row("GuildBattleBuffPanel/Buffs", 1);
        Assert.Equal("100", buff.Find("Cost/Val").GetComponent<UILabel>().text);
        buff.Find("Btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Text("GuildBattleBuffPanel/Remain") == "50"));
        Assert.Equal("1", Row("GuildBattleMainPanel/Buffs", 0).Find("buffItemLevel").GetComponent<UILabel>().text);
        // The next level costs 300 of the 50 left: refused before it is sent.
        Assert.Equal("300", buff.Find("Cost/Val").GetComponent<UILabel>().text);
        buff.Find("Btn").SendMessage("OnClick");
        Assert.Equal("Not enough guild activity", Player.Text("WeakTipPanel/weaktip_text_label"));
    }

    // Entering the war from the main panel builds the map and guild bars from the space info; the
    // kill rank and my teams panels open from it with the server's rows.
    [Fact]
    public void GuildWarPanelShowsTheMapKillRankAndMyTeams()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Player.Click("GuildBattleMainPanel/EnterBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarPanel") && Player.Text("GuildWarPanel/RestReviveValue") != ""));
        Assert.Equal("Dawn", Row("GuildWarPanel/GuildInfos", 0).Find("GuildName").GetComponent<UILabel>().text);
        Assert.Equal("2", Row("GuildWarPanel/GuildInfos", 0).Find("StrongHoldNum").GetComponent<UILabel>().text);
        Assert.Equal("Dusk", Row("GuildWarPanel/GuildInfos", 1).Find("GuildName").GetComponent<UILabel>().text);
        int revives = GuildManager.GetInstance().ReliveAllCount - GuildManager.GetInstance().ReliveCount;
        Assert.Equal(revives.ToString(), Player.Text("GuildWarPanel/RestReviveValue"));

        Player.Click("GuildWarPanel/KillRankBtn");
        Assert.True(World.FramesUntil(() => Player.Text("GuildWarKillRankPanel/Me/Kill") == "3"));
        Assert.Equal("Rival", Row("GuildWarKillRankPanel/Grid", 0).Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("j_jiangli_top02", Row("GuildWarKillRankPanel/Grid", 1).Find("RankSprite").GetComponent<UISprite>().spriteName);

        Assert.Equal(new[] { "Rival", "Player", "Ally" }, GameObject.Find("GuildWarKillRankPanel/Grid").transform.Cast<Transform>().Select(r => r.Find("Name").GetComponent<UILabel>().text));
        Assert.Equal(new[] { "Kill Rank", "Dusk", "5" }, new[] { "GuildWarKillRankPanel/Title", "GuildWarKillRankPanel/Grid/Item/Guild", "GuildWarKillRankPanel/Grid/Item/Kill" }.Select(Player.Text));

        Player.Click("GuildWarPanel/MyTeamBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarMyTeamPanel/Grid").transform.childCount == 1));
        Transform team = Row("GuildWarMyTeamPanel/Grid", 0);
        Assert.Equal(new[] { "Stronghold:", "Stronghold", "Withdraw" }, new[] { "GuildName", "StrongHold", "LeaveBtn/Label" }.Select(n => team.Find(n).GetComponent<UILabel>().text));
        Assert.Equal("101", team.Find("Pos0").GetChild(0).Find("Icon").GetComponent<UISprite>().spriteName);
        Player.Click("GuildWarMyTeamPanel/CloseBtn");
    }

    // The activity boxes in the buff panel: the one the guild's activity reached and not yet claimed
    // is claimable; claiming it gives its reward and opens it.
    [Fact]
    public void ClaimingAReachedActivityBoxGivesItsRewardAndOpensIt()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Assert.True(World.FramesUntil(() => Player.Text("GuildBattleMainPanel/guildActVal") == "350"));
        Player.Click("GuildBattleMainPanel/BuffBtn");
        Transform boxes = GameObject.Find("GuildBattleBuffPanel/Slider/Boxes").transform;
        UISprite claimed = boxes.GetChild(1).Find("Box").GetComponent<UISprite>();
        UISprite reached = boxes.GetChild(2).Find("Box").GetComponent<UISprite>();
        Assert.Equal("box_open", claimed.spriteName);
        Assert.True(reached.GetComponent<Animation>().enabled);
        int before = KnapsackManager.GetInstance().GetItemNum(1002);
        reached.gameObject.SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => reached.spriteName == "box_open"));
        Assert.False(reached.GetComponent<BoxCollider>().enabled);
        Assert.Equal(before + 20, KnapsackManager.GetInstance().GetItemNum(1002));

        // A box already claimed only previews its reward.
        claimed.gameObject.SendMessage("OnClick");
        Assert.Equal("Reach 100 activity", Player.Text("DailyTaskActiveUIPanel/Title"));
        Assert.Equal("500", Player.Text("DailyTaskActiveUIPanel/Grid/Item/Num"));
        Assert.Equal("1001", GameObject.Find("DailyTaskActiveUIPanel/Grid/Item/Icon").GetComponent<UISprite>().spriteName);
        Player.Click("DailyTaskActiveUIPanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("DailyTaskActiveUIPanel")));
    }

    // The rank rewards of the guild battle: a row per ranked reward, with its items.
    [Fact]
    public void RankRewardsShowEachRanksItems()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Player.Click("GuildBattleMainPanel/RewardRankBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildBattleRewardPanel/Grid/Item/Rewards/Reward/Icon") && Player.Text("GuildBattleRewardPanel/Grid/Item/Rank") != ""));
        Assert.Equal("Rank rewards", Player.Text("GuildBattleRewardPanel/Title"));
        Transform row = GameObject.Find("GuildBattleRewardPanel/Grid/Item").transform;
        Assert.Equal("Gold Field, rank 1", row.Find("Rank").GetComponent<UILabel>().text);
        Transform rewards = row.Find("Rewards");
        Assert.True(World.FramesUntil(() => !rewards.GetChild(0).gameObject.activeSelf));
        Transform reward = Assert.Single(rewards.Cast<Transform>().Where(t => t.gameObject.activeSelf));
        Assert.Equal("100", reward.Find("Num").GetComponent<UILabel>().text);
        Assert.Equal("1002", reward.Find("Icon").GetComponent<UISprite>().spriteName);
    }

    private static void EnterWar()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Player.Click("GuildBattleMainPanel/EnterBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarPanel") && Player.Text("GuildWarPanel/RestReviveValue") != ""));
    }

    // The revive panel lists the player's fallen eidolons; reviving the one selected takes it off
    // the list and uses one revive.
    [Fact]
    public void RevivingAFallenEidolonUsesOneRevive()
    {
        EnterWar();
        Player.Click("GuildWarPanel/ReviveBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarRevivePanel/Grid").transform.childCount == 2));
        Assert.Equal("101", Row("GuildWarRevivePanel/Grid", 1).Find("Icon/Sprite").GetComponent<UISprite>().spriteName);
        int rest = int.Parse(Player.Text("GuildWarRevivePanel/Rest"));
        Row("GuildWarRevivePanel/Grid", 1).Find("Bg").SendMessage("OnClick");
        Player.Click("GuildWarRevivePanel/ReviveBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarRevivePanel/Grid").transform.childCount == 1));
        Assert.Equal((rest - 1).ToString(), Player.Text("GuildWarRevivePanel/Rest"));
        Assert.False(GuildManager.GetInstance().GuildWarPlayerHpRemain.ContainsKey(101));
    }

    // Tapping the guild's own stronghold on the map opens its station: the player's defending team
    // in the first slot (withdrawable), free slots to station in, and the production with buff 4.
    [Fact]
    public void OwnStrongholdShowsItsStationedTeams()
    {
        EnterWar();
        OpenOwnStation();
        Assert.Equal("Stronghold", Player.Text("GuildWarStationPanel/Title"));
        Transform mine = Row("GuildWarStationPanel/Grid", 1);
        Assert.Equal("Player", mine.Find("Player").GetComponent<UILabel>().text);
        Assert.Equal("Dawn", mine.Find("Guild").GetComponent<UILabel>().text);
        Assert.Equal("Withdraw", mine.Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.Equal("30", mine.Find("Pos1").GetChild(0).Find("Lv").GetComponent<UILabel>().text);
        Assert.Equal("Station", Row("GuildWarStationPanel/Grid", 2).Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.Equal("Produces 15", Player.Text("GuildWarStationPanel/Tip"));
    }

    private static Transform OpenOwnStation()
    {
        return OpenStation(1, 0);
    }

    private static Transform OpenStation(int x, int y)
    {
        GameObject.Find("GuildWarPanel/SmallBattleGround/Grid").transform.GetChild(y).GetChild(x).SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarStationPanel") && Player.Text("GuildWarStationPanel/Tip") != ""));
        return GameObject.Find("GuildWarStationPanel/Grid").transform;
    }

    // The lineup a free slot of the station opens, ready when its auto lineup button takes clicks.
    private static Transform OpenLineup(Transform slot)
    {
        slot.Find("Btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("EmbattleGuildWarUIPanel/key_embattle")
            && GameObject.Find("EmbattleGuildWarUIPanel/key_embattle").GetComponent<Collider>().enabled));
        return GameObject.Find("EmbattleGuildWarUIPanel").transform;
    }

    private static Transform Icon(Transform lineup, string unitId)
    {
        foreach (Transform icon in lineup.Find("scrollview/container"))
        {
            if (icon.name.EndsWith(unitId))
            {
                return icon;
            }
        }
        return null;
    }

    // A free slot of the guild's stronghold opens the lineup; the eidolon chosen there is
    // stationed in that slot, and the station and the player's teams show it.
    [Fact]
    public void StationingAnEidolonFromTheLineupPutsItInTheSlot()
    {
        EnterWar();
        Transform lineup = OpenLineup(OpenOwnStation().GetChild(2));
        Assert.Equal("Station", lineup.Find("fight_btn/shadowisland_fighttitle_label").GetComponent<UILabel>().text);
        Icon(lineup, "10001").SendMessage("OnClick");
        Assert.Equal("900", lineup.Find("embattle_val_label").GetComponent<UILabel>().text);
        Assert.Equal('0', Icon(lineup, "10001").name[0]);
        lineup.Find("fight_btn").SendMessage("OnClick");
        Transform slot = Row("GuildWarStationPanel/Grid", 2);
        Assert.True(World.FramesUntil(() => slot.Find("Player").GetComponent<UILabel>().text == "Player"));
        Assert.Equal("5", slot.Find("Pos1").GetChild(0).Find("Lv").GetComponent<UILabel>().text);
        Assert.Equal("Withdraw", slot.Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.True(World.FramesUntil(() => !Player.Shown("EmbattleGuildWarUIPanel")));
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetBattleFort()[0].Defends.ContainsKey(2)));
        Assert.Equal(10001, GuildManager.GetInstance().GetBattleFort()[0].Defends[2][0]);
    }

    // An empty lineup sends nothing; a unit already defending a stronghold is shown as such, and
    // when chosen anyway the server refuses it: the tip says why and the slot stays free.
    [Fact]
    public void AUnitDefendingElsewhereIsRefused()
    {
        EnterWar();
        Transform station = OpenOwnStation();
        Transform lineup = OpenLineup(station.GetChild(2));
        lineup.Find("fight_btn").SendMessage("OnClick");
        World.Frames(5);
        Assert.True(Player.Shown("EmbattleGuildWarUIPanel"));
        Icon(lineup, "10001").SendMessage("OnClick");
        lineup.Find("fight_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetBattleFort()[0].Defends.ContainsKey(2)));

        lineup = OpenLineup(station.GetChild(3));
        Assert.Equal('2', Icon(lineup, "10001").name[0]);
        Icon(lineup, "10001").SendMessage("OnClick");
        lineup.Find("fight_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("WeakTipPanel") && Player.Text("WeakTipPanel/weaktip_text_label") == "That unit already defends a stronghold"));
        Assert.True(World.FramesUntil(() => !Player.Shown("EmbattleGuildWarUIPanel")));
        Assert.Equal("Station", station.GetChild(3).Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.Equal("", station.GetChild(3).Find("Player").GetComponent<UILabel>().text);
    }

    // Withdrawing the player's team from the station frees its slot and lowers the production; the
    // player's teams list has no team left.
    [Fact]
    public void WithdrawingTheTeamFreesTheSlot()
    {
        EnterWar();
        Transform mine = OpenOwnStation().GetChild(1);
        mine.Find("Btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => mine.Find("Btn/Label").GetComponent<UILabel>().text == "Station"));
        Assert.Equal("", mine.Find("Player").GetComponent<UILabel>().text);
        Assert.Equal("Produces 10", Player.Text("GuildWarStationPanel/Tip"));
        Player.Click("GuildWarStationPanel/CloseBtn");

        Player.Click("GuildWarPanel/MyTeamBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarMyTeamPanel/NoContent")));
        Assert.Equal(0, GameObject.Find("GuildWarMyTeamPanel/Grid").transform.childCount);
        Player.Click("GuildWarMyTeamPanel/CloseBtn");
    }

    // The review button of a battle log row replays the fight the server kept for it, with the
    // row's own result.
    [Fact]
    public void ReviewingABattleReplaysTheKeptFight()
    {
        EnterWar();
        Player.Click("GuildWarPanel/RecordBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarBattleRecordPanel")));
        Player.Click("GuildWarBattleRecordPanel/BattleTab");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarBattleRecordPanel/View/Reviews").transform.childCount == 1));
        Player.Click("GuildWarBattleRecordPanel/View/Reviews/" + Row("GuildWarBattleRecordPanel/View/Reviews", 0).name + "/ReviewBtn");
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
        Assert.Equal(TBBattleType.battleOfHonor, TBBattleContext.GetInstance().GetBattleType());
        Assert.Equal(2f, TBBattleContext.GetInstance().GetSpeedRate());
        JsonValue info = TBBattleContext.GetInstance().GetBattleExtendData();
        Assert.Equal(3, info.Get("round").GetInt());
        Assert.Equal(0, info.Get("isWin").GetInt());
        Assert.False(Player.Shown("GuildWarBattleRecordPanel"));
        // The kept fight plays to its lose end, whose confirm shows the records again.
        Assert.True(World.FramesUntil(() => Player.Shown("DungeonBattleLoseEndPanel")));
        Assert.True(TBDPlayerModel.GetInstance().GetViewAgent(1).GetAgentInfo().IsDead());
        Player.Click("DungeonBattleLoseEndPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarBattleRecordPanel")));
    }

    // The war records: the stronghold log names the fort and, for a lost one, the guild that took
    // it; the battle tab lists the player's fights against the guild's rivals.
    [Fact]
    public void WarRecordsShowTheStrongholdAndBattleLogs()
    {
        EnterWar();
        Player.Click("GuildWarPanel/RecordBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarBattleRecordPanel") && GameObject.Find("GuildWarBattleRecordPanel/View/Records").transform.childCount == 2));
        Transform taken = Row("GuildWarBattleRecordPanel/View/Records", 0);
        Assert.True(taken.Find("Win").gameObject.activeSelf);
        Assert.Equal("Stronghold", taken.Find("StrongHold").GetComponent<UILabel>().text);
        Transform lost = Row("GuildWarBattleRecordPanel/View/Records", 1);
        Assert.True(lost.Find("Lose").gameObject.activeSelf);
        Assert.Equal("Dusk", lost.Find("Name").GetComponent<UILabel>().text);

        Player.Click("GuildWarBattleRecordPanel/BattleTab");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarBattleRecordPanel/View/Reviews").transform.childCount == 1));
        Transform fight = Row("GuildWarBattleRecordPanel/View/Reviews", 0);
        Assert.Equal("Rival", fight.Find("Player").GetComponent<UILabel>().text);
        Assert.Equal("【Guild】 Dusk", fight.Find("Guild").GetComponent<UILabel>().text);
        Assert.Equal("icon_lose_record", fight.Find("Result").GetComponent<UISprite>().spriteName);
    }

    // Attacking the only team of the rival's stronghold next to the guild's with a stronger team:
    // the fight is played back as won, and the stronghold, now empty, is the guild's.
    [Fact]
    public void AttackingAWeakerEnemyTeamWinsItsStronghold()
    {
        EnterWar();
        Transform enemy = OpenStation(0, 1).GetChild(1);
        Assert.Equal("Rival", enemy.Find("Player").GetComponent<UILabel>().text);
        Transform lineup = OpenLineup(enemy);
        Assert.Equal("Attack", lineup.Find("fight_btn/shadowisland_fighttitle_label").GetComponent<UILabel>().text);
        Icon(lineup, "10001").SendMessage("OnClick");
        lineup.Find("fight_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
        Assert.Equal(1, TBBattleContext.GetInstance().GetBattleExtendData().Get("isWin").GetInt());
        Assert.Equal("", enemy.Find("Player").GetComponent<UILabel>().text);
        Assert.Equal("Station", enemy.Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.True(World.FramesUntil(() => !Player.Shown("EmbattleGuildWarUIPanel")));
        // The fight plays to its win end, whose confirm shows the war's panels again.
        Assert.True(World.FramesUntil(() => Player.Shown("HeroStoryWinPanel")));
        Assert.True(TBDPlayerModel.GetInstance().GetViewAgent(11).GetAgentInfo().IsDead());
        Player.Click("HeroStoryWinPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarStationPanel")));
        // The map, kept under the fight, polls its state again: the guild holds one more stronghold.
        Player.Click("GuildWarStationPanel/CloseBtn");
        Assert.True(World.FramesUntil(() => Row("GuildWarPanel/GuildInfos", 0).Find("StrongHoldNum").GetComponent<UILabel>().text == "3"));
        // The taken stronghold adds its row to the records' stronghold log.
        Player.Click("GuildWarPanel/RecordBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarBattleRecordPanel") && GameObject.Find("GuildWarBattleRecordPanel/View/Records").transform.childCount == 3));
        Assert.True(Row("GuildWarBattleRecordPanel/View/Records", 2).Find("Win").gameObject.activeSelf);
    }

    // An attack with a unit that already defends the guild's stronghold is refused: the tip says
    // why and the rival's team stays.
    [Fact]
    public void AnAttackWithADefendingUnitIsRefused()
    {
        EnterWar();
        Transform lineup = OpenLineup(OpenOwnStation().GetChild(2));
        Icon(lineup, "10001").SendMessage("OnClick");
        lineup.Find("fight_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetBattleFort()[0].Defends.ContainsKey(2)));
        Player.Click("GuildWarStationPanel/CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildWarStationPanel")));

        Transform enemy = OpenStation(0, 1).GetChild(1);
        lineup = OpenLineup(enemy);
        Icon(lineup, "10001").SendMessage("OnClick");
        lineup.Find("fight_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("WeakTipPanel") && Player.Text("WeakTipPanel/weaktip_text_label") == "That unit already defends a stronghold"));
        Assert.True(World.FramesUntil(() => !Player.Shown("EmbattleGuildWarUIPanel")));
        Assert.Equal("Rival", enemy.Find("Player").GetComponent<UILabel>().text);
    }
}
