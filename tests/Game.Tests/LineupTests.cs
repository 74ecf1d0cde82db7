using Base;
using UnityEngine;
using Xunit;

public class LineupTests
{
    private const string PANEL = "UIRoot/Camera2D/Anchor/LineupPanel/";

    private static LineupPanelController Open()
    {
        HeroWorld.LogIn();
        LineupPanelController panel = LineupPanelController.Create();
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "EidolonGrid/14")));
        return panel;
    }

    // The lineup opens on the hero; tapping the companion of the attack team shows its level and
    // power with the replace button, and tapping the hero brings the hero back.
    [Fact]
    public void PickingTheCompanionAndTheHeroShowsEach()
    {
        LineupPanelController panel = Open();
        Assert.Equal(PlayerInfo.GetInstance().GetName(), Player.Text(PANEL + "NameLab"));
        Assert.Equal("LV.1", Player.Text(PANEL + "LevelLab"));
        Assert.Equal("1", Player.Text(PANEL + "1/LevelLab"));
        Assert.True(Player.Shown(PANEL + "EidolonObj/ReplaceBtnNone"));

        Player.Click(PANEL + "EidolonGrid/10001");
        Assert.Equal(10001, panel.eidolonId_);
        Assert.Equal("LV.5", Player.Text(PANEL + "LevelLab"));
        Assert.Equal("900", Player.Text(PANEL + "EidolonObj/FightLab"));
        Assert.True(Player.Shown(PANEL + "EidolonObj/ReplaceBtn"));
        Assert.False(Player.Shown(PANEL + "EidolonObj/ReplaceBtnNone"));

        Player.Click(PANEL + "1");
        Assert.Equal(1, panel.eidolonId_);
        Assert.Equal("LV.1", Player.Text(PANEL + "LevelLab"));
    }

    // The hero can't leave the lineup: its replace button only shows a tip, no catalogue.
    [Fact]
    public void ReplacingTheHeroIsRefused()
    {
        Open();
        Player.Click(PANEL + "EidolonObj/ReplaceBtnNone");
        Assert.True(World.FramesUntil(() => Player.Shown("WeakTipPanel")));
        Assert.Equal("The hero can't leave the lineup.", Player.Text("WeakTipPanel/weaktip_text_label"));
        Assert.False(Player.Shown("EidolonHandBookPanel"));
    }

    // Replacing the companion opens the catalogue; closing it comes back to the same companion
    // without rebuilding the list.
    [Fact]
    public void ClosingTheCatalogueKeepsTheCompanionShown()
    {
        LineupPanelController panel = Open();
        Player.Click(PANEL + "EidolonGrid/10001");
        Player.Click(PANEL + "EidolonObj/ReplaceBtn");
        Assert.True(Player.Shown("EidolonHandBookPanel"));
        Assert.False(panel.isResume);

        Player.Click("EidolonHandBookPanel/eidolon_book_close_btn");
        Assert.True(World.FramesUntil(() => !Player.Shown("EidolonHandBookPanel")));
        Assert.True(panel.isResume);
        Assert.Equal(10001, panel.eidolonId_);
        Assert.True(GameObject.Find(PANEL + "EidolonGrid/10001").GetComponent<UIToggle>().value);
        Assert.Equal("LV.5", Player.Text(PANEL + "LevelLab"));
    }

    // An empty slot opens the catalogue to fill it: a companion already in the attack team can't
    // be chosen again, one outside it can.
    [Fact]
    public void AnEmptySlotOffersOnlyCompanionsOutsideTheTeam()
    {
        LineupPanelController panel = Open();
        Player.Click(PANEL + "EidolonGrid/11");
        Assert.False(panel.isResume);
        const string GRID = "EidolonHandBookPanel/eidolon_book_item_grid/";
        Assert.False(Player.Shown(GRID + "10001/eidolon_list_item_usebutton"));
        Assert.True(Player.Shown(GRID + "10001/eidolon_list_item_use_sprite"));
        Assert.True(Player.Shown(GRID + "10002/eidolon_list_item_usebutton"));
    }

    // Replacing the companion through the catalogue, confirmed, puts the new companion in the
    // lineup in its place, shown with its level.
    [Fact]
    public void ReplacingTheCompanionShowsTheNewOneInTheLineup()
    {
        LineupPanelController panel = Open();
        Player.Click(PANEL + "EidolonGrid/10001");
        Player.Click(PANEL + "EidolonObj/ReplaceBtn");
        Player.Click("EidolonHandBookPanel/eidolon_book_item_grid/10003/eidolon_list_item_usebutton");
        Player.Click("NewConfirmDlg/ConfirmBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "EidolonGrid/10003")));
        Assert.False(Player.Shown(PANEL + "EidolonGrid/10001"));
        Assert.False(Player.Shown("EidolonHandBookPanel"));
        Assert.Equal(10003, panel.eidolonId_);
        Assert.True(GameObject.Find(PANEL + "EidolonGrid/10003").GetComponent<UIToggle>().value);
        Assert.Equal("LV.8", Player.Text(PANEL + "LevelLab"));
    }
}
