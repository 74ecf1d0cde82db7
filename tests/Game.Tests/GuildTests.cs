using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class GuildTests
{
    // The program started and the player logged in: the new guild manager has read the profile.
    internal static void LogIn()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().GetGuildConfig() != null));
    }

    internal static void OpenGuild()
    {
        GuildJudgeController.Create();
        Assert.True(World.FramesUntil(() => GuildManager.GetInstance().HasLoadGuild()));
    }

    [Fact]
    public void GuildInfoAndMembersComeFromTheServerAndTheGuildViewShowsThem()
    {
        LogIn();
        OpenGuild();
        GuildManager guild = GuildManager.GetInstance();
        Assert.Equal("Dawn", guild.GetGuildInfo().GetGuildName());
        Assert.Equal(2, guild.GetGuildMemberCount());
        Assert.Equal(GuildDuty.GUILD_DUTY_PRESIDENT, guild.GetPlayerGuildDuty());
        Assert.Equal("Dawn (President)", SessionManager.GetInstance().GuildName + LanguageManager.GetInstance().GetText("guildDuty_0"));

        GuildViewInfoController.Create(new GuildSimpleInfo(guild.GetGuildInfo().GetGuildJson()));
        GameObject view = GameObject.Find("GuildViewPanel");
        Assert.Equal("Dawn", view.transform.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("Welcome to Dawn", view.transform.Find("Notice").GetComponent<UILabel>().text);
        Assert.Equal("Members 2/30", view.transform.Find("Members").GetComponent<UILabel>().text);
        Assert.Equal("Apply to join", view.transform.Find("ApplyBtn/Label").GetComponent<UILabel>().text);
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
        GuildViewInfoController.Create(new GuildSimpleInfo(GuildManager.GetInstance().GetGuildInfo().GetGuildJson()));
        Assert.NotNull(GameObject.Find("GuildViewPanel"));
        new GuildNetCommand(23399, json => done = true, json => failed = json).SendCommand();
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildViewPanel") == null, 60));
        Assert.Null(failed);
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
        GuildDonateController.Create();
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

    // The guild log lists the server's entries, newest first with its date; the star widget shows
    // one star mark per star.
    [Fact]
    public void GuildLogListsTheEntriesAndTheStarWidgetItsStars()
    {
        LogIn();
        OpenGuild();
        GuildLogInfoController.Create().Init();
        Assert.True(World.FramesUntil(() => Player.Shown("GuildLogPanel/List/Grid/GuildLogItem")));
        Transform rows = GameObject.Find("GuildLogPanel/List/Grid").transform;
        Assert.Contains("Ally joined the guild", rows.Cast<Transform>().Select(r => r.Find("Info").GetComponent<UILabel>().text));
        Assert.True(rows.GetChild(0).Find("Date").gameObject.activeSelf);
        Assert.False(Player.Shown("GuildLogPanel/NoLog"));

        GuildStarController.Create(GameObject.Find("GuildLogPanel"), 3, 20).SetNum(2);
        Assert.Equal("xx|xx|", Text("GuildLogPanel/guildStar"));
    }

    // A finished daily task is claimed once: the reward arrives and the item shows it done.
    [Fact]
    public void FinishedGuildTaskGivesItsRewardOnce()
    {
        LogIn();
        OpenGuild();
        GuildTaskController.Create();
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
        GuildWorshipIncentiveController.Create();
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
}
