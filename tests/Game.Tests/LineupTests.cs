using Base;
using UnityEngine;
using Xunit;

public class LineupTests
{
    private const string PANEL = "UIRoot/Camera2D/Anchor/LineupPanel/";

    private static LineupPanelController Open()
    {
        HeroWorld.Open(10005);
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "EidolonGrid/14")));
        return GameObject.Find(PANEL.TrimEnd('/')).GetComponent<LineupPanelController>();
    }

    // A new role's lineup: the hero stands alone in the first attack team, the five slots free.
    [Fact]
    public void ANewRolesLineupHoldsTheHeroAlone()
    {
        LoginScreen.Start();
        LoginTests.Register("abcdef");
        LoginScreen.Click(LoginScreen.PANELS + "LoginPanel/Account/StartBtn");
        LoginScreen.Input(LoginScreen.PANELS + "ProfileCreatePanel/NameInput", "Newbie");
        LoginScreen.Click(LoginScreen.PANELS + "ProfileCreatePanel/CreateBtn");
        LoginScreen.Click("DragonMainScene/Container/BasePanel/BottomContainer/10005");
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "EidolonGrid/15")));
        Assert.Equal(5, GameObject.Find(PANEL + "EidolonGrid").transform.childCount);
        int hero = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
        Assert.Equal(new[] { hero, 0, 0, 0, 0, 0 }, EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeams()[0]);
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
    // be chosen again, nor one not owned yet; one owned outside it can.
    [Fact]
    public void AnEmptySlotOffersOnlyCompanionsOutsideTheTeam()
    {
        LineupPanelController panel = Open();
        Player.Click(PANEL + "EidolonGrid/11");
        Assert.False(panel.isResume);
        const string GRID = "EidolonHandBookPanel/eidolon_book_item_grid/";
        Assert.False(Player.Shown(GRID + "10001/eidolon_list_item_usebutton"));
        Assert.True(Player.Shown(GRID + "10001/eidolon_list_item_use_sprite"));
        Assert.False(Player.Shown(GRID + "10002/eidolon_list_item_usebutton"));
        Assert.True(Player.Shown(GRID + "10003/eidolon_list_item_usebutton"));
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

    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string LIST = ANCHOR + "ArtifactListPanel/artifact_multiendlesslist/grid";

    // An entry of the artifact list panel (rows of two), by the text of its name.
    private static GameObject ListEntry(string name)
    {
        Assert.True(World.FramesUntil(() => Player.Shown(LIST)));
        foreach (Transform row in GameObject.Find(LIST).transform)
        {
            foreach (Transform entry in row)
            {
                if (name == null || entry.Find("name_lab").GetComponent<UILabel>().text == name)
                {
                    return entry.gameObject;
                }
            }
        }
        return null;
    }

    // The empty artifact slot opens the artifact list; the one picked goes into the lineup
    // (30105) and the artifact page shows it; its promote panel feeds it an exp item.
    private static ArtifactInfo PutArtifactInTheLineup()
    {
        Open();
        Player.Click(PANEL + "ArtifactItem");
        ListEntry(null).SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => !string.IsNullOrEmpty(EmbattleManager.GetInstance().lineupArtifact) && !Player.Shown(LIST)));
        Player.Click(PANEL + "ArtifactItem");
        return EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact);
    }

    [Fact]
    public void TheArtifactListFillsTheLineupSlotAndThePromotePanelRaisesIt()
    {
        ArtifactInfo info = PutArtifactInTheLineup();
        Assert.Equal(info.GetBattleCombate().ToString(), Player.Text(PANEL + "ArtifactObj/FightLab"));
        Assert.Equal("Lv." + info.level, Player.Text(PANEL + "LevelLab"));
        Player.Click(PANEL + "ArtifactObj/PromoteBtn");
        int exp = info.exp;
        Player.Click(ANCHOR + "ArtifactPromotePanel/level_obj/artifact_level_tab_obj/exp_item_grid/3001");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo(info.uid).exp == exp + 50));
        Assert.Equal("Lv." + EidolonManager.GetInstance().GetArtifactInfo(info.uid).level, Player.Text(ANCHOR + "ArtifactPromotePanel/awake_target_level_label"));
    }

    // Another artifact made the companion's assist in the promote panel shows in the companion's
    // assist slot, which opens its assist detail; taking it off there empties the slot.
    [Fact]
    public void TheCompanionsAssistArtifactOpensItsAssistDetail()
    {
        ArtifactInfo lineup = PutArtifactInTheLineup();
        Player.Click(PANEL + "ArtifactObj/PromoteBtn");
        Transform artifacts = GameObject.Find(ANCHOR + "ArtifactPromotePanel/eidolon_list_panel_obj/grid").transform;
        artifacts.GetChild(1).gameObject.SendMessage("OnClick");
        Player.Click(ANCHOR + "ArtifactPromotePanel/assist_btn");
        Player.Click(ANCHOR + "ArtifactPromotePanel/assist_obj/artifact_assist_tab_obj/assist_change_btn");
        ListEntry("Flame Drake").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetAssistArtifactUid(10001) != string.Empty));
        string uid = EidolonManager.GetInstance().GetAssistArtifactUid(10001);
        Assert.NotEqual(lineup.uid, uid);
        Player.Click(ANCHOR + "ArtifactPromotePanel/close_btn");

        Assert.True(World.FramesUntil(() => !Player.Shown(ANCHOR + "ArtifactPromotePanel")));
        Player.Click(PANEL + "EidolonGrid/10001");
        Assert.Equal("Lv." + EidolonManager.GetInstance().GetArtifactInfo(uid).level, Player.Text(PANEL + "EidolonObj/AssistPos/AssistItem/level_lab"));
        Player.Click(PANEL + "EidolonObj/AssistPos/AssistItem");
        Assert.Equal("Assist stats", Player.Text(ANCHOR + "ArtifactSmallPanel/ArtifactTitle"));
        Player.Click(ANCHOR + "ArtifactSmallPanel/downBtn");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetAssistArtifactUid(10001) == string.Empty && !Player.Shown(ANCHOR + "ArtifactSmallPanel")));
    }

    // A companion's skill in the lineup opens the skill's detail.
    [Fact]
    public void ACompanionsSkillOpensItsDetail()
    {
        Open();
        Player.Click(PANEL + "EidolonGrid/10001");
        Player.Click(PANEL + "EidolonObj/MainSkill/PreUISkillItemObj");
        Assert.Equal("Fire Breath", Player.Text(ANCHOR + "PreUISkillDetailPanel/SkillDetail_PassivityTitle_Site/SkillDetail_Title_Obj/SkillDetail_Name_Label"));
        Assert.Equal("Breathes fire on one enemy.", Player.Text(ANCHOR + "PreUISkillDetailPanel/SkillDetail_Passivity_Site/SkillDetail_Passivity_Label"));
    }

    // The hero's worn weapon opens the equipment panel on that piece.
    [Fact]
    public void TheHerosWeaponOpensTheEquipmentPanel()
    {
        Open();
        Player.Click(PANEL + "EidolonObj/EquipmentSite/EquipmentModelView/equip_slot_1");
        Assert.Equal("Iron Sword", Player.Text(ANCHOR + "EquipTrainPanel/equip_piece_obj/equip_name_label"));
        Assert.Equal("+3", Player.Text(ANCHOR + "EquipTrainPanel/equip_piece_obj/equip_level_label"));
    }

    // The companion's empty helmet slot: the bag's helmet goes on, then rises a level for its 100
    // gold; a new login shows it worn at +2 and the bag without it.
    [Fact]
    public void TheBagsHelmetGoesOnTheCompanionAndRisesForItsCost()
    {
        const string EQUIP = "UIRoot/Camera2D/Anchor/EquipTrainPanel/";
        Open();
        Player.Click(PANEL + "EidolonGrid/10001");
        Player.Click(PANEL + "EidolonObj/EquipmentSite/EquipmentModelView/equip_slot_2");
        Assert.False(Player.Shown(EQUIP + "equip_piece_obj"));
        Assert.Equal("Leather Helmet +1", Player.Text(EQUIP + "equip_bag_grid/e2/equip_bag_item_label"));
        Player.Click(EQUIP + "equip_bag_grid/e2");
        Assert.True(World.FramesUntil(() => Player.Shown(EQUIP + "equip_piece_obj/equip_off_btn")));
        Assert.Equal("Next level costs 100 Gold", Player.Text(EQUIP + "equip_piece_obj/equip_cost_label"));
        int coins = KnapsackManager.GetInstance().GetCoin();
        Player.Click(EQUIP + "equip_piece_obj/equip_upgrade_btn");
        Assert.True(World.FramesUntil(() => Player.Text(EQUIP + "equip_piece_obj/equip_level_label") == "+2"));
        Assert.Equal(coins - 100, KnapsackManager.GetInstance().GetCoin());

        Player.LogIn(keepServer: true);
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo() != null, 2000));
        Assert.Equal(2, HeroManager.GetInstance().GetEquipmentInfoById(10001)[2].GetUpgradeLevel());
        Assert.Empty(HeroManager.GetInstance().GetHeroEquipmentData());
    }

    // The hero's details list every battle property under the hero's name, the rate ones too.
    [Fact]
    public void TheHerosDetailsListEveryProperty()
    {
        Open();
        Player.Click(PANEL + "EidolonObj/DetailLab");
        const string DETAIL = ANCHOR + "PropDetailPanel/";
        Assert.Equal(PlayerInfo.GetInstance().GetName(), Player.Text(DETAIL + "Title"));
        Transform rows = GameObject.Find(DETAIL + "PropGrid/BattlePropView").transform;
        Assert.Equal(6, rows.childCount);
        Assert.Equal("Damage Bonus", rows.GetChild(5).Find("prop_class_lab").GetComponent<UILabel>().text);
        Assert.Equal("2%", rows.GetChild(5).Find("prop_value_lab").GetComponent<UILabel>().text);
        Player.Click(DETAIL + "CloseBtn");
        Assert.True(World.FramesUntil(() => !Player.Shown(DETAIL + "Title")));
    }

    // The embattle panel puts the owned eidolon outside the team in the first empty slot; the saved
    // team (25025) is the server's and the lineup shows it.
    [Fact]
    public void TheEmbattlePanelSavesTheTeam()
    {
        Open();
        Player.Click(PANEL + "EmbattleBtn");
        const string EMBATTLE = ANCHOR + "EmbattleUIPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(EMBATTLE + "scrollview/container/10003")));
        Assert.Equal("Flame Drake", Player.Text(EMBATTLE + "embattle_obj/slots/1"));
        Player.Click(EMBATTLE + "scrollview/container/10003");
        Assert.Equal("Stone Golem", Player.Text(EMBATTLE + "embattle_obj/slots/2"));
        Assert.Equal("2320", Player.Text(EMBATTLE + "embattle_val_label"));
        Player.Click(EMBATTLE + "embattle_save_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(PANEL + "EidolonGrid/10003")));
        Assert.Equal(new[] { 1, 10001, 10003, 0, 0, 0 }, EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeams()[0]);
        Assert.False(Player.Shown(EMBATTLE + "embattle_save_btn"));
    }
}
