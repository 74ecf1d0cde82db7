using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class GuildTests
{
    internal const string MAIN = "UIRoot/Camera2D/Anchor/GuildMainPanel/";

    // The program started and the player logged in: the guild manager has read the profile.
    internal static void LogIn()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetGuildConfig() != null));
    }

    // The guild button of the main screen, up to the guild's main panel.
    internal static void OpenGuild()
    {
        Player.Click("DragonMainScene/Container/BasePanel/BottomContainer/10026");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Functions/11")));
    }

    // A function tile of the guild's main panel.
    internal static void Tile(int id)
    {
        Player.Click(MAIN + "Functions/" + id);
    }

    // The login loads the player's guild (the profile names it); the guild button opens the main
    // panel with the guild's info, its level's stars and its members.
    [Fact]
    public void GuildButtonOpensTheMainPanelWithTheGuildsInfoAndMembers()
    {
        LogIn();
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().HasLoadGuild()));
        Assert.Equal("Dawn", SessionManager.GetInstance().GuildName);
        OpenGuild();
        Assert.Equal(new[] { "Dawn", "Lv2", "Welcome to Dawn", "Members 2/30", "xx|xx|" },
            new[] { "Name", "Level", "Notice", "Members", "Star/guildStar" }.Select(n => Text(MAIN + "Info/" + n)));
        Assert.Equal("3", GameObject.Find(MAIN + "Info/Logo").GetComponent<UISprite>().spriteName);
        Transform ally = GameObject.Find(MAIN + "Members/Grid/20002_1").transform;
        Assert.Equal(new[] { "Ally", "Lv25", "Vice president" }, new[] { "Name", "Level", "Duty" }.Select(n => ally.Find(n).GetComponent<UILabel>().text));
        Assert.Equal("2", ally.Find("Head/GuildHeadIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("Donate", Text(MAIN + "Functions/1/Title"));
        Assert.Equal("Skills", Text(MAIN + "Functions/7/Name"));
        Player.Click(MAIN + "CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN)));
    }

    // A new player in no guild gets the guild list: a guild that takes members by invitation, and
    // one whose power limit the player is below, keep the application (the row shows it). Dawn's
    // president sees it and refuses, then agrees to the role's new application: at its next login
    // the role is a member.
    [Fact]
    public void ANewPlayersApplicationWaitsForThePresidentWhoAgreesOrRefuses()
    {
        string account = NewRole();
        string gpId = PlayerInfo.GetInstance().GetGpId();
        Assert.Equal(new[] { "Dusk", "Lv1", "Members 1/20" }, new[] { "Name", "Level", "Members" }.Select(n => Text(JOIN + "Grid/Dusk/" + n)));
        Player.Click(JOIN + "Grid/Dusk");
        Assert.Equal("Members by invitation", Text("GuildViewPanel/Notice"));
        Assert.Equal("Apply to join", Text("GuildViewPanel/ApplyBtn/Label"));
        Player.Click("GuildViewPanel/ApplyBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(JOIN + "Grid/Dusk/Applied")));
        Assert.False(Player.Shown(JOIN + "Grid/Dawn/Applied"));
        ApplyToDawn();

        AnswerTheApplication(gpId, "RefuseBtn");
        BackIn(account, gpId);
        Player.Click("DragonMainScene/Container/BasePanel/BottomContainer/10026");
        Assert.True(World.FramesUntil(() => Player.Shown(JOIN + "Grid/Dawn")));
        Assert.False(Player.Shown(JOIN + "Grid/Dawn/Applied"));
        ApplyToDawn();

        // Withdrawn while the president's panel lists it: agreeing is refused (3015) and the row goes.
        Player.LogIn(keepServer: true);
        OpenGuild();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Applicants/Grid/" + gpId)));
        SocketNetCommand withdraw = new SocketNetCommand(23308, null);
        withdraw.UnAddGID();
        withdraw.AddField("gid", gpId);
        withdraw.AddField("societyId", "g1");
        SocketManager.GetInstance().Send(withdraw);
        Player.Click(MAIN + "Applicants/Grid/" + gpId + "/AgreeBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN + "Applicants/Grid/" + gpId)));
        Assert.True(Tipped("No such application."));
        BackIn(account, gpId);
        Player.Click("DragonMainScene/Container/BasePanel/BottomContainer/10026");
        Assert.True(World.FramesUntil(() => Player.Shown(JOIN + "Grid/Dawn")));
        ApplyToDawn();

        AnswerTheApplication(gpId, "AgreeBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Members/Grid/" + gpId)));
        Assert.Equal("Members 3/30", Text(MAIN + "Info/Members"));
        BackIn(account, gpId);
        OpenGuild();
        Assert.True(Player.Shown(MAIN + "Members/Grid/" + gpId));
        Assert.Equal("Members 3/30", Text(MAIN + "Info/Members"));
    }

    private const string JOIN = "UIRoot/Camera2D/Anchor/GuildJoinPanel/";

    private static void ApplyToDawn()
    {
        Player.Click(JOIN + "Grid/Dawn");
        Player.Click("GuildViewPanel/ApplyBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(JOIN + "Grid/Dawn/Applied")));
    }

    // The president (the player, logged in to the same server) answers the role's application.
    private static void AnswerTheApplication(string gpId, string button)
    {
        Player.LogIn(keepServer: true);
        OpenGuild();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Applicants/Grid/" + gpId)));
        Player.Click(MAIN + "Applicants/Grid/" + gpId + "/" + button);
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN + "Applicants/Grid/" + gpId)));
    }

    // The new role's account logs in again to the same server, its guild loaded.
    private static void BackIn(string account, string gpId)
    {
        Player.LogIn(true, account, "abcdef", gpId);
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetGuildConfig() != null));
    }

    // A new role in Dawn: its application agreed by the president, it is back in at Dawn's panel.
    internal static void NewMemberOfDawn()
    {
        string account = NewRole();
        string gpId = PlayerInfo.GetInstance().GetGpId();
        ApplyToDawn();
        AnswerTheApplication(gpId, "AgreeBtn");
        BackIn(account, gpId);
        OpenGuild();
    }

    // The skills tile lists the guild's skills with the player's level and the guild's highest; a
    // skill picked shows its next level's cost and the gold the bag holds; one at the guild's
    // highest shows none.
    [Fact]
    public void SkillsTileListsTheSkillsAndTheNextLevelsCost()
    {
        LogIn();
        OpenGuild();
        Tile(7);
        const string SKILLS = "GuildSkillPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(SKILLS + "List/Grid/3")));
        Assert.Equal("Guild skills", Text(SKILLS + "Title"));
        Assert.Equal(new[] { "Attack", "Lv 1/3" }, new[] { "Name", "Level" }.Select(n => Text(SKILLS + "List/Grid/1/" + n)));
        Assert.Equal("Lv 0/2", Text(SKILLS + "List/Grid/2/Level"));
        Assert.False(Player.Shown(SKILLS + "Next"));
        Player.Click(SKILLS + "List/Grid/1");
        Assert.Equal(new[] { "Gold", KnapsackManager.GetInstance().GetItemNum(1001).ToString("N0") }, new[] { "Name", "Num" }.Select(n => Text(SKILLS + "Next/Head/" + n)));
        Assert.Equal(new[] { "Cost", "200" }, new[] { "Title", "Num" }.Select(n => Text(SKILLS + "Next/Cost/" + n)));
        Player.Click(SKILLS + "List/Grid/3");
        Assert.False(Player.Shown(SKILLS + "Next"));
    }

    // The president raises a skill's guild limit and learns the next level of another, each for its
    // cost; a new login shows the levels kept.
    [Fact]
    public void ThePresidentRaisesASkillsLimitAndLearnsALevel()
    {
        LogIn();
        OpenGuild();
        Tile(7);
        const string SKILLS = "GuildSkillPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(SKILLS + "List/Grid/3")));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(SKILLS + "List/Grid/2");
        Assert.Equal("Raise the guild's limit (400 gold)", Text(SKILLS + "RaiseBtn/Label"));
        Player.Click(SKILLS + "RaiseBtn");
        Assert.True(World.FramesUntil(() => Text(SKILLS + "List/Grid/2/Level") == "Lv 0/3"));
        Assert.False(Player.Shown(SKILLS + "RaiseBtn"));
        Player.Click(SKILLS + "List/Grid/1");
        Player.Click(SKILLS + "Next/LearnBtn");
        Assert.True(World.FramesUntil(() => Text(SKILLS + "List/Grid/1/Level") == "Lv 2/3"));
        Assert.Equal("300", Text(SKILLS + "Next/Cost/Num"));
        Assert.Equal(coin - 600, KnapsackManager.GetInstance().GetCoin());

        Player.LogIn(keepServer: true);
        OpenGuild();
        Tile(7);
        Assert.True(World.FramesUntil(() => Player.Shown(SKILLS + "List/Grid/3")));
        Assert.Equal(new[] { "Lv 2/3", "Lv 0/3" }, new[] { "1", "2" }.Select(id => Text(SKILLS + "List/Grid/" + id + "/Level")));
    }

    // The guild war's auto lineup names the natures of the units it puts in the team.
    [Fact]
    public void GuildWarAutoLineupNamesTheNatures()
    {
        LogIn();
        OpenGuild();
        Tile(8);
        Player.Click("GuildBattleMainPanel/EnterBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarPanel") && Player.Text("GuildWarPanel/RestReviveValue") != ""));
        Player.Click("GuildWarPanel/SmallBattleGround/Grid/Row0/Cell1");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarStationPanel") && Player.Text("GuildWarStationPanel/Tip") != ""));
        GameObject.Find("GuildWarStationPanel/Grid").transform.GetChild(2).Find("Btn").gameObject.SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("EmbattleGuildWarUIPanel/key_embattle")
            && GameObject.Find("EmbattleGuildWarUIPanel/key_embattle").GetComponent<Collider>().enabled));
        Player.Click("EmbattleGuildWarUIPanel/key_embattle");
        Assert.True(World.FramesUntil(() => Text("EmbattleGuildWarUIPanel/prop_promt_obj/prop_promt_label") == "Fire x2"));
    }

    // The attack log tile shows the guild city's log from the server.
    [Fact]
    public void AttackLogTileListsTheCitysLog()
    {
        LogIn();
        OpenGuild();
        Tile(11);
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildAttackLogPanel/List/Grid").transform.childCount == 2));
        Assert.Equal("Attack log", Text("GuildAttackLogPanel/Title"));
        Assert.Equal("Dusk attacked the city and took 2 badges", GameObject.Find("GuildAttackLogPanel/List/Grid").transform.GetChild(0).Find("Info").GetComponent<UILabel>().text);
    }

    [Fact]
    public void GuildErrorCodesAreHandledBeforeTheCallersFailPath()
    {
        LogIn();
        OpenGuild();
        // The president can't leave while others remain (3012): a tip, the caller's fail path not run.
        JsonValue failed = null;
        bool done = false;
        GuildManager.GetInstance().SendQuitGuildCommand(json => done = true, json => failed = json);
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        Assert.Equal("The guild still has other members", GameObject.Find("WeakTipPanel/weaktip_text_label").GetComponent<UILabel>().text);
        Assert.False(done);
        Assert.Null(failed);
        Assert.True(GuildManager.GetInstance().HasLoadGuild());

        // -1 closes the guild's panels without a tip, and the caller's fail path is not run either.
        new GuildNetCommand(23399, json => done = true, json => failed = json).SendCommand();
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN), 60));
        Assert.Null(failed);
    }

    // A new role from the login screen, in the guild list (the guild button of its main screen).
    internal static string NewRole()
    {
        LoginScreen.Start();
        string account = LoginTests.Register("abcdef");
        LoginScreen.Click(LoginScreen.PANELS + "LoginPanel/Account/StartBtn");
        LoginScreen.Input(LoginScreen.PANELS + "ProfileCreatePanel/NameInput", "Newbie");
        LoginScreen.Click(LoginScreen.PANELS + "ProfileCreatePanel/CreateBtn");
        LoginScreen.Click("DragonMainScene/Container/BasePanel/BottomContainer/10026");
        Assert.True(World.FramesUntil(() => Player.Shown("UIRoot/Camera2D/Anchor/GuildJoinPanel/Grid/Dusk")));
        return account;
    }

    // A new role that joined Dawn has the day's donations, its activity box and worship.
    [Fact]
    public void NewRoleInAGuildDonatesClaimsTheBoxAndWorships()
    {
        NewMemberOfDawn();
        Tile(1);
        Assert.Equal("3", Text("GuildDonatePanel/CountVal"));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click("GuildDonatePanel/Active/Boxes/Box/Btn");
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetCoin() == coin + 200));
        Tile(4);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWorshipIncentivePanel/List/Grid/Item")));
        Assert.Equal("Left today: 2", Text("GuildWorshipIncentivePanel/Count"));
    }

    // A guild task counts each member's own donations: a new role's three donations finish it and
    // it takes the reward; the president's task stays for the president to take.
    [Fact]
    public void GuildTaskCountsEachMembersDonationsAndTake()
    {
        NewMemberOfDawn();
        Tile(1);
        for (int left = 2; left >= 0; left--)
        {
            Player.Click("GuildDonatePanel/Items/Item1/DonateBtn");
            Assert.True(World.FramesUntil(() => Text("GuildDonatePanel/CountVal") == left.ToString()));
        }
        Tile(3);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildTaskPanel/Grid/Item1/GetBtn")));
        Assert.Equal("3/3", Text("GuildTaskPanel/Grid/Item1/Progress"));
        Player.Click("GuildTaskPanel/Grid/Item1/GetBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildTaskPanel/Grid/Item1/Done")));

        Player.LogIn(keepServer: true);
        OpenGuild();
        Tile(3);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildTaskPanel/Grid/Item1/GetBtn")));
    }

    // A member leaves from the guild panel and the guild button lists the guilds again; the
    // president is refused the dismissal while others remain.
    [Fact]
    public void AMemberLeavesAndThePresidentWithMembersCantDismiss()
    {
        NewMemberOfDawn();
        Assert.Equal("Leave the guild", Text(MAIN + "QuitBtn/Label"));
        Player.Click(MAIN + "CloseBtn");
        OpenLandTeam();
        Player.Click("GuildLandOccupyTeamPanel/JoinBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLandOccupyTeamPanel/Teams/2/Normal")));
        Player.Click(MAIN + "QuitBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN)));
        Player.Click("DragonMainScene/Container/BasePanel/BottomContainer/10026");
        Assert.True(World.FramesUntil(() => Player.Shown("UIRoot/Camera2D/Anchor/GuildJoinPanel/Grid/Dawn")));
        Assert.Equal("Members 2/30", Text("UIRoot/Camera2D/Anchor/GuildJoinPanel/Grid/Dawn/Members"));

        // The president's land team and log no longer hold the member / tell its leaving.
        Player.LogIn(keepServer: true);
        OpenLandTeam();
        Assert.False(Player.Shown("GuildLandOccupyTeamPanel/Teams/2/Normal"));
        Tile(2);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLogPanel/List/Grid") && GameObject.Find("GuildLogPanel/List/Grid").transform.childCount == 3));
        Assert.Equal("Newbie left the guild", GameObject.Find("GuildLogPanel/List/Grid").transform.GetChild(0).Find("Info").GetComponent<UILabel>().text);
        Assert.Equal("Dismiss the guild", Text(MAIN + "QuitBtn/Label"));
        Player.Click(MAIN + "QuitBtn");
        Assert.True(Tipped("The guild still has other members"));
        Assert.True(Player.Shown(MAIN));
    }

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    // Donating from the panel: the server takes the cost and raises the guild's wealth and activity,
    // today's record lists the donation, and the reached activity box gives its reward.
    [Fact]
    public void DonatingRaisesTheGuildShowsTheRecordAndTheBoxGivesItsReward()
    {
        LogIn();
        OpenGuild();
        Tile(1);
        Assert.Equal("350/1000", Text("GuildDonatePanel/Exp/Val"));
        Assert.Equal("3", Text("GuildDonatePanel/CountVal"));
        Assert.Equal("Gold donation", Text("GuildDonatePanel/Items/Item1/Title"));
        int coin = KnapsackManager.GetInstance().GetCoin();

        Player.Click("GuildDonatePanel/Items/Item1/DonateBtn");
        Assert.True(World.FramesUntil(() => Text("GuildDonatePanel/CountVal") == "2"));
        Assert.Equal(coin - 100, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal("360/1000", Text("GuildDonatePanel/Exp/Val"));
        Assert.Equal("50", Text("GuildDonatePanel/Active/Val"));

        Player.Click("GuildDonatePanel/RecordBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildDonateRecordPanel")));
        Assert.Equal("Player", Text("GuildDonateRecordPanel/Records/Record/record_name_lab"));
        Assert.Equal("donated gold", Text("GuildDonateRecordPanel/Records/Record/record_active_lab"));

        // Box 1 (30 activity) is reached: a click claims it; box 2 (100) only shows its rewards.
        Player.Click("GuildDonatePanel/Active/Boxes/Box/Btn");
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetCoin() == coin + 100));
        Assert.Equal("box_opened", GameObject.Find("GuildDonatePanel/Active/Boxes/Box/Btn").GetComponent<UISprite>().spriteName);
    }

    // The guild log lists the server's entries newest first, the first of a day with its date; a
    // donation names its donor.
    [Fact]
    public void GuildLogListsTheEntriesWithTheDonorsName()
    {
        LogIn();
        OpenGuild();
        Tile(1);
        Player.Click("GuildDonatePanel/Items/Item1/DonateBtn");
        Assert.True(World.FramesUntil(() => Text("GuildDonatePanel/CountVal") == "2"));
        Tile(2);
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildLogPanel/List/Grid").transform.childCount == 2));
        Transform rows = GameObject.Find("GuildLogPanel/List/Grid").transform;
        Assert.Equal(new[] { "Player donated to the guild", "Ally joined the guild" }, rows.Cast<Transform>().Select(r => r.Find("Info").GetComponent<UILabel>().text));
        Assert.True(rows.GetChild(0).Find("Date").gameObject.activeSelf);
        Assert.False(Player.Shown("GuildLogPanel/NoLog"));
    }

    // A finished daily task is claimed once: the reward arrives and the item shows it done.
    [Fact]
    public void FinishedGuildTaskGivesItsRewardOnce()
    {
        LogIn();
        OpenGuild();
        Tile(3);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildTaskPanel/Grid/Item1/GetBtn")));
        Assert.Equal("3/3", Text("GuildTaskPanel/Grid/Item1/Progress"));
        Assert.Equal("Donate 3 times", Text("GuildTaskPanel/Grid/Item1/Explain"));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click("GuildTaskPanel/Grid/Item1/GetBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildTaskPanel/Grid/Item1/Done")));
        Assert.Equal(coin + 100, KnapsackManager.GetInstance().GetCoin());
        Assert.False(Player.Shown("GuildTaskPanel/Grid/Item1/GetBtn"));
    }

    // Worship a higher-level member: the day's count drops and that member's button goes; the
    // player's own row never has one.
    [Fact]
    public void WorshippingAMemberUsesTheDaysCountAndGivesTheReward()
    {
        LogIn();
        OpenGuild();
        Tile(4);
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWorshipIncentivePanel/List/Grid/Item")));
        Transform rows = GameObject.Find("GuildWorshipIncentivePanel/List/Grid").transform;
        Transform ally = rows.Cast<Transform>().First(r => r.Find("Name").GetComponent<UILabel>().text == "Ally");
        Transform me = rows.Cast<Transform>().First(r => r.Find("Name").GetComponent<UILabel>().text == "Player");
        Assert.Equal("Left today: 2", Text("GuildWorshipIncentivePanel/Count"));
        Assert.Equal("Worship", ally.Find("Btn/Label").GetComponent<UILabel>().text);
        Assert.False(me.Find("Btn").gameObject.activeSelf);
        int coin = KnapsackManager.GetInstance().GetCoin();
        ally.Find("Btn").gameObject.SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Text("GuildWorshipIncentivePanel/Count") == "Left today: 1"));
        Assert.Equal(coin + 50, KnapsackManager.GetInstance().GetCoin());
        World.Frames(1);
        ally = rows.Cast<Transform>().First(r => r.gameObject.activeSelf && r.Find("Name").GetComponent<UILabel>().text == "Ally");
        Assert.False(ally.Find("Btn").gameObject.activeSelf);
    }

    private static bool Tipped(string text)
    {
        return World.FramesUntil(() => EngineHost.Roots.Any(go => go.name == "WeakTipPanel"
            && go.transform.Find("weaktip_text_label").GetComponent<UILabel>().text == text));
    }

    // The seal (lock demon) panel: joining puts the player's model in the first slot and a second
    // join only tips; calling the members runs once per chatSpaceTime (the operator limit); the rule
    // window's confirm closes it.
    [Fact]
    public void LockDemonJoinsOnceLimitsCallingMembersAndShowsItsRules()
    {
        LogIn();
        OpenGuild();
        Tile(5);
        Assert.Equal("Seal", Text("GuildLockDemonPanel/Title"));
        Assert.Equal("Join the seal", Text("GuildLockDemonPanel/JoinBtn/Label"));
        Player.Click("GuildLockDemonPanel/JoinBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLockDemonPanel/Pos1/10001_1")));
        Player.Click("GuildLockDemonPanel/JoinBtn");
        Assert.True(Tipped("You have already joined the seal"));

        Player.Click("GuildLockDemonPanel/CallBtn");
        Assert.True(Tipped("The members have been called"));
        Player.Click("GuildLockDemonPanel/CallBtn");
        Assert.True(Tipped("Too often, please wait"));

        Player.Click("GuildLockDemonPanel/RuleBtn");
        Assert.Equal("OK", Text("GuildLocDemonRulePanel/ConfirmBtn/Label"));
        Assert.False(Player.Shown("GuildLocDemonRulePanel/CloseBtn"));
        Player.Click("GuildLocDemonRulePanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildLocDemonRulePanel")));
        Player.Click("GuildLockDemonPanel/CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildLockDemonPanel")));
    }

    // Calling the seal's members posts a guild message with the seal's link: the main screen's chat
    // bar shows it on the guild channel, and a tap on it opens the seal.
    [Fact]
    public void TheSealsCallPostsAGuildMessageWhoseLinkOpensTheSeal()
    {
        LogIn();
        OpenGuild();
        Tile(5);
        Player.Click("GuildLockDemonPanel/CallBtn");
        Assert.True(Tipped("The members have been called"));
        Player.Click("GuildLockDemonPanel/CloseBtn");
        Player.Click(MAIN + "CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildLockDemonPanel") && !Player.Shown(MAIN)));

        const string CHAT = "DragonMainScene/Container/BasePanel/MiniChatPos/miniPanelobj/";
        Assert.Equal("", Text(CHAT + "Msg"));
        Player.Click(CHAT + "ChannelBtn");
        Assert.Equal("Guild", Text(CHAT + "ChannelBtn/Label"));
        Assert.Equal("Player: [url=OpenLockDemonUI]Join the seal![/url]", Text(CHAT + "Msg"));
        Player.Click(CHAT + "Msg");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLockDemonPanel/CallBtn")));
    }

    // The badge ranking lists the battle's guilds, most badges first, in the stand's endless list.
    [Fact]
    public void BadgeRankListsTheGuildsMostBadgesFirst()
    {
        LogIn();
        OpenGuild();
        Tile(9);
        Assert.Equal("Badge ranking", Text("GuildBadgeRankPanel/Title"));
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildBadgeRankPanel/List/Grid").transform.childCount == 2));
        Transform first = GameObject.Find("GuildBadgeRankPanel/List/Grid").transform.GetChild(0);
        Assert.Equal(new[] { "1", "Dawn", "12", "3" }, new[] { first.Find("Rank").GetComponent<UILabel>().text,
            first.Find("Name").GetComponent<UILabel>().text, first.Find("Badges").GetComponent<UILabel>().text, first.Find("Icon").GetComponent<UISprite>().spriteName });
        Assert.Equal("Dusk", GameObject.Find("GuildBadgeRankPanel/List/Grid").transform.GetChild(1).Find("Name").GetComponent<UILabel>().text);
        Player.Click("GuildBadgeRankPanel/CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildBadgeRankPanel")));
    }

    // The badge picker in the guild info panel: one item per logo of the atlas, the current one
    // ticked; cancel closes it with the logo kept; a picked logo is sent on confirm, and only then shown
    // and stored.
    [Fact]
    public void ChangingTheGuildIconSendsThePickedLogoOnConfirm()
    {
        LogIn();
        OpenGuild();
        int logo = GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId();
        Player.Click(MAIN + "Info/Logo");
        Transform grid = GameObject.Find(MAIN + "Info/GuildChangeIconPanel/Grid").transform;
        Assert.Equal("Guild icon", Text(MAIN + "Info/GuildChangeIconPanel/Title"));
        Assert.Equal(5, grid.childCount);
        Assert.True(grid.GetChild(logo - 1).GetComponent<UIToggle>().value);
        int picked = logo % 5 + 1;
        grid.GetChild(picked - 1).gameObject.SendMessage("OnClick");
        Assert.Equal(logo, GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId());
        Player.Click(MAIN + "Info/GuildChangeIconPanel/CancelBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN + "Info/GuildChangeIconPanel")));
        Assert.Equal(logo.ToString(), GameObject.Find(MAIN + "Info/Logo").GetComponent<UISprite>().spriteName);

        Player.Click(MAIN + "Info/Logo");
        GameObject.Find(MAIN + "Info/GuildChangeIconPanel/Grid").transform.GetChild(picked - 1).gameObject.SendMessage("OnClick");

        Player.Click(MAIN + "Info/GuildChangeIconPanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIN + "Info/GuildChangeIconPanel")));
        Assert.Equal(picked.ToString(), GameObject.Find(MAIN + "Info/Logo").GetComponent<UISprite>().spriteName);
        Assert.Equal(picked, GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId());
        bool refreshed = false;
        GuildManager.GetInstance().RefreshGuildInfo(() => refreshed = true);
        Assert.True(World.FramesUntil(() => refreshed));
        Assert.Equal(picked, GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId());
    }

    // Quick occupy lists each configured chapter's land: a free one offers occupying, a held one
    // shows its guild and captain; outside the day's window the open hours are shown. Go opens the
    // land's team panel.
    [Fact]
    public void QuickOccupyListsTheLandsAndWhoHoldsThem()
    {
        LogIn();
        OpenGuild();
        Tile(6);
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform.childCount == 2));
        Transform grid = GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform;
        Transform free = grid.Cast<Transform>().First(r => r.Find("Chapter").GetComponent<UILabel>().text == "Green Vale");
        Transform held = grid.Cast<Transform>().First(r => r.Find("Chapter").GetComponent<UILabel>().text == "Ash Peak");
        Assert.Equal("Occupy now", free.Find("State").GetComponent<UILabel>().text);
        Assert.True(free.Find("NoFlag").gameObject.activeSelf);
        Assert.Equal(new[] { "Dusk", "Rival", "Fully occupied" }, new[] { "GuildName", "Captain", "State" }.Select(n => held.Find(n).GetComponent<UILabel>().text));
        Assert.Equal("5", held.Find("Flag").GetComponent<UISprite>().spriteName);
        Assert.Equal("Open daily", Text("GuildLandQuickOccupyPanel/Time"));
        Assert.Equal("20:00 — 22:00", Text("GuildLandQuickOccupyPanel/TimeVal"));
        Assert.False(Player.Shown("GuildLandQuickOccupyPanel/Points/Item"));
        Player.Click("GuildLandQuickOccupyPanel/ExplainBtn");
        Assert.Equal("Occupying lands", Text("GuildPointMessagePanel/Title"));
        held.Find("GoBtn").gameObject.SendMessage("OnClick");
        Assert.Equal("Ash Peak", Text("GuildLandOccupyTeamPanel/Title"));
    }

    // The badge panel builds its badges on the next frame; picking one unticks the one before.
    [Fact]
    public void ChangeBadgePanelTicksOneBadgeAtATime()
    {
        LogIn();
        OpenGuild();
        Tile(10);
        Assert.Equal("Change the badge", Text("GuildChangeBadgePanel/Title"));
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildChangeBadgePanel/Grid").transform.childCount == 100));
        Transform grid = GameObject.Find("GuildChangeBadgePanel/Grid").transform;
        Assert.Equal("810110", grid.GetChild(0).Find("guild_item_logo_icon").GetComponent<UISprite>().spriteName);
        grid.GetChild(3).gameObject.SendMessage("OnClick");
        grid.GetChild(7).gameObject.SendMessage("OnClick");
        Assert.Equal(new[] { 7 }, Enumerable.Range(0, 100).Where(i => grid.GetChild(i).GetComponent<UIToggle>().value));
        Player.Click("GuildChangeBadgePanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown("GuildChangeBadgePanel")));
    }

    // The stand's kind tabs: with one-only, a click moves the tick (the old tab unticks, the new
    // one's action runs) and a click on the ticked tab does nothing; otherwise a click toggles.
    [Fact]
    public void StandKindTabsTickOneAtATimeOrToggle()
    {
        LogIn();
        GameObject tabs = new GameObject("Tabs");
        GameObject pre = AssetBundleLoad.Instance.LoadObject<GameObject>("GuildStandKindItem", ".prefab");
        System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
        GuildStandKindShowMgr one = new GuildStandKindShowMgr();
        GuildStandItemKindShowController rules = one.Add(tabs, pre, "guild_title_rule", key => shown.Add(key), true);
        GuildStandItemKindShowController call = one.Add(tabs, pre, "guild_title_call_member", key => shown.Add(key));
        Player.Click("Tabs/guild_title_call_member");
        Player.Click("Tabs/guild_title_call_member");
        Assert.Equal(new[] { "guild_title_rule", "guild_title_call_member" }, shown);
        Assert.True(call.isCheck);
        Assert.False(rules.isCheck);
        Assert.False(Player.Shown("Tabs/guild_title_rule/Selected"));
        Assert.Contains("Call members", Text("Tabs/guild_title_call_member/Label"));

        GuildStandKindShowMgr many = new GuildStandKindShowMgr(false);
        GuildStandItemKindShowController join = many.Add(new GameObject("Many"), pre, "guild_title_join_lock", null, true);
        Player.Click("Many/guild_title_join_lock");
        Assert.False(join.isCheck);
    }

    // The land's team panel holds its member slots: a filled one shows the member and can be
    // dragged, an empty one waits; a drag reports the slot's index (its name) and the slot it ends on.
    [Fact]
    public void LandOccupyTeamSlotsShowTheMembersAndReportDrags()
    {
        LogIn();
        OpenGuild();
        Tile(6);
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform.childCount == 2));
        GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform.GetChild(0).Find("GoBtn").SendMessage("OnClick");
        GameObject one = GameObject.Find("GuildLandOccupyTeamPanel/Teams/1");
        GameObject two = GameObject.Find("GuildLandOccupyTeamPanel/Teams/2");
        GuildLandOccupyTeamItemController filled = BaseBehavior.GetControllerObj<GuildLandOccupyTeamItemController>(one);
        GuildLandOccupyTeamItemController empty = BaseBehavior.GetControllerObj<GuildLandOccupyTeamItemController>(two);
        filled.SetInfo(JsonValue.Parse("{\"icon\": 2, \"level\": 25, \"name\": \"Ally\", \"battleCombat\": 5400}"));
        empty.SetInfo();
        Assert.Equal(new[] { "Ally", "25", "5400", "Power" }, new[] { "Name", "Level", "Power", "PowerTitle" }.Select(n => Text("GuildLandOccupyTeamPanel/Teams/1/Normal/" + n)));
        Assert.Equal("2", one.GetComponentInChildren<KnapsackIconView>().icon_.spriteName);
        Assert.True(filled.IsCanDrag);
        Assert.False(Player.Shown("GuildLandOccupyTeamPanel/Teams/1/Wait"));
        Assert.False(empty.IsCanDrag);
        Assert.False(Player.Shown("GuildLandOccupyTeamPanel/Teams/2/Normal"));
        Assert.Equal("Waiting to join", Text("GuildLandOccupyTeamPanel/Teams/2/Wait/Label"));

        int[] drag = null;
        EventNotificationCenter.Callback<int, int> onDrag = (from, to) => drag = new[] { from, to };
        EventNotificationCenter.GetInstance().AddListener<int, int>("drag_guild_land_occupy_end", onDrag);
        one.SendMessage("OnDragStart");
        UICamera.hoveredObject = two;
        one.SendMessage("OnDragEnd");
        UICamera.hoveredObject = null;
        EventNotificationCenter.GetInstance().RemoveListener<int, int>("drag_guild_land_occupy_end", onDrag);
        Assert.Equal(new[] { 1, 2 }, drag);
        filled.ResetItemIndex(3);
        Assert.Equal("3", one.name);
    }

    // A land's team from the server: the player joins its free place and a drag onto the first
    // place puts the player first, which a new login still shows.
    [Fact]
    public void LandTeamTakesThePlayerAndKeepsTheDraggedOrder()
    {
        const string TEAMS = "GuildLandOccupyTeamPanel/Teams/";
        LogIn();
        OpenLandTeam();
        Assert.False(Player.Shown(TEAMS + "2/Normal"));
        Player.Click("GuildLandOccupyTeamPanel/JoinBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(TEAMS + "2/Normal")));
        Assert.Equal(new[] { "Player", "120" }, new[] { "Name", "Power" }.Select(n => Text(TEAMS + "2/Normal/" + n)));
        GameObject.Find(TEAMS + "2").SendMessage("OnDragStart");
        UICamera.hoveredObject = GameObject.Find(TEAMS + "1");
        GameObject.Find(TEAMS + "2").SendMessage("OnDragEnd");
        UICamera.hoveredObject = null;
        Assert.True(World.FramesUntil(() => Text(TEAMS + "1/Normal/Name") == "Player"));

        Player.LogIn(keepServer: true);
        OpenLandTeam();
        Assert.Equal(new[] { "Player", "Ally" }, new[] { "1", "2" }.Select(n => Text(TEAMS + n + "/Normal/Name")));
    }

    private static void OpenLandTeam()
    {
        OpenGuild();
        Tile(6);
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform.childCount == 2));
        GameObject.Find("GuildLandQuickOccupyPanel/Points/Grid").transform.Cast<Transform>()
            .First(r => r.Find("Chapter").GetComponent<UILabel>().text == "Green Vale").Find("GoBtn").gameObject.SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLandOccupyTeamPanel/Teams/1/Normal") && Text("GuildLandOccupyTeamPanel/Teams/1/Normal/Name") != ""));
    }

    // A chapter's occupation fights from the server are kept for the player: a newer batch goes
    // before the older fights, and the chapter read back gives both sides' guilds and members.
    [Fact]
    public void LandOccupyLogsAreKeptNewestFirstPerChapter()
    {
        LogIn();
        string fight = "{\"id\": ID, \"isWin\": WIN, \"chapterId\": 2, \"lordSociety\": {\"id\": \"g2\", \"name\": \"Dusk\", \"logo\": 5},"
            + " \"occupySociety\": {\"id\": \"g1\", \"name\": \"Dawn\", \"logo\": 3}, \"occupyMembers\": [{\"name\": \"Player\", \"level\": 1}], \"lordMembers\": []}";
        new LandOccupyInfo(JsonValue.Parse("{\"tc\": 100, \"occupyLogs\": [" + fight.Replace("ID", "1").Replace("WIN", "0") + "]}"), 2, true);
        new LandOccupyInfo(JsonValue.Parse("{\"tc\": 200, \"occupyLogs\": [" + fight.Replace("ID", "2").Replace("WIN", "1") + "]}"), 2, true);
        LandOccupyInfo kept = GuildManager.GetInstance().GetOccupyLogs(2);
        Assert.Equal(200, kept.mLastTime);
        Assert.Equal(new long[] { 2, 1 }, kept.logs.Select(l => l.id));
        Assert.Equal(new[] { 1, 0 }, kept.logs.Select(l => l.isWin));
        Assert.Equal(new[] { "Dusk", "Dawn", "Player" }, new[] { kept.logs[0].lordSociety.name, kept.logs[0].occupySociety.name, kept.logs[0].occupyMembers[0].name });
        Assert.Null(GuildManager.GetInstance().GetOccupyLogs(3));
    }
}
