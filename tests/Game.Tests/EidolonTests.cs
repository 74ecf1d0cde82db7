using Base;
using UnityEngine;
using Xunit;

public class EidolonTests
{
    private const string OWNED = "[{\"eidolonId\": 10001, \"level\": 5, \"exp\": 420, \"star\": 7, \"runesLevel\": 3,"
        + " \"battleCombat\": 900, \"runes\": [305], \"skills\": [{\"skillId\": 1001, \"level\": 2}],"
        + " \"battlePropGift\": {\"attack\": 3}, \"fates\": {\"1\": 2}, \"battleProp\": {\"attack\": 120}}]";

    // The program started and the player logged in as the user does, the player's eidolons then
    // handed to the manager as fetch_player_info hands them (the stand-in server's role has none).
    private static void Start(string eidolons)
    {
        Player.LogIn();
        EidolonManager.GetInstance().NetLoadInfo(JsonUtility.ToObject("{\"eidolonInfo\": " + eidolons + "}"));
    }

    [Fact]
    public void OwnedEidolonReadsItsLevelsStarsTalentsAndFatesFromTheTables()
    {
        Start(OWNED);
        EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001);
        Assert.Equal(5, info.GetLevel());
        Assert.Equal(2, info.GetStep());
        Assert.Equal(305, info.GetRuneInfoByRuneId(305).GetId());
        Assert.Equal(2, info.GetSkills().Count);
        Assert.Equal(2, info.GetFateLvInfoByFateId("1").level);
        EidolonGiftInfo attack = info.GetGiftInfoByGiftType((int)BattlePropEnum.attack);
        Assert.Equal(3, attack.GetCurTalentLv());
        Assert.Equal(45, attack.GetCurLvStrengthen());
        Assert.Equal(35, EidolonManager.GetInstance().GetEidolonAdvanceStarConfig(info.GetNextKeyFormat()).GetLevelLimit());
        Assert.Equal(400, EidolonManager.GetInstance().GetNeedEidolonExp(10001, true));
        Assert.Equal(550, EidolonManager.GetInstance().GetNeedEidolonExp(10001, false));
        Assert.Single(EidolonManager.GetInstance().GetEidolonFateListByEidolonIdForDoubleDir(10001));
        Assert.Equal("Flame Drake", EidolonManager.GetInstance().GetEidolonConfig(10001).GetName());
    }

    private static string Text(Transform root, string path)
    {
        return root.Find(path).GetComponent<UILabel>().text;
    }

    // The handbook from the main screen's button lists the eidolons, owned or not.
    [Fact]
    public void HandbookListsEidolonsOwnedOrNotAndFiltersByNature()
    {
        HeroWorld.Open(10004);
        Transform panel = GameObject.Find("EidolonHandBookPanel").transform;
        Transform grid = panel.Find("eidolon_book_item_grid");
        Assert.Equal(6, panel.Find("eidolon_book_nature_grid").childCount);
        Assert.Equal("5", Text(grid, "10001/eidolon_list_item_lv_parent"));
        Assert.Equal("900", Text(grid, "10001/eidolon_list_item_swood_label"));
        Assert.Contains("Flame Drake", Text(grid, "10001/eidolon_list_item_name_parent"));
        Assert.Equal("0", Text(grid, "10002/eidolon_list_item_lv_parent"));
        Assert.False(grid.Find("10001/eidolon_list_item_summon").gameObject.activeSelf);
        Assert.True(grid.Find("10002/eidolon_list_item_summon").gameObject.activeSelf);

        Transform water = panel.Find("eidolon_book_nature_grid").GetChild((int)NatureType.nature_water);
        UIEventListener.Get(water.gameObject).onClick(water.gameObject);
        World.Frames(2);
        Assert.Null(grid.Find("10001"));
        Assert.NotNull(grid.Find("10002"));
    }

    // A row with enough stones summons its eidolon: the server takes 20 of the 25 stones, the row
    // shows it owned; the other rows keep their state.
    [Fact]
    public void HandbookRowSummonsTheEidolonForItsStones()
    {
        HeroWorld.Open(10004);
        const string ROW = "EidolonHandBookPanel/eidolon_book_item_grid/10002/";
        Assert.Equal("25/20", Player.Text(ROW + "eidolon_list_item_summon/eidolon_item_num_label"));
        Assert.Equal("Summon", Player.Text(ROW + "eidolon_list_item_get_btn/eidolon_list_item_get_btn_lab"));
        Player.Click(ROW + "eidolon_list_item_get_btn");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10002) != null));
        Assert.Equal(5, KnapsackManager.GetInstance().GetItemNum(7002));
        Assert.True(World.FramesUntil(() => Player.Text(ROW + "eidolon_list_item_lv_parent") == "1"));
        Assert.Equal("500", Player.Text(ROW + "eidolon_list_item_swood_label"));
        Assert.False(Player.Shown(ROW + "eidolon_list_item_summon"));
        Assert.Equal("Get", Player.Text(ROW + "eidolon_list_item_get_btn/eidolon_list_item_get_btn_lab"));
    }

    // An owned row's get button shows where its stone comes from: the soul shop, which the way
    // opens.
    [Fact]
    public void HandbookGetButtonLeadsToTheSoulShop()
    {
        HeroWorld.Open(10004);
        Player.Click("EidolonHandBookPanel/eidolon_book_item_grid/10001/eidolon_list_item_get_btn");
        Assert.Equal("Flame Drake stone", Player.Text(ANCHOR + "GetPathPanel/item_name_label"));
        Assert.Equal("Soul shop", Player.Text(ANCHOR + "GetPathPanel/path_grid/path_item/Label"));
        Player.Click(ANCHOR + "GetPathPanel/path_grid/path_item");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "SoulCrystalShopPanel/shop_content/ShopEStonePanel")));
        Assert.False(Player.Shown(ANCHOR + "GetPathPanel"));
    }

    [Fact]
    public void TipsLightTheHandbookDotWhileARuneCanBeRaised()
    {
        HeroWorld.Open(10004);
        GameObject dot = GameObject.Find("EidolonHandBookPanel").transform.Find("eidolon_book_item_grid/10001/eidolon_list_item_promote_btn_tip").gameObject;

        // Checked at login: rune 305 can go to 306 (level 5, 100 coins and 2 of item 3001 are there).
        EidolonInfoTipHandler tips = EidolonManager.GetInstance().GetTipHandler(10001);
        Assert.True(tips.IsRuneItemUp(305));
        Assert.False(tips.IsAdvance());
        Assert.False(tips.IsExpUp());
        Assert.True(dot.activeSelf);
        Assert.False(EidolonTipManager.GetInstance().GetIsCanPromoteById(10002));

        // Without the rune's items nor the gold for Fire Breath's next level, nothing can rise.
        KnapsackManager.GetInstance().GetPack().SetItemNum(3001, 1);
        KnapsackManager.GetInstance().GetPack().SetItemNum(1001, 0);
        EventNotificationCenter.GetInstance().Broadcast(SceneEvent.EIDOLON_INFO_REFRESH);
        Assert.False(tips.IsTip());
        Assert.False(dot.activeSelf);
    }

    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";

    // The lineup's promote button (lit: rune 305 can rise) opens the promote panel: the rune rises
    // for its 100 coins and 2 items, Fire Breath for its 300 coins, and the tip goes out; the star,
    // below its level limit, is refused; a new login shows the rune kept.
    [Fact]
    public void PromoteRaisesARuneAndASkillForTheirCostAndRefusesTheStar()
    {
        const string PROMOTE = ANCHOR + "PromotePanel/promote_rows/";
        HeroWorld.Open(10005);
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "LineupPanel/EidolonGrid/10001")));
        Player.Click(ANCHOR + "LineupPanel/EidolonGrid/10001");
        Assert.True(Player.Shown(ANCHOR + "LineupPanel/EidolonObj/PromoteBtn/Tip"));
        Player.Click(ANCHOR + "LineupPanel/EidolonObj/PromoteBtn");
        int coins = KnapsackManager.GetInstance().GetCoin();
        Player.Click(PROMOTE + "promote_rune_btn");
        Assert.True(World.FramesUntil(() => Player.Text(PROMOTE + "promote_info_label").Contains("Runes: 306.")));
        Assert.Equal(coins - 100, KnapsackManager.GetInstance().GetCoin());
        Assert.Equal(3, KnapsackManager.GetInstance().GetItemNum(3001));
        // The skill's next level for its cost, as far as the eidolon's level allows.
        Player.Click(PROMOTE + "promote_skill_btn");
        Assert.True(World.FramesUntil(() => Player.Text(PROMOTE + "promote_info_label").Contains("Fire Breath 3 ")));
        Assert.Equal(coins - 400, KnapsackManager.GetInstance().GetCoin());
        Assert.False(Player.Shown(ANCHOR + "LineupPanel/EidolonObj/PromoteBtn/Tip"));

        Player.Click(PROMOTE + "promote_star_btn");
        AssertTip("This cannot be raised now.");
        Assert.Equal(7, EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001).GetStar());

        Player.LogIn(keepServer: true);
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001) != null));
        Assert.NotNull(EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001).GetRuneInfo()[306]);
    }

    // The weak tip shows the text; then it is waited out, so the next tip is the only one.
    private static void AssertTip(string text)
    {
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        Assert.Equal(text, Player.Text("WeakTipPanel/weaktip_text_label"));
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") == null));
    }

    // The lineup's companion opens its promote panel, and that its rebirth; the promote panel shows
    // the reborn eidolon when the rebirth panel closes. A skill raised before stays, its gold kept.
    [Fact]
    public void RebirthRefundsTheGrowthChargesDiamondsAndResetsTheEidolon()
    {
        EidolonRebirthController rebirth = HeroWorld.OpenRebirth(10001, "promote_skill_btn");
        Assert.Equal(7, EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001).GetStar());
        // 420 exp as one 300 and one 100 item, the star, rune and talent costs: 6 kinds, 5 a row.
        Assert.True(World.FramesUntil(() => rebirth.Rune_material_scroll_view.transform.Find("grid").childCount == 2));
        Assert.Equal(6, rebirth.items.Count);
        Assert.Equal(10, rebirth.items.Find(i => i.GetItemType() == 7001).GetOffset());
        Assert.Equal(6, rebirth.items.Find(i => i.GetItemType() == 3021).GetOffset());
        Assert.Equal("10", rebirth.mCostValLab.text);
        Assert.Equal("5", rebirth.icons[0].levelLab.text);

        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        int diamonds = pack.GetItemNum(1002), stones = pack.GetItemNum(7001), coins = pack.GetItemNum(1001);
        rebirth.mRebirthBtn.SendMessage("OnClick");
        GameObject.Find(ANCHOR + "CostDialog/info_confirm_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(10001).GetLevel() == 1));
        Assert.Equal(diamonds - 10, pack.GetItemNum(1002));
        Assert.Equal(stones + 10, pack.GetItemNum(7001));
        Assert.Equal(coins + 40, pack.GetItemNum(1001));
        Assert.True(World.FramesUntil(() => GameObject.Find("EidolonRebirthSuccessPanel/Label") != null));
        Assert.Equal("Rebirth done!", Player.Text("EidolonRebirthSuccessPanel/Label"));
        Assert.Empty(rebirth.selectEidolons);
        Player.Click(ANCHOR + "EidolonRebirthPanel/close_btn");
        Assert.True(World.FramesUntil(() => Player.Text(ANCHOR + "PromotePanel/promote_level_label") == "LV.1"));
    }

    [Fact]
    public void RebirthIsRefusedWithoutAChoiceOrEnoughEidolonsAndTellsAServerRefusal()
    {
        Start(OWNED);
        EidolonRebirthController rebirth = EidolonRebirthController.Create(10001, null);
        rebirth.mEidolonRecycleTab.SendMessage("OnClick");
        Assert.Empty(rebirth.selectEidolons);
        rebirth.mRebirthBtn.SendMessage("OnClick");
        AssertTip("Choose an eidolon first.");

        // Recycling needs more than 3 eidolons.
        rebirth.Init(10001);
        rebirth.ConfirmRebirth(null);
        AssertTip("Keep more than 3 eidolons to recycle.");

        // The server does not know 10002: its refusal reaches the fail path.
        rebirth.mEidolonTab.SendMessage("OnClick");
        EidolonManager.GetInstance().NetLoadInfo(JsonUtility.ToObject("{\"eidolonInfo\": " + OWNED.Replace("10001", "10002") + "}"));
        rebirth.Init(10002);
        rebirth.ConfirmRebirth(null);
        AssertTip("Rebirth failed.");
        Object.Destroy(rebirth.gameObject);
    }

    [Fact]
    public void TheOpponentLineupShowsItsUnitsInOrderAndItsPower()
    {
        Player.LogIn();
        FEBUIController.Create(JsonUtility.ToObject("{\"targetTeam\": [10001, 0, 10002], \"targetInfo\": {\"battleCombat\": 1500},"
            + " \"enemyInfo\": [{\"charactorId\": 10002, \"star\": 2, \"level\": 12, \"nature\": 4, \"equipmentIds\": [101]},"
            + " {\"charactorId\": 10001, \"star\": 7, \"level\": 30, \"nature\": 3, \"equipmentIds\": null}]}"));
        Transform panel = GameObject.Find("FEBattleUIPanel").transform;
        Assert.True(World.FramesUntil(() => panel.Find("embattle_val_label").GetComponent<UILabel>().text == "1500"));
        Assert.Equal("Lineup", panel.Find("stand_title_label").GetComponent<UILabel>().text);
        // Each icon is named by its sort key: level and star short of the caps (60, 15), nature, id.
        Transform icons = panel.Find("scrollview/container");
        Transform drake = icons.Find("03008310001");
        Assert.True(drake.localPosition.x < icons.Find("04813410002").localPosition.x);
        Assert.Equal("30", drake.Find("embattle_level_label").GetComponent<UILabel>().text);
        Assert.False(drake.Find("embattle_up_mark").gameObject.activeSelf);
        panel.Find("stand_close").SendMessage("OnClick");
        World.Frames(2);
        Assert.Null(GameObject.Find("FEBattleUIPanel"));

        // Without the opponent's units or power, no icons and the power of the units in the slots
        // (the hero's 120 and eidolon 10001's 900).
        FEBUIController.Create(JsonUtility.ToObject("{\"targetTeam\": [1, 10001], \"targetInfo\": {\"battleCombat\": 0}}"));
        panel = GameObject.Find("FEBattleUIPanel").transform;
        Assert.True(World.FramesUntil(() => panel.Find("embattle_val_label").GetComponent<UILabel>().text == "1020"));
        Assert.Equal(0, panel.Find("scrollview/container").childCount);
    }

    [Fact]
    public void TheDragonTrainTipShowsTheGainRisesAndGoes()
    {
        Player.LogIn();
        GameObject tip = WeakDragonTrainTipController.Create(25, "Well trained");
        Assert.Equal("+25", tip.transform.Find("weaktip_num_label").GetComponent<UILabel>().text);
        Assert.Equal("Training", tip.transform.Find("weaktip_ds_label").GetComponent<UILabel>().text);
        Assert.True(tip.transform.Find("weaktip_text_label").gameObject.activeSelf);
        Assert.True(World.FramesUntil(() => tip == null));

        // A crit of x1 is no news: only the gain shows.
        tip = WeakDragonTrainTipController.Create(3, string.Format(LanguageManager.GetInstance().GetText("buy_coin_crit_label"), 1));
        Assert.False(tip.transform.Find("weaktip_text_label").gameObject.activeSelf);
    }

    [Fact]
    public void AHomeEidolonWalksToANodeOfItsLandAndStandsThere()
    {
        Player.LogIn();
        UnitViewManager units = new GameObject("Home").AddComponent<UnitViewManager>();
        LandController land = new GameObject("Land").AddComponent<LandController>();
        land.landType = "1";
        GameObject node = new GameObject("0");
        node.transform.position = new Vector3(4, 0, 2);
        land.nodes.Add(node);
        units.lands.Add(land);
        // The model's animator has run and stand triggers.
        GameObject model = new GameObject("eidolon");
        Animator animator = model.AddComponent<Animator>();
        animator.SetTrigger("run");
        animator.SetTrigger("stand");
        model.AddComponent<EidolonAIController>().Init(new EidolonPos("1"), land);

        // Every 3 s it rolls an action: walking (70) or standing (30).
        Assert.True(World.FramesUntil(() => model.GetComponent<UnityEngine.AI.NavMeshAgent>() != null
            && model.GetComponent<UnityEngine.AI.NavMeshAgent>().destination == node.transform.position, 2000));
        Assert.True(animator.GetBool("run"));
        Assert.False(animator.GetBool("stand"));
        // Navigation is not rebuilt: the agent is put where it was sent.
        model.transform.position = node.transform.position;
        Assert.True(World.FramesUntil(() => animator.GetBool("stand")));
        Assert.False(animator.GetBool("run"));
    }

    // The handbook row's promote panel opens the rebirth of an eidolon whose growth is only its
    // exp: its 900 exp come back as three 300 exp items.
    [Fact]
    public void HandbookRebirthOfAnEidolonWithOnlyExp()
    {
        HeroWorld.Open(10004);
        Player.Click("EidolonHandBookPanel/eidolon_book_item_grid/10003/eidolon_list_item_promote_btn");
        Player.Click(ANCHOR + "PromotePanel/promote_rebirth_btn");
        EidolonRebirthController rebirth = GameObject.Find(ANCHOR + "EidolonRebirthPanel").GetComponent<EidolonRebirthController>();
        Assert.Equal("8", rebirth.icons[0].levelLab.text);
        Assert.Equal(3, Assert.Single(rebirth.items).GetOffset());
        Assert.Equal(3012, rebirth.items[0].GetItemType());
    }
}
