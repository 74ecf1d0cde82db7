using System.Collections.Generic;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class PvpTests
{
    private const string BOTTOM = "DragonMainScene/Container/BasePanel/BottomContainer/";

    // The arena button shows the player's rank with the reward of its band, and the player's fights
    // newest first, each from the player's side.
    [Fact]
    public void TheArenaButtonShowsTheRankItsRewardAndTheLogsNewestFirst()
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "10150")));
        Player.Click(BOTTOM + "10150");
        const string P = "ArenaPanel/";
        Assert.True(World.FramesUntil(() => Player.Text(P + "rank_lab") == "Rank 25"));
        Transform awards = GameObject.Find(P + "award_grid").transform;
        Assert.Equal(3, awards.childCount);
        Assert.Equal("1002", awards.GetChild(1).Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("2000", awards.GetChild(2).Find("Num").GetComponent<UILabel>().text);
        Transform logs = GameObject.Find(P + "log_grid").transform;
        Assert.Equal(3, logs.childCount);
        // Rex attacked the player and lost: a win for the player.
        Assert.Equal("Rex", logs.GetChild(1).Find("name_lab").GetComponent<UILabel>().text);
        Assert.Equal("Won", logs.GetChild(1).Find("result_lab").GetComponent<UILabel>().text);
        Assert.Equal("Lost", logs.GetChild(2).Find("result_lab").GetComponent<UILabel>().text);
    }

    // The grapple button (nav 10053) shows the player's rank, points and fights, the player info,
    // and a match against the opponent of the nearest points; on the ready screen a dragged team
    // order is kept by the server.
    [Fact]
    public void TheGrappleButtonMatchesAnOpponentKeepsADraggedTeamOrderAndFights()
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "10053")));
        Player.Click(BOTTOM + "10053");
        const string G = "EidolonGrapplePanel/";
        Assert.Equal("Points 340", Player.Text(G + "score_lab"));
        Assert.Equal("player - Aria", Player.Text(G + "log_grid/log_item/vs_lab"));
        int logs = GameObject.Find(G + "log_grid").transform.childCount;
        Player.Click(G + "info_btn");
        Assert.Equal("9", Player.Text("GrapplePlayerInfoPanel/top_rank_lab"));
        Player.Click("GrapplePlayerInfoPanel/close_btn");

        Player.Click(G + "match_btn");
        const string P = "GrappleFightReady/";
        Assert.True(World.FramesUntil(() => Player.Shown(P + "enemyName_lab") && Player.Text(P + "enemySprits_lab1") != ""));
        Assert.Equal("Rex", Player.Text(P + "enemyName_lab"));
        Assert.Equal("300", Player.Text(P + "score_val_lab"));
        // Creatures below icon 70000 are left out, the rest sorted by icon after the template.
        Transform enemies = GameObject.Find(P + "enemySprite_parent").transform;
        Assert.Equal(4, enemies.childCount);
        Assert.Equal("70050", enemies.GetChild(1).Find("icon_sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("xx|xx|", enemies.GetChild(3).Find("star_lab").GetComponent<UILabel>().text);
        Assert.Equal("1700", Player.Text(P + "myPower_val_lab"));
        Assert.Equal("402", GameObject.Find(P + "team_grid/2/myBuff_icon").GetComponent<UISprite>().spriteName);

        // Dropping team 1 on slot 3 swaps them; the server keeps the new order.
        EventNotificationCenter.GetInstance().Broadcast<int, int>("grapple_team_drag_event", 1, 3);
        Assert.True(World.FramesUntil(() => EidolonGrappleManager.GetInstance().GetGrappleInfo().GetAttackTeam().Get(0).Get(0).GetInt() == 10014));
        Transform first = GameObject.Find(P + "team_grid/1").transform;
        Assert.Equal("70014", first.Find("teamSprite_parent").GetChild(1).Find("icon_sprite").GetComponent<UISprite>().spriteName);

        // The challenge: the round is shown, the won fight plays, and the ready screen is gone.
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(P + "vs_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("GrappleRoundsPanel")));
        Assert.Equal("1", Player.Text("GrappleRoundsPanel/round_lab"));
        Assert.True(World.FramesUntil(() => HTSceneManager.GetInstance().GetCurrentScene() is BattlePlayerScene));
        PlayToEnd("HeroStoryWinPanel", G + "match_btn");
        Assert.False(Player.Shown("GrappleFightReady"));
        Assert.Equal(coin + 100, KnapsackManager.GetInstance().GetCoin());
        Assert.True(World.FramesUntil(() => Player.Text(G + "score_lab") == "Points 365"));
        Assert.Equal("Fights 2", Player.Text(G + "count_lab"));
        Assert.Equal(logs + 1, GameObject.Find(G + "log_grid").transform.childCount);
    }

    // The honour button shows the matches to bet on, the top fighters with their models, the
    // player's fights of this session and the last, and the rewards; a bet is paid once and shown.
    [Fact]
    public void TheHonourButtonShowsTheTournamentTakesABetAndReplaysAFight()
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "10151")));
        Player.Click(BOTTOM + "10151");
        const string P = "BattleOfHonorPanel/";
        Assert.True(World.FramesUntil(() => GameObject.Find(P + "bet_grid").transform.childCount == 2));
        Transform row = GameObject.Find(P + "bet_grid").transform.GetChild(0);
        Assert.Equal("Group 1", row.Find("GroupNumLab").GetComponent<UILabel>().text);
        Assert.Equal("S2", row.Find("AttackServer").GetComponent<UILabel>().text);
        // The decided match: the defender won, the attacker's icon goes grey, the replay shows.
        Transform decided = GameObject.Find(P + "bet_grid").transform.GetChild(1);
        Assert.True(decided.Find("DefendBetWin").gameObject.activeSelf);
        Assert.True(decided.Find("RePlayBtn").gameObject.activeSelf);
        Transform rank = GameObject.Find(P + "rank_grid").transform.GetChild(0);
        Assert.Equal("Mira", rank.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal(1, rank.Find("ModelPoint").childCount);
        Transform records = GameObject.Find(P + "record_grid").transform;
        Assert.Equal("Qualifier", records.GetChild(0).Find("BattleTypeLab").GetComponent<UILabel>().text);
        Assert.Equal("Last quarter-final", records.GetChild(1).Find("PreBattleTypeLab").GetComponent<UILabel>().text);
        Transform rewards = GameObject.Find(P + "reward_grid").transform;
        Assert.Equal("100", rewards.GetChild(0).Find("RewardGrid/Award0/Num").GetComponent<UILabel>().text);
        Assert.Equal("Champion", rewards.GetChild(1).Find("WorldPvpType").GetComponent<UILabel>().text);

        // In the last session betting is closed: the open match shows no bet buttons.
        BattleOfHonorItem open = BaseBehavior.GetControllerObj<BattleOfHonorItem>(row.gameObject);
        open.Init(open.betInfo_, 0, null, true, 100);
        Assert.False(row.Find("AttackBetBtn").gameObject.activeSelf || row.Find("DefendBetBtn").gameObject.activeSelf);
        open.Init(open.betInfo_, 0, null, false, 100);

        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(P + "bet_grid/BattleOfHonorItem(Clone)/AttackBetBtn");
        Assert.True(World.FramesUntil(() => row.Find("AttackHasBet").gameObject.activeSelf));
        Assert.Equal(coin - 100, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal("Bet placed", row.Find("AttackHasBet/AttackHasBetLab").GetComponent<UILabel>().text);
        Assert.False(row.Find("DefendBetBtn").gameObject.activeSelf);

        // The player's won qualifier is played again, and so is a quarter-final won defending.
        Player.Click(P + "record_grid/BattleOfHonorRecordItem(Clone)/PlayRecordBtn");
        PlayToEnd("HeroStoryWinPanel", P + "close_btn");
        GameObject.Find(P + "record_grid").transform.GetChild(2).Find("PlayRecordBtn").SendMessage("OnClick");
        PlayToEnd("HeroStoryWinPanel", P + "close_btn");
    }

    private const string CARDS = "TrialsPanel/Scroll View/Grid/";

    // A battle entered plays to its end panel, whose confirm leaves it for the screens it was
    // entered over.
    private static void PlayToEnd(string endPanel, string backTo)
    {
        Assert.True(World.FramesUntil(() => !Player.Shown(backTo)));
        Assert.True(World.FramesUntil(() => Player.Shown(endPanel + "/confirm_btn"), 4000));
        Assert.IsType<BattlePlayerScene>(HTSceneManager.GetInstance().GetCurrentScene());
        Player.Click(endPanel + "/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(backTo)));
        Assert.False(Player.Shown(endPanel));
    }

    // The trials button opens the six cards; a card opens its mode's panel.
    private static void OpenCard(string card)
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "10036")));
        Player.Click(BOTTOM + "10036");
        // The six cards come one a frame after the hidden template.
        Assert.True(World.FramesUntil(() => Player.Shown(CARDS + "eidolon_trials_item_obj")));
        Assert.Equal(7, GameObject.Find("TrialsPanel/Scroll View/Grid").transform.childCount);
        Player.Click(CARDS + card);
    }

    [Fact]
    public void TheMedalCardShowsTheMedalsAndAWonFightGivesItsRewardAndPiece()
    {
        OpenCard("medal_item_obj");
        Assert.Equal("Medals", Player.Text("MedalPanel/title_lab"));
        Assert.Equal("Lv3 2*", Player.Text("MedalPanel/medal_grid/medal_item/Lab"));
        Player.Click("MedalPanel/challenge_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("MedalChooseEnemyPanel/enemy_grid/2")));
        Assert.Equal("Power 5000", Player.Text("MedalChooseEnemyPanel/enemy_grid/2/power_lab"));

        // The won fight shows its reward and piece; its end closes the chooser.
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click("MedalChooseEnemyPanel/enemy_grid/1/fight_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("MedalBattleWinPanel/piece_obj"), 4000));
        Assert.Equal("80", GameObject.Find("MedalBattleWinPanel/reward_grid").transform.GetChild(1).Find("Num").GetComponent<UILabel>().text);
        Assert.Equal("5001", GameObject.Find("MedalBattleWinPanel/piece_obj/piece_icon").GetComponent<UISprite>().spriteName);
        PlayToEnd("MedalBattleWinPanel", "MedalPanel/challenge_btn");
        Assert.False(Player.Shown("MedalChooseEnemyPanel"));
        Assert.Equal(coin + 80, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal(1, KnapsackManager.GetInstance().GetItemNum(5001));
    }

    [Fact]
    public void TheWorldBossCardShowsEachBossAndAWonFightRaisesIt()
    {
        OpenCard("worldboss_item_obj");
        Assert.True(World.FramesUntil(() => Player.Shown("WorldBossPanel/boss_grid/2")));
        Assert.Equal("Sat,Sun", Player.Text("WorldBossPanel/boss_grid/2/days_lab"));
        Assert.Equal("Level 2, 4 bars", Player.Text("WorldBossPanel/boss_grid/1/level_lab"));
        Assert.Equal("200", Player.Text("WorldBossPanel/boss_grid/1/reward_grid/reward_item/Num"));

        // The won fight gives the level's fight and kill rewards and raises the boss.
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click("WorldBossPanel/boss_grid/1/fight_btn");
        PlayToEnd("HeroStoryWinPanel", "WorldBossPanel/close_btn");
        Assert.Equal(coin + 200, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal(3, BossPVEManager.GetInstance().GetCurLevelConfig(1).GetBossLevel());
    }

    [Fact]
    public void TheShadowIslandCardFightsTheNextCheckpointAndAResetOpensItAgain()
    {
        OpenCard("shadow_item_obj");
        const string P = "ShadowIslandMainPanel/";
        Assert.True(World.FramesUntil(() => Player.Text(P + "reset_lab") == "Resets left: 1"));
        Assert.Equal("Open", Player.Text(P + "checkpoint_grid/checkpoint_creepycave/state_lab"));
        Assert.Equal("Closed", Player.Text(P + "checkpoint_grid/checkpoint_cursedcemetery/state_lab"));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(P + "fight_btn");
        PlayToEnd("HeroStoryWinPanel", P + "close_btn");
        Assert.Equal("Open", Player.Text(P + "checkpoint_grid/checkpoint_cursedcemetery/state_lab"));
        Assert.Equal(coin + 150, KnapsackManager.GetInstance().GetCoin());

        Player.Click(P + "reset_btn");
        Assert.True(World.FramesUntil(() => Player.Text(P + "reset_lab") == "Resets left: 0"));
        Assert.Equal("Closed", Player.Text(P + "checkpoint_grid/checkpoint_creepycave/state_lab"));
        // With no reset left the button only says so.
        Player.Click(P + "reset_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("WeakTipPanel")));
        Assert.Equal("No resets left", Player.Text("WeakTipPanel/weaktip_text_label"));
    }

    [Fact]
    public void TheDarkCaveCardFightsTheFloorWithTheTeam()
    {
        OpenCard("darkcave_item_obj");
        Assert.True(World.FramesUntil(() => Player.Text("DarkCavePanel/floor_lab") == "Floor 3"));
        Assert.Equal(3, GameObject.Find("DarkCavePanel/team_grid").transform.childCount);
        Assert.Equal(new[] { 10001, 10003 }, DarkCaveManager.GetInstance().GetMyTeam());
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click("DarkCavePanel/fight_btn");
        PlayToEnd("HeroStoryWinPanel", "DarkCavePanel/close_btn");
        Assert.Equal("Floor 4", Player.Text("DarkCavePanel/floor_lab"));
        Assert.Equal(coin + 90, KnapsackManager.GetInstance().GetCoin());
    }

    // The escort button of the main screen opens the rob map: the finished escort is claimed, a
    // new one starts with the kind drawn, a raid is bought for diamonds, and the records show them, newest first.
    [Fact]
    public void TheEscortButtonOpensTheRobMapWhereEscortsAreClaimedStartedAndRaidsBought()
    {
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "10152")));
        Player.Click(BOTTOM + "10152");
        const string P = "RobPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(P + "rob_down_go_get_reward_btn")));
        // Progress 600 of 600 s puts the player's escort in the last slot, 150 s in slot 8.
        Transform other = GameObject.Find(P + "map/rob_map_player8").transform.GetChild(0);
        Assert.Equal("Lv20", other.Find("level_lab").GetComponent<UILabel>().text);
        Assert.False(other.Find("self_mark").gameObject.activeSelf);
        Assert.True(GameObject.Find(P + "map/rob_map_player30").transform.GetChild(0).Find("self_mark").gameObject.activeSelf);
        Assert.Equal("Escorts left: 2/3", Player.Text(P + "rob_down_go_num_label"));

        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(P + "rob_down_go_get_reward_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(P + "rob_down_go_btn")));
        Assert.Equal(coin + 500, KnapsackManager.GetInstance().GetCoin());

        Player.Click(P + "rob_down_go_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("RobStartPanel")));
        Assert.Equal("Golden cart", Player.Text("RobStartPanel/type_lab"));
        Assert.Equal("600", GameObject.Find("RobStartPanel/reward_grid").transform.GetChild(1).Find("Num").GetComponent<UILabel>().text);
        Player.Click("RobStartPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => GameObject.Find(P + "map/rob_map_player1").transform.childCount == 1));
        Assert.Equal("Escorts left: 1/3", Player.Text(P + "rob_down_go_num_label"));
        Assert.Equal("Finish now", Player.Text(P + "rob_down_go_get_reward_label"));

        // No raid is left: one is bought for diamonds.
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        Player.Click(P + "rob_down_fight_add_btn");
        Player.Click("CostDialog/info_confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Text(P + "rob_down_fight_num_label") == "Raids left: 1/4"));
        Assert.Equal(diamond - 20, KnapsackManager.GetInstance().GetDiamond());

        // The records: the start and the claim just made, over the raid and the start kept before.
        Player.Click(P + "rob_down_record_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("RobRecordPanel/record_grid/record_item")));
        Assert.Equal(new[] { "Your Golden cart set out with 600 Gold.", "Your Silver cart arrived: 500 Gold.", "Kai raided your Silver cart and took 100 Gold.",
            "Your Silver cart set out with 500 Gold." }, GameObject.Find("RobRecordPanel/record_grid").transform.Cast<Transform>().Select(t => t.Find("content_label").GetComponent<UILabel>().text).ToArray());

        // The day's last escort, once the running one is finished for diamonds, still sets out.
        Player.Click(P + "rob_down_go_get_reward_btn");
        Player.Click("CostDialog/info_confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(P + "rob_down_go_btn")));
        Player.Click(P + "rob_down_go_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("RobStartPanel")));
        Player.Click("RobStartPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Text(P + "rob_down_go_num_label") == "Escorts left: 0/3"));
    }

    // A click on the gold mine of the base opens its dispatch panel over the main screen: the
    // slots the player's VIP level opens take an eidolon, the others show the level that opens
    // them; the mine's coins are collected; leaving brings the main screen back.
    [Fact]
    public void TheGoldMineOpensItsDispatchPanelWhereItsCoinsAreCollected()
    {
        UnitWorld.LogIn("b0");
        UIPanel main = GameObject.Find("DragonMainScene/Container/BasePanel").GetComponent<UIPanel>();
        Player.Click(UnitWorld.LANDS + "b0");
        const string P = "GoldMinePanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(P + "get_num_value") && Player.Text(P + "get_num_value") == "800"));
        Assert.Equal(0f, main.alpha);
        Assert.Equal("120 coins", Player.Text(P + "cur_get_vate_value_label"));
        Transform slots = GameObject.Find(P + "botton_table").transform;
        Assert.Equal(4, slots.childCount);
        Assert.True(slots.GetChild(0).Find("icon_obj").gameObject.activeSelf);
        Assert.True(slots.GetChild(1).Find("lock_obj").gameObject.activeSelf);
        Assert.Equal("Opens at VIP 2", slots.GetChild(1).Find("vip_lab").GetComponent<UILabel>().text);

        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(P + "get_goods_btn");
        Assert.True(World.FramesUntil(() => Player.Text(P + "get_num_value") == "0"));
        Assert.Equal(coin + 800, KnapsackManager.GetInstance().GetCoin());
        // A second collect finds the mine empty.
        Player.Click(P + "get_goods_btn");
        Assert.True(World.FramesUntil(() => Player.Shown("WeakTipPanel") && Player.Text("WeakTipPanel/weaktip_text_label") == "The gold mine has no coins to collect."));

        Player.Click(P + "exit_panel_btn");
        World.Frames(5);
        Assert.Equal(1f, main.alpha);
        Assert.False(Player.Shown("GoldMinePanel"));
    }
}
