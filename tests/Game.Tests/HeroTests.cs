using Base;
using UnityEngine;
using Xunit;

/// <summary>
/// The program started as the host starts it, and "player" logged into area 1 through the login
/// screen: the game profile reaches the managers through "fetch_player_info".
/// </summary>
internal static class HeroWorld
{
    public static void LogIn()
    {
        Player.LogIn();
        // The managers load their configs a few frames each before the profile reaches them.
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo() != null, 2000));
    }

    // Logged in, then the main screen's bottom button of that nav id clicked, as the user opens a
    // panel.
    public static void Open(int navId)
    {
        LogIn();
        string button = "DragonMainScene/Container/BasePanel/BottomContainer/" + navId;
        Assert.True(World.FramesUntil(() => Player.Shown(button)));
        Player.Click(button);
        World.Frames(2);
    }

    // The lineup's companion, its promote panel, and the rebirth panel from there.
    public static EidolonRebirthController OpenRebirth(int eidolonId, string promoteFirst = null)
    {
        const string ANCHOR = "UIRoot/Camera2D/Anchor/";
        Open(10005);
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "LineupPanel/EidolonGrid/" + eidolonId)));
        Player.Click(ANCHOR + "LineupPanel/EidolonGrid/" + eidolonId);
        Player.Click(ANCHOR + "LineupPanel/EidolonObj/PromoteBtn");
        Assert.Equal("LV.5", Player.Text(ANCHOR + "PromotePanel/promote_level_label"));
        if (promoteFirst != null)
        {
            int coins = KnapsackManager.GetInstance().GetCoin();
            Player.Click(ANCHOR + "PromotePanel/promote_rows/" + promoteFirst);
            Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetCoin() != coins));
        }
        Player.Click(ANCHOR + "PromotePanel/promote_rebirth_btn");
        return GameObject.Find(ANCHOR + "EidolonRebirthPanel").GetComponent<EidolonRebirthController>();
    }
}

public class HeroTests
{
    [Fact]
    public void HeroDataComesFromTheServer()
    {
        HeroWorld.LogIn();
        HeroManager heroes = HeroManager.GetInstance();
        HeroInfo hero = heroes.GetHeroInfo();
        Assert.Equal(1, hero.GetLevel());
        Assert.Equal(100, heroes.GetHeroLevelExp(1, 2));

        // The worn weapon (suit slot 1) with its step, suit and fusion configs.
        HeroEquipmentInfo weapon = heroes.GetEquipmentInfoById(hero.GetCharactorId())[1];
        Assert.Equal(3, weapon.GetUpgradeLevel());
        Assert.Equal(30, weapon.GetEquipmentStepConfig().propVal);
        Assert.Equal(5, weapon.GetSuitConfig().GetMaxStar());
        Assert.Equal(60, heroes.GetEquipmentStepByKey(101, 2).propVal);
        Assert.Null(heroes.GetFusionConfig(101, 1));
        Assert.Equal(50, heroes.GetFusionConfig(101, 2).GetFunsionCostInfo().GetCostItems()[0].GetNum());
    }

    // The lineup's honor button lists the honor titles: the open one worn, none locked.
    [Fact]
    public void TheHonorButtonListsTheTitles()
    {
        const string ANCHOR = "UIRoot/Camera2D/Anchor/";
        HeroWorld.Open(10005);
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "LineupPanel/EidolonObj/HonorBtn")));
        Player.Click(ANCHOR + "LineupPanel/EidolonObj/HonorBtn");
        const string ROW = ANCHOR + "HeroHonorPanel/HonorGrid/HonorItem/";
        Assert.Equal("Dragon Slayer", Player.Text(ROW + "honor_name_label"));
        Assert.True(Player.Shown(ROW + "honor_use"));
        Assert.False(Player.Shown(ROW + "honor_lock"));
    }
}

public class HeroSkillTests
{
    private const string PANEL = "UIRoot/Camera2D/Anchor/PreUISkillDetailPanel/";

    private static BattleSkill Skill(int id, int star, int level)
    {
        BattleSkill skill = new BattleSkill();
        skill.Init(id, star, level);
        return skill;
    }

    // Clicking a learned skill's icon opens its detail panel: the level grows the {n} values of the
    // detail text (rate values per thousand), the unlock star and the buff come from the config.
    [Fact]
    public void SkillIconOpensTheDetailPanelWithGrownValues()
    {
        HeroWorld.LogIn();
        GameObject site = new GameObject("Site");
        SkillItemController.Create(site, Skill(100101, 2, 3));
        World.Frames(1);
        Assert.Equal("3", Player.Text("Site/PreUISkillItemObj/lv_label"));
        Player.Click("Site/PreUISkillItemObj");
        Assert.Equal("Flame Strike", Player.Text(PANEL + "SkillDetail_PassivityTitle_Site/SkillDetail_Title_Obj/SkillDetail_Name_Label"));
        Assert.Equal("Deals 130 damage with 7% crit.", Player.Text(PANEL + "SkillDetail_Passivity_Site/SkillDetail_Passivity_Label"));
        Assert.Equal("(Star 2)", Player.Text(PANEL + "SkillDetail_PassivityTitle_Site/SkillDetail_Title_Obj/SkillDetail_OpenStar_Label"));
        Assert.Equal("Active", Player.Text(PANEL + "SkillDetail_skill_type_value_label"));
        Assert.Equal("Burning", Player.Text(PANEL + "SkillDetail_BuffDesc_label"));
        Assert.Equal("501", GameObject.Find(PANEL + "SkillDetail_BuffIcon_Sprite").GetComponent<UISprite>().spriteName);
        Player.Click(PANEL + "SkillDetail_Close_Obj");
        Assert.True(World.FramesUntil(() => !Player.Shown(PANEL.TrimEnd('/'))));
    }

    // A skill that can't grow shows its plain text, no buff, no unlock star and the passive type
    // (ids ending in 9); an unlearned skill hides its level, and a skill item without click opens nothing.
    [Fact]
    public void FixedSkillShowsPlainTextAndNoBuff()
    {
        HeroWorld.LogIn();
        GameObject site = new GameObject("Site");
        SkillItemController item = SkillItemController.Create(site, Skill(100109, 1, 0), false, false);
        Assert.False(item.lvLabel.gameObject.activeSelf);
        Player.Click("Site/PreUISkillItemObj");
        Assert.False(Player.Shown(PANEL.TrimEnd('/')));

        SkillDetailPanelController.Create(Skill(100109, 1, 0), false);
        Assert.Equal("Takes less damage.", Player.Text(PANEL + "SkillDetail_Passivity_Site/SkillDetail_Passivity_Label"));
        Assert.Equal("Cannot grow", Player.Text(PANEL + "SkillDetail_skill_level_value_label"));
        Assert.Equal("Passive", Player.Text(PANEL + "SkillDetail_skill_type_value_label"));
        Assert.False(Player.Shown(PANEL + "SkillDetail_BuffDesc_label"));
        Assert.False(Player.Shown(PANEL + "SkillDetail_PassivityTitle_Site/SkillDetail_Title_Obj/SkillDetail_OpenStar_Label"));
    }

    // The per-star rows: stars up to the start star are hidden, the others show their text, and the
    // skill's own star is marked.
    [Fact]
    public void SkillStarRowsHideStarsBelowTheStartAndMarkTheCurrent()
    {
        HeroWorld.LogIn();
        GameObject list = new GameObject("List");
        GameObject pre = (GameObject)Resources.Load("UI/PreUISkillDetailItem");
        BattleSkill skill = Skill(100101, 2, 3);
        SkillDetailItemController[] rows = new SkillDetailItemController[3];
        for (int i = 0; i < 3; i++)
        {
            rows[i] = SkillDetailItemController.Create(pre, list, skill, i, false);
        }
        Assert.False(rows[0].startDescLab.gameObject.activeInHierarchy);
        Assert.Equal("Burns for two turns.", rows[1].startDescLab.text);
        Assert.True(rows[1].selSignObj.activeSelf);
        Assert.Equal("Burns for three turns.", rows[2].startDescLab.text);
        Assert.False(rows[2].selSignObj.activeSelf);
    }
}

public class HeroLevelTests
{
    // The main screen shows the exp to the next level from the level rows: a hero that reached
    // level 2 (a server answer's "hero") needs 200 more, and the top level shows no next level.
    [Fact]
    public void TheMainScreenShowsTheExpToTheNextLevelUpToTheTop()
    {
        const string UPPER = "DragonMainScene/Container/BasePanel/Upper/";
        HeroWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(UPPER + "Exp/ExpLabel")));
        HeroManager.GetInstance().HeroInfoPropChange(new HeroInfo(JsonUtility.ToObject("{\"hero\": {\"heroId\": 1, \"level\": 2, \"exp\": 150, \"star\": 1}}")));
        Assert.True(World.FramesUntil(() => Player.Text(UPPER + "Level") == "2"));
        Assert.EndsWith("/200", Player.Text(UPPER + "Exp/ExpLabel"));
        HeroManager.GetInstance().HeroInfoPropChange(new HeroInfo(JsonUtility.ToObject("{\"hero\": {\"heroId\": 1, \"level\": 80, \"exp\": 316000, \"star\": 1}}")));
        Assert.True(World.FramesUntil(() => Player.Text(UPPER + "Exp/ExpLabel") == "Max level"));
    }
}

public class HeroEStoneTests
{
    private const string SHOP = "UIRoot/Camera2D/Anchor/SoulCrystalShopPanel/shop_content/ShopEStonePanel/";

    private static string Row(int i, string label)
    {
        return GameObject.Find(SHOP + "store_item_scrollView/store_item_grid").transform.GetChild(i + 1).Find(label).GetComponent<UILabel>().text;
    }

    // The soul-stone shop shows the server's stock; the free refresh, then the one paid refresh of
    // the role draw new stock, and a refresh past the allowance is refused with a tip.
    [Fact]
    public void EStoneShopShowsTheStockAndRefreshesWithinTheAllowance()
    {
        HeroWorld.Open(10008);
        Assert.True(World.FramesUntil(() => Player.Text(SHOP + "BuyCountValue") != ""));
        Assert.Equal("1", Player.Text(SHOP + "BuyCountValue"));
        Assert.Equal("A refresh costs 20 diamonds", Player.Text(SHOP + "RefreshCountTipLabel"));
        string first = Row(0, "store_currency_val_label");
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        World.Frames(70);
        Player.Click(SHOP + "RefreshBtn");
        Assert.True(World.FramesUntil(() => Row(0, "store_currency_val_label") != first));
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());
        World.Frames(70);
        Player.Click(SHOP + "RefreshBtn");
        Assert.True(World.FramesUntil(() => Player.Text(SHOP + "BuyCountValue") == "0"));
        Assert.Equal(diamond - 20, KnapsackManager.GetInstance().GetDiamond());
        World.Frames(70);
        Player.Click(SHOP + "RefreshBtn");
        Assert.Equal("No refreshes left today", Player.Text("WeakTipPanel/weaktip_text_label"));

        // When the free refresh's cooldown is over, the free count shows it again.
        Assert.StartsWith("0(", Player.Text(SHOP + "FreeCountValue"));
        int cooldown = GlobalConfig.GetInstance().GetGameIntByKey("shopSoulCrystalFreeRefreshCdTime", 0);
        GameManager.GetInstance().SetCurrentTime(GameManager.GetInstance().GetCurrentTime() + cooldown);
        Assert.True(World.FramesUntil(() => Player.Text(SHOP + "FreeCountValue") == "1"));
    }

    // The artifact tab shows the artifact shop's own stock (shopType 2) in place of the soul
    // stones, and buys from it.
    [Fact]
    public void ArtifactTabSellsTheArtifactShopsStock()
    {
        const string ARTIFACT = "UIRoot/Camera2D/Anchor/SoulCrystalShopPanel/shop_content/ShopArtifactPanel/store_item_scrollView/store_item_grid";
        HeroWorld.Open(10008);
        Player.Click("UIRoot/Camera2D/Anchor/SoulCrystalShopPanel/shop_artifact_tab");
        Assert.True(World.FramesUntil(() => Player.Shown(ARTIFACT) && GameObject.Find(ARTIFACT).transform.childCount > 1));
        Assert.False(Player.Shown(SHOP.TrimEnd('/')));
        Transform row = GameObject.Find(ARTIFACT).transform.GetChild(1);
        Assert.Equal("Artifact Crystal", row.Find("store_item_name_label").GetComponent<UILabel>().text);
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        int crystals = KnapsackManager.GetInstance().GetItemNum(3002);
        row.Find("store_buy_btn").gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(3002) == crystals + 1));
        Assert.Equal(diamond - 40, KnapsackManager.GetInstance().GetDiamond());
    }
}
