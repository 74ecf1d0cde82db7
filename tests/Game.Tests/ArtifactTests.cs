/*
 * Drives the artifact screens end to end: each test logs in, opens a panel, sends "OnClick" to
 * named objects as a tap would, runs frames until EidolonManager shows the change, then checks
 * labels and item counts in the pack. Because the server keeps its state for the whole run, item
 * counts are read just before an action and compared after it, not against fixed numbers. Panels
 * are found by their paths under UIRoot/Camera2D/Anchor.
 */
using System.Collections.Generic;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

public class ArtifactTests
{
    /// <summary>
    /// Transform.Find returns null for a path that does not exist, so a renamed object fails here
    /// with a NullReferenceException, not with a failed assertion.
    /// </summary>
    private static string Text(GameObject root, string path)
    {
        return root.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void SmallPanelShowsTheArtifactsStatsFromItsConfigs()
    {
        HeroWorld.LogIn();
        ArtifactSmallPanelCtr panel = ArtifactSmallPanelCtr.Create("a3");
        // Frames run before anything is read, so that components acting at Start, such as UITable
        // laying out its rows, have run first.
        World.Frames(2);

        // Level 2 from 50 exp: attack 100 + 10 growth + 10 for star 1.
        Assert.Equal("Lv.2", Text(panel.mBehavior.gameObject, "BattleWeaponItem/level_lab"));
        Transform table = panel.mPropParent.transform;
        // One table row per stat; the first row's value is the 120 worked out above.
        Assert.Equal(4, table.childCount);
        Assert.Equal("120", table.GetChild(0).Find("prop_value_lab").GetComponent<UILabel>().text);
        Assert.False(panel.mDownBtn.activeSelf);
    }

    /// <summary>
    /// The trailing '/' lets child names be appended directly; the level tab test trims it to find
    /// the tab object itself.
    /// </summary>
    private const string LEVEL_TAB = "UIRoot/Camera2D/Anchor/ArtifactPromotePanel/level_obj/artifact_level_tab_obj/";

    // The server keeps its state for the whole test run: each test reads what it starts from.
    private static void FeedOne(string uid)
    {
        // The starting exp is read first so that the wait looks for exactly exp + 50, whatever
        // earlier tests left behind; one 3001 item is expected to give 50 exp.
        int exp = EidolonManager.GetInstance().GetArtifactInfo(uid).exp;
        GameObject.Find(LEVEL_TAB + "exp_item_grid/3001").SendMessage("OnClick");
        // The wait's result is asserted, so a reply that never arrives fails the test here.
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo(uid).exp == exp + 50));
    }

    [Fact]
    public void PromoteFeedsAnExpItemAndShowsTheNewLevel()
    {
        HeroWorld.LogIn();
        ArtifactPromoteCtr.Create("a1");
        GameObject promote = GameObject.Find("UIRoot/Camera2D/Anchor/ArtifactPromotePanel");
        Assert.Equal("Lv.1", Text(promote, "awake_target_level_label"));
        // Read before feeding: one click should spend exactly one 3001 item.
        int items = KnapsackManager.GetInstance().GetPack().GetItemNum(3001);

        // 50 exp takes a1 from Lv.1 to Lv.2, the same step as a3 in the small panel test.
        FeedOne("a1");
        Assert.Equal("Lv.2", Text(promote, "awake_target_level_label"));
        Assert.Equal(items - 1, KnapsackManager.GetInstance().GetPack().GetItemNum(3001));
    }

    [Fact]
    public void LevelTabRefusesExpItemsAtTheStepsLevelLimit()
    {
        HeroWorld.LogIn();
        ArtifactPromoteCtr.Create("a2");
        // Feeds until level 3 whatever exp a2 starts with; if the level stops rising, FeedOne's
        // assertion fails and ends the loop.
        while (EidolonManager.GetInstance().GetArtifactInfo("a2").level < 3)
        {
            FeedOne("a2");
        }

        // Level 3 is step 0's limit: the tab shows it and sends nothing more.
        GameObject tab = GameObject.Find(LEVEL_TAB.TrimEnd('/'));
        Assert.True(tab.transform.Find("level_limit_lab").gameObject.activeSelf);
        int items = KnapsackManager.GetInstance().GetPack().GetItemNum(3001);
        tab.transform.Find("exp_item_grid/3001").gameObject.SendMessage("OnClick");
        // Nothing is awaited here, so twenty frames give any reply time to arrive; then the test
        // checks that neither the level nor the item count moved.
        World.Frames(20);
        Assert.Equal(3, EidolonManager.GetInstance().GetArtifactInfo("a2").level);
        Assert.Equal(items, KnapsackManager.GetInstance().GetPack().GetItemNum(3001));
    }
}

public class ArtifactTabTests
{
    private const string PROMOTE = "UIRoot/Camera2D/Anchor/ArtifactPromotePanel/";

    private static GameObject Open(string uid, string tabBtn, string tab)
    {
        HeroWorld.LogIn();
        ArtifactPromoteCtr.Create(uid);
        // The tab button's click shows the tab, which is looked up only after the click.
        GameObject.Find(PROMOTE + tabBtn).SendMessage("OnClick");
        return GameObject.Find(PROMOTE + tab);
    }

    private static string Text(GameObject tab, string path)
    {
        return tab.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void StarTabPaysTheNextStarsCostAndShowsTheLastStar()
    {
        GameObject tab = Open("a4", "rising_star_btn", "star_obj/artifact_star_tab_obj");
        // The assist rates at star 1 and star 2 for a4.
        Assert.Equal("50%", Text(tab, "assist_rate_lab"));
        Assert.Equal("60%", Text(tab, "next_assist_rate_lab"));
        int coins = KnapsackManager.GetInstance().GetPack().GetItemNum(1001);

        tab.transform.Find("star_up_btn").gameObject.SendMessage("OnClick");
        // Star 2 is a4's last star: the click costs 100 of item 1001, the up button hides and
        // star_max_obj shows.
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo("a4").star == 2));
        Assert.Equal("60%", Text(tab, "assist_rate_lab"));
        Assert.Equal(coins - 100, KnapsackManager.GetInstance().GetPack().GetItemNum(1001));
        Assert.True(tab.transform.Find("star_max_obj").gameObject.activeSelf);
        Assert.False(tab.transform.Find("star_up_btn").gameObject.activeSelf);
    }

    [Fact]
    public void StepTabFeedsStepExpItemsUpToTheLastStep()
    {
        GameObject tab = Open("a4", "upgrade_step_btn", "step_obj/artifact_step_tab_obj");
        Assert.Equal("Lv.5", Text(tab, "next_level_limit_lab"));
        // Each 3002 item adds 10 step exp, so the loop waits for 10 and then for 20. Reaching 20
        // is the last step, shown as "+1".
        for (int exp = 10; exp <= 20; exp += 10)
        {
            tab.transform.Find("step_item_grid/3002").gameObject.SendMessage("OnClick");
            Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo("a4").stepExp == exp));
        }
        Assert.Equal("+1", Text(tab, "step_value_lab"));
        Assert.True(tab.transform.Find("step_max_obj").gameObject.activeSelf);

        // At the last step the item is refused on the client: nothing is spent.
        int items = KnapsackManager.GetInstance().GetPack().GetItemNum(3002);
        tab.transform.Find("step_item_grid/3002").gameObject.SendMessage("OnClick");
        World.Frames(20);
        Assert.Equal(items, KnapsackManager.GetInstance().GetPack().GetItemNum(3002));
    }

    private const string LIST = "UIRoot/Camera2D/Anchor/ArtifactListPanel/artifact_multiendlesslist/grid";

    // The assist tab's change button opens the hero list; the names of its entries, sorted.
    private static IEnumerable<string> ListNames(GameObject tab)
    {
        // Waits for the list panel to be closed first, so the names read come from a fresh opening
        // of the list.
        Assert.True(World.FramesUntil(() => !Player.Shown("UIRoot/Camera2D/Anchor/ArtifactListPanel")));
        tab.transform.Find("assist_change_btn").gameObject.SendMessage("OnClick");
        List<string> names = new List<string>();
        // The grid holds rows and each row holds entries; only active entries count as listed
        // heroes.
        foreach (Transform row in GameObject.Find(LIST).transform)
        {
            foreach (Transform entry in row)
            {
                if (entry.gameObject.activeSelf)
                {
                    names.Add(entry.Find("name_lab").GetComponent<UILabel>().text);
                }
            }
        }
        // Sorted, so the comparison ignores the order the list uses.
        return names.OrderBy(n => n);
    }

    [Fact]
    public void AssistTabPicksTheHeroFromTheListAndTakesTheArtifactOff()
    {
        GameObject tab = Open("a5", "assist_btn", "assist_obj/artifact_assist_tab_obj");
        Assert.False(tab.transform.Find("assist_down_btn").gameObject.activeSelf);
        tab.transform.Find("assist_change_btn").gameObject.SendMessage("OnClick");

        // The hero list's first entry is the player's own character.
        GameObject list = GameObject.Find(LIST);
        // First row, first entry.
        Transform hero = list.transform.GetChild(0).GetChild(0);
        Assert.Equal(PlayerInfo.GetInstance().GetName(), hero.Find("name_lab").GetComponent<UILabel>().text);
        hero.gameObject.SendMessage("OnClick");
        int heroId = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo("a5").assistId == heroId));
        Assert.Equal(PlayerInfo.GetInstance().GetName(), Text(tab, "assist_target_lab"));
        Assert.Equal("a5", EidolonManager.GetInstance().GetAssistArtifactUid(heroId));

        // Opened again, the list leaves out the target: the eidolons alone; then, an eidolon the
        // target, the player's character and the other eidolons.
        List<string> eidolons = EidolonManager.GetInstance().GetEidolonInfoMap().Keys.Select(id => EidolonManager.GetInstance().GetEidolonConfig(id).GetName()).ToList();
        // With the player's character as the target, the list holds the eidolons only.
        Assert.Equal(eidolons.OrderBy(n => n), ListNames(tab));
        Transform eidolon = GameObject.Find(LIST).transform.GetChild(0).GetChild(0);
        string target = eidolon.Find("name_lab").GetComponent<UILabel>().text;
        eidolon.gameObject.SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => Text(tab, "assist_target_lab") == target));
        // The picked eidolon is now the target and drops out of the list, and the player's
        // character comes back in its place.
        eidolons[eidolons.IndexOf(target)] = PlayerInfo.GetInstance().GetName();
        Assert.Equal(eidolons.OrderBy(n => n), ListNames(tab));
        // The player's character is listed first again.
        Assert.Equal(PlayerInfo.GetInstance().GetName(), GameObject.Find(LIST).transform.GetChild(0).GetChild(0).Find("name_lab").GetComponent<UILabel>().text);
        // Closes the list so the down button below works on the tab itself.
        Player.Click("UIRoot/Camera2D/Anchor/ArtifactListPanel/exit_bg");

        tab.transform.Find("assist_down_btn").gameObject.SendMessage("OnClick");
        // An assistId of 0 is what the tab shows as "Assists nobody".
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo("a5").assistId == 0));
        Assert.Equal("Assists nobody", Text(tab, "assist_target_lab"));
    }
}

public class ArtifactRebirthTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";

    // The rebirth panel from the lineup's promote panel, its artifact tab.
    [Fact]
    public void RebirthTabDismantlesThePickedArtifactAndGivesItsExpAndStarsBack()
    {
        EidolonRebirthController rebirth = HeroWorld.OpenRebirth(10001);
        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        // Counts are read before the dismantle; they are compared with the counts after it below.
        int diamonds = pack.GetItemNum(1002), expItems = pack.GetItemNum(3001), stepItems = pack.GetItemNum(3002);
        rebirth.mArtifactTab.SendMessage("OnClick");
        // The tab is found by the controller's prefab name under the tab object.
        Transform tab = rebirth.artifact_tab_obj.transform.Find(ArtifactRebirthController.TAB_PREFAB_NAME);

        // A slot opens the picker; a6 (level 2, step exp 10, star 2) is picked.
        tab.Find("0").gameObject.SendMessage("OnClick");
        foreach (Transform item in GameObject.Find(ANCHOR + "EquipRecycleSelectView/select_endless_list/grid").transform)
        {
            // Only the row whose artifact uid is a6 is clicked; every other row is left unpicked.
            if (BaseBehavior.GetControllerObj<EquipRecycleSelectItemController>(item.gameObject).mArtifactInfo.uid == "a6")
            {
                item.gameObject.SendMessage("OnClick");
            }
        }
        GameObject.Find(ANCHOR + "EquipRecycleSelectView/confirm_btn").SendMessage("OnClick");
        Assert.Equal("Lv.2", tab.Find("0/level_lab").GetComponent<UILabel>().text);
        // The shown cost of 10 is the same 10 of item 1002 that is checked as spent after
        // confirming.
        Assert.Equal("10", tab.Find("equipment_reborn_cost_obj/equipment_reborn_cost_value").GetComponent<UILabel>().text);
        Assert.Equal(3, tab.Find("base_grid").childCount);

        tab.Find("equip_recycle_btn").gameObject.SendMessage("OnClick");
        // The recycle button asks through CostDialog, and nothing is sent until it is confirmed.
        GameObject.Find(ANCHOR + "CostDialog/info_confirm_btn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => EidolonManager.GetInstance().GetArtifactInfo("a6") == null));
        Assert.Equal(diamonds - 10, pack.GetItemNum(1002));
        // a6's level 2 exp comes back as 2 items of 3001, and its step exp of 10 as 1 item of
        // 3002.
        Assert.Equal(expItems + 2, pack.GetItemNum(3001));
        Assert.Equal(stepItems + 1, pack.GetItemNum(3002));
        // Once a6 is gone, base_grid is emptied.
        Assert.Equal(0, tab.Find("base_grid").childCount);
    }
}
