using Base;
using UnityEngine;
using Xunit;

public class GuildWarTests
{
    // The battle data as the guild point fight wraps it; the battle shown reads its extend data
    // ("battleInfo") back, and the end of the playback reaches the handler's win or fail panel.
    [Fact]
    public void GuildPointBattleEndShowsTheResultItsWrapWrote()
    {
        GuildTests.LogIn();
        foreach (int result in new[] { 1, 0 })
        {
            JsonValue battle = JsonValue.Object();
            JsonValue battleInfo = GuildPointBattleSceneHandler.Wrap(battle, JsonValue.Object(), result);
            Assert.Equal("Player", battleInfo.Get("playerInfo").Get("name").GetString());
            TBBattleContext.GetInstance().Init(battle);
            new GuildPointBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
            BattleHandleManager.GetInstance().OnBattleFinish();
            GameObject panel = GameObject.Find("GuildPointBattleEndPanel");
            Assert.Equal(result == 1, panel.transform.Find("Win").gameObject.activeSelf);
            Assert.Equal(result == 0, panel.transform.Find("Lose").gameObject.activeSelf);
            Object.Destroy(panel);
            World.Frames(1);
        }
    }

    // A replayed guild war fight: the result PlayerBattlePlaySceneHandler wrote is the one the
    // GvG handler ends with.
    [Fact]
    public void GvgBattleEndsWithTheReplayedResult()
    {
        GuildTests.LogIn();
        JsonValue battle = JsonValue.Object();
        GvgBattleSceneHandler.Wrap(battle, 1, false);
        PlayerBattlePlaySceneHandler.Wrap(battle, 1);
        TBBattleContext.GetInstance().Init(battle);
        new GvgBattleSceneHandler(new GameObject("Battle").AddComponent<LSharpBehavior>());
        BattleHandleManager.GetInstance().OnBattleFinish();
        Transform panel = GameObject.Find("GvgBattleEndPanel").transform;
        Assert.True(panel.Find("Win").gameObject.activeSelf);
        Assert.False(panel.Find("Lose").gameObject.activeSelf);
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
        GuildBattleMainPanelCtr.Create(null);
        Assert.True(World.FramesUntil(() => Player.Text("GuildBattleMainPanel/guildActVal") == "350"));
        Assert.Equal("Gold Field", Player.Text("GuildBattleMainPanel/battlePointName"));
        Assert.Equal("S1.Dawn", Row("GuildBattleMainPanel/RankList/Grid", 0).Find("Detail/Name").GetComponent<UILabel>().text);
        Assert.Equal("S1.Dusk", Row("GuildBattleMainPanel/RankList/Grid", 1).Find("Detail/Name").GetComponent<UILabel>().text);
        Assert.Equal("0", Row("GuildBattleMainPanel/Buffs", 0).Find("buffItemLevel").GetComponent<UILabel>().text);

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
        GuildBattleMainPanelCtr.Create(null);
        Player.Click("GuildBattleMainPanel/EnterBtn");
        Assert.True(World.FramesUntil(() => Player.Shown("GuildWarPanel") && Player.Text("GuildWarPanel/RestReviveValue") != ""));
        Assert.Equal("Dawn", Row("GuildWarPanel/GuildInfos", 0).Find("GuildName").GetComponent<UILabel>().text);
        Assert.Equal("1", Row("GuildWarPanel/GuildInfos", 0).Find("StrongHoldNum").GetComponent<UILabel>().text);
        Assert.Equal("Dusk", Row("GuildWarPanel/GuildInfos", 1).Find("GuildName").GetComponent<UILabel>().text);
        int revives = GuildManager.GetInstance().ReliveAllCount - 1;
        Assert.Equal(revives.ToString(), Player.Text("GuildWarPanel/RestReviveValue"));

        Player.Click("GuildWarPanel/KillRankBtn");
        Assert.True(World.FramesUntil(() => Player.Text("GuildWarKillRankPanel/Me/Kill") == "3"));
        Assert.Equal("Rival", Row("GuildWarKillRankPanel/Grid", 0).Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("j_jiangli_top02", Row("GuildWarKillRankPanel/Grid", 1).Find("RankSprite").GetComponent<UISprite>().spriteName);

        Player.Click("GuildWarPanel/MyTeamBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find("GuildWarMyTeamPanel/Grid").transform.childCount == 1));
        Assert.Equal("Stronghold", Row("GuildWarMyTeamPanel/Grid", 0).Find("StrongHold").GetComponent<UILabel>().text);
    }
}
