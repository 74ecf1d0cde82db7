using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The login screen's repair and dialogs, and the main screen as a new user runs it: its settings,
/// main task tip, mini chat, bottom panel and buildings, and logging out.
/// </summary>
public class MainScreenTests
{
    private const string PANELS = "UIRoot/Camera2D/Anchor/";
    private const string BASE = "DragonMainScene/Container/BasePanel/";
    private const string BOTTOM = BASE + "BottomContainer/";
    private const string LANDS = "DragonMainScene/Container/MainLands/";

    private static List<int> Answers()
    {
        List<int> answers = new List<int>();
        EventNotificationCenter.GetInstance().AddListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, (code, answer) => answers.Add(code));
        return answers;
    }

    // Repair shows its title and text; its button drops the loaded config tables and closes.
    [Fact]
    public void RepairExplainsAndDropsTheLoadedConfigs()
    {
        LoginScreen.Start();
        LoginScreen.Click(PANELS + "LoginPanel/FixBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(PANELS + "ArenaExplainPanel")));
        Assert.Equal("Repair", Player.Text(PANELS + "ArenaExplainPanel/Title"));
        Assert.StartsWith("Repairing clears", Player.Text(PANELS + "ArenaExplainPanel/Content"));
        FieldInfo texts = typeof(ConfigFileManager).GetField("configTexts_", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.NotEmpty((Dictionary<string, string>)texts.GetValue(ConfigFileManager.GetInstance()));

        Player.Click(PANELS + "ArenaExplainPanel/RemoveConfigBtn");
        Assert.False(Player.Shown(PANELS + "ArenaExplainPanel"));
        Assert.Empty((Dictionary<string, string>)texts.GetValue(ConfigFileManager.GetInstance()));
    }

    // Without a server the maintenance notice shows; its top close button ends it.
    [Fact]
    public void TheInfoDialogsTopCloseButtonOnlyClosesIt()
    {
        World.Fresh();
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        PlatformMetaData.Instance.slbHost = "127.0.0.1";
        PlatformMetaData.Instance.slbPort = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        new GameObject("GameManager").AddComponent<GameManager>();
        const string DLG = PANELS + "InfoDlg(Clone)/";
        Assert.True(World.FramesUntil(() => Player.Shown(DLG + "TopCloseBtn")));
        Assert.Equal("The server is under maintenance. Please try again later.", Player.Text(DLG + "Content"));

        Player.Click(DLG + "TopCloseBtn");
        World.Frames(20);
        Assert.False(Player.Shown(PANELS + "InfoDlg(Clone)"));
    }

    // The divorce question names its buttons, and its top close button asks nothing of the server.
    [Fact]
    public void TheDivorceQuestionClosesFromItsTopCloseButton()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BASE + "LeftTable/10125")));
        Player.Click(BASE + "LeftTable/10125");
        Assert.True(World.FramesUntil(() => Player.Shown(PANELS + "MarriedPanel/mDivorceBtn")));
        List<int> answers = Answers();
        Player.Click(PANELS + "MarriedPanel/mDivorceBtn");
        Assert.Equal("Yes", Player.Text(PANELS + "NewConfirmDlg/ConfirmBtn/Label"));
        Assert.Equal("No", Player.Text(PANELS + "NewConfirmDlg/CloseBtn/Label"));

        Player.Click(PANELS + "NewConfirmDlg/TopCloseBtn");
        World.Frames(20);
        Assert.False(Player.Shown(PANELS + "NewConfirmDlg"));
        Assert.DoesNotContain(28117, answers);
    }

    // The settings button shows the session's music and sound; a toggle changes and saves it.
    [Fact]
    public void SettingsTurnTheMusicOffAndSaveIt()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BASE + "TopRightGrid/10001")));
        Player.Click(BASE + "TopRightGrid/10001");
        Assert.True(World.FramesUntil(() => Player.Shown(PANELS + "SystemSettingPanel/MusicToggle/On")));
        Player.Click(PANELS + "SystemSettingPanel/MusicToggle");
        Assert.Equal("Off", Player.Text(PANELS + "SystemSettingPanel/MusicToggle/Off"));
        Assert.True(Player.Shown(PANELS + "SystemSettingPanel/SoundToggle/On"));
        Assert.False(SessionManager.GetInstance().GetIsMusicOn());
        Assert.False(BJUtility.ReadJsonFromFile("UserData").Get("isMusicOn").GetBoolean());
    }

    // The profile's main task shows in the tip left of the main screen.
    [Fact]
    public void TheMainScreenShowsTheMainTask()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BASE + "Offset/MainTaskTip/Label")));
        Assert.Equal("Main task: reach level 5 (1/5)", Player.Text(BASE + "Offset/MainTaskTip/Label"));
    }

    // The mini chat starts on the world channel, switches to the guild one, and opens the chat view
    // of the chat root on it.
    [Fact]
    public void TheMiniChatOpensTheChatOnItsChannel()
    {
        Player.LogIn();
        const string MINI = BASE + "MiniChatPos/miniPanelobj/";
        Assert.True(World.FramesUntil(() => Player.Shown(MINI + "ChannelBtn/Label")));
        Assert.Equal("World", Player.Text(MINI + "ChannelBtn/Label"));
        Player.Click(MINI + "ChannelBtn");
        Assert.Equal("Guild", Player.Text(MINI + "ChannelBtn/Label"));

        Player.Click(MINI + "ChatBtn");
        Assert.Equal("Guild", Player.Text("ChatRoot/ChatPanel/Channel"));
        Player.Click("ChatRoot/ChatPanel/CloseBtn");
        Assert.False(Player.Shown("ChatRoot/ChatPanel"));
    }

    // The default bottom panel holds the main screen's functions; the forge's own shows its
    // information and moves it: a drag takes it to the node it reaches, OK keeps it there (also
    // after a new login) and brings the default bottom panel back.
    [Fact]
    public void TheForgesBottomPanelShowsItsInfoAndMovesIt()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BOTTOM + "BottomBasePanel/Grid/10036/op_name_label") && Player.Shown(LANDS + "b2")));
        Assert.Equal("Trials", Player.Text(BOTTOM + "BottomBasePanel/Grid/10036/op_name_label"));
        Player.Click(LANDS + "b2");
        const string FORGE = BOTTOM + "bottom_panel_building_forge/Grid/";
        Assert.True(World.FramesUntil(() => Player.Shown(FORGE + "2/op_name_label") && Player.Shown(FORGE + "1")));
        Assert.Equal("Info", Player.Text(FORGE + "2/op_name_label"));

        Player.Click(FORGE + "2");
        Assert.Equal("Forge", Player.Text(PANELS + "BuildShopDetailPanel/Title"));
        Assert.Equal("Makes and improves equipment.", Player.Text(PANELS + "BuildShopDetailPanel/Desc"));
        Player.Click(PANELS + "BuildShopDetailPanel/CloseBtn");

        Player.Click(FORGE + "1");
        Assert.True(Player.Shown(BOTTOM + "BottomMovePanel/OkBtn"));
        Assert.IsType<UnitMoveAction>(UnitViewManager.GetInstance().GetViewAction());
        GameObject.Find(LANDS + "b2").SendMessage("OnDrag", new Vector2(0, 120));
        Vector3 node3 = GameObject.Find(LANDS + "Land1/Node3").transform.position;
        Assert.Equal(node3, GameObject.Find(LANDS + "b2").transform.position);
        Player.Click(BOTTOM + "BottomMovePanel/OkBtn");
        Assert.True(World.FramesUntil(() => UnitManager.GetInstance().GetUnitInfo("b2").GetNodeId() == 3));
        Assert.True(Player.Shown(BOTTOM + "BottomBasePanel"));
        Assert.IsType<UnitNormalAction>(UnitViewManager.GetInstance().GetViewAction());

        Player.LogIn(keepServer: true);
        Assert.True(World.FramesUntil(() => Player.Shown(LANDS + "b2")));
        Assert.Equal(node3, GameObject.Find(LANDS + "b2").transform.position);
    }

    // The build panel counts each type against the level's allowance; a forge goes on the first
    // free node and the server builds it for its cost; then the allowance is used up.
    [Fact]
    public void TheBuildPanelPutsANewForgeOnAFreeNode()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(BASE + "BottomPlane/AddBtn") && Player.Shown(LANDS + "b2")));
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(BASE + "BottomPlane/AddBtn");
        const string SEL = PANELS + "SelBulidPanel(Clone)/Grid/";
        Assert.Equal("1/1", Player.Text(SEL + "building_hall/Num"));
        Assert.Equal("1/2", Player.Text(SEL + "building_forge/Num"));
        Player.Click(SEL + "building_forge");
        Assert.False(Player.Shown(PANELS + "SelBulidPanel(Clone)"));
        Assert.True(Player.Shown(BASE + "BottomPlane/AddBtn"));

        int units = UnitManager.GetInstance().GetUnitInfos().Count;
        Player.Click(BOTTOM + "BottomMovePanel/OkBtn");
        Assert.True(World.FramesUntil(() => UnitManager.GetInstance().GetUnitInfos().Count == units + 1));
        UnitInfo built = UnitManager.GetInstance().GetUnitInfos().Values.Last();
        Assert.Equal("building_forge", built.GetUnitType());
        Assert.Equal(GameObject.Find(LANDS + "Land1/Node" + built.GetNodeId()).transform.position, GameObject.Find(LANDS + built.GetId()).transform.position);
        Assert.Equal(coin - 100, KnapsackManager.GetInstance().GetCoin());

        Player.Click(BASE + "BottomPlane/AddBtn");
        Assert.Equal("2/2", Player.Text(SEL + "building_forge/Num"));
        Player.Click(SEL + "building_forge");
        Assert.Equal("Your level allows no more of this building.", LoginScreen.Tip());
        Assert.True(Player.Shown(PANELS + "SelBulidPanel(Clone)"));
    }

    // The server builds only a known type, within the level's allowance, on a free node of a
    // known land.
    [Fact]
    public void TheServerRefusesATakenNodeOrAnUnknownBuilding()
    {
        Player.LogIn();
        int taken = Build("building_forge", "1", 1);
        int unknown = Build("building_none", "1", 3);
        int outside = Build("building_forge", "1", 4);
        Assert.Equal(2102, taken);
        Assert.Equal(-1, unknown);
        Assert.Equal(2102, outside);
        Assert.Equal(0, Build("building_forge", "1", 3));
        // The level's allowance is spent before a node is looked at.
        Assert.Equal(2101, Build("building_forge", "1", 3));
    }

    private static int Build(string type, string land, int node)
    {
        int sc = int.MinValue;
        SocketNetCommand command = new SocketNetCommand((short)21003, answer => sc = 0, answer => sc = answer.Get("sc").GetInt());
        command.AddField("buildingId", type);
        command.AddField("landId", land);
        command.AddField("nodeId", node);
        SocketManager.GetInstance().Send(command);
        Assert.True(World.FramesUntil(() => sc != int.MinValue));
        return sc;
    }

    // The head panel's labels show their texts; logging out leaves the home base, the world map
    // with its other players and the chat root behind for the login screen, and Start enters again
    // with the role's guild.
    [Fact]
    public void LoggingOutFromTheHeadPanelLeavesNoWorldBehindAndStartEntersAgain()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown("WorldMap/OtherPlayers/other_player_0")));
        Player.Click(BASE + "Upper/Head");
        Assert.Equal("Settings", Player.Text(PANELS + "HeadPanel/system_setting_btn_text"));
        Assert.Equal("Server:", Player.Text(PANELS + "HeadPanel/player_district_label_text"));

        Player.Click(PANELS + "HeadPanel/head_back_login_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(PANELS + "LoginPanel")));
        World.Frames(2);
        Assert.Null(GameObject.Find("WorldMap"));
        Assert.Null(GameObject.Find("DragonMainScene"));
        Assert.Null(GameObject.Find("ChatRoot"));

        LoginScreen.Click(PANELS + "LoginPanel/Account/StartBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(BASE + "Upper/Head") && Base.GuildManager.GetInstance().HasLoadGuild()));
        Player.Click(BASE + "Upper/Head");
        Assert.Equal("Dawn", Player.Text(PANELS + "HeadPanel/head_guild_name_label"));
    }

    // The host's commands, as README gives them: Tab(Clone)#2 names the second of the offers' tabs.
    [Fact]
    public void TheHostsPathsNameTheNthOfSameNamedSiblings()
    {
        string data = World.Fresh();
        Server.Connect();
        string a = "UIRoot/Camera2D/Anchor/";
        string tabs = a + "offsersGiftPanel/Tabs";
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetIn(new System.IO.StringReader(string.Join("\n", "frames 80", "input " + a + "UserLoginPanel/AccountInput player",
            "input " + a + "UserLoginPanel/PswInput 123456", "click " + a + "UserLoginPanel/LoginBtn", "frames 60",
            "click " + a + "LoginPanel/Account/StartBtn", "frames 100", "click " + BASE + "TopRightGrid/10171", "frames 40",
            "click " + tabs + "/Tab(Clone)#2", "tree " + tabs + "/Tab(Clone)#2", "quit")));
        System.Console.SetOut(output);
        try
        {
            Program.Main(new[] { data });
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("Tab(Clone)\n  Title \"Hero pack\"\n  Selected\n", output.ToString());
    }
}
