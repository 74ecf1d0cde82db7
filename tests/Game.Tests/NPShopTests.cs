/*
 * Drives the seven-day and half-month activity panels the way a player would. Open logs in through
 * ActivityTests.OpenNP with an activity id and an account age. The tests then find widgets by
 * hierarchy path and fire their click handlers, and they poll frames with World.FramesUntil until
 * the server's answer appears in labels and knapsack counts. Tip waits for the weak tip panel both
 * to appear and to close, so two calls in a row never read the same panel. The last two tests
 * instead load eidolon data into EidolonManager by hand and open the rebirth choice panel.
 */
using Base;
using UnityEngine;
using Xunit;

public class NPShopTests
{
    // Logged in, the account made some days ago; the main screen's seven-day or half-month button clicked.
    private static Transform Open(bool isSeven, int daysOld)
    {
        // 10062 is passed for the seven-day activity and 10136 for the half-month one. The
        // half-month tests pass 8 days and expect the first day tab to be titled 8.
        return ActivityTests.OpenNP(isSeven ? 10062 : 10136, daysOld);
    }

    private static string Text(Transform root, string path)
    {
        // Find returns null for a missing path, so a wrong path fails here with an exception
        // rather than as a wrong value.
        return root.Find(path).GetComponent<UILabel>().text;
    }

    private static void Click(Transform button)
    {
        // Invokes the listener's onClick delegate directly instead of sending a message, so it
        // also reaches buttons that are inactive.
        UIEventListener.Get(button.gameObject).onClick(button.gameObject);
    }

    private static string Tip()
    {
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") != null));
        string text = Player.Text("WeakTipPanel/weaktip_text_label");
        // Returning only after the panel is gone keeps the next Tip call from matching this same
        // panel.
        Assert.True(World.FramesUntil(() => GameObject.Find("WeakTipPanel") == null));
        return text;
    }

    [Fact]
    public void NPShopSellsTheDaysGoodForDiamondsUntilTheyRunOut()
    {
        // Bottom tab 2 switches the seven-day content to its diamond shop grid.
        Transform content = Open(true, 0).Find("contentObj").GetChild(0);
        Click(content.Find("bottomTabGrid").GetChild(2));
        Transform good = content.Find("Scroll/ShopGrid").GetChild(0);
        Assert.Equal("100", Text(good, "discountedValue"));
        Assert.Equal("Gold", Text(good.Find("itemPos").GetChild(0), "knapsack_item_name_label"));
        Assert.True(good.Find("ableBtn").gameObject.activeSelf);

        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        int coins = pack.GetItemNum(1001), diamonds = pack.GetItemNum(1002);
        // The good costs 100 diamonds and gives 500 of item 1001. The knapsack is checked only
        // after the left count label has dropped to 1, which shows the server answered.
        Click(good.Find("ableBtn"));
        Assert.True(World.FramesUntil(() => Text(good, "tipLab") == "Left: 1"));
        Assert.Equal(diamonds - 100, pack.GetItemNum(1002));
        Assert.Equal(coins + 500, pack.GetItemNum(1001));

        // Out of diamonds (the role had 100): only a tip, nothing is sent.
        Click(good.Find("ableBtn"));
        Assert.Equal("Not enough diamonds", Tip());
        // Because nothing was sent, the remaining count stays where the first purchase left it.
        Assert.Equal("Left: 1", Text(good, "tipLab"));
    }

    [Fact]
    public void HalfMonthActivityShowsItsDayClaimsItsTaskAndExchangesUntilSoldOut()
    {
        bool? halfNotif = null;
        Transform panel = Open(false, 8);
        // The listener keeps only notifications for activity 10136, so halfNotif holds that
        // activity's last state and stays null until one arrives. The .Value read further down
        // would throw if none came.
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", (id, on) => halfNotif = id == 10136 ? on : halfNotif);
        Assert.Equal("Half-month tasks unlock every day.", Text(panel, "daily_massage_label"));
        Transform dayTab = panel.Find("tabs_Grid").GetChild(0);
        Assert.Equal("8", Text(dayTab, "tabTitleLabel"));
        Assert.True(dayTab.Find("tabNotif").gameObject.activeSelf);
        Transform content = panel.Find("contentObj").GetChild(0);
        Transform tabs = content.Find("bottomTabGrid");
        Assert.Equal("Exchange", Text(tabs.GetChild(1), "tabLabel"));

        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        int stamina = pack.GetItemNum(1004);
        Transform task = content.Find("Scroll/activitContentGrid").GetChild(0);
        // Claiming the day's task gives 15 of item 1004. It must also clear both the day tab's dot
        // and the activity's notification.
        Click(task.Find("activityContentItemBtnAble"));
        Assert.True(World.FramesUntil(() => task.Find("activityContentItemBtnDone").gameObject.activeSelf));
        Assert.Equal(stamina + 15, pack.GetItemNum(1004));
        Assert.False(dayTab.Find("tabNotif").gameObject.activeSelf);
        Assert.False(halfNotif.Value);

        // The exchange takes its whole cost list and gives its rewards, twice, then is sold out.
        Click(tabs.GetChild(1));
        Transform good = content.Find("Scroll/halfShopGrid").GetChild(0);
        Assert.Equal(2, good.Find("costItemGrid").childCount);
        Assert.Equal("Left: 2", Text(good, "tipLab"));
        int coins = pack.GetItemNum(1001), diamonds = pack.GetItemNum(1002);
        // Runs for left = 1 and then left = 0, and each click must bring the label to that count.
        // That makes exactly two exchanges.
        for (int left = 1; left >= 0; left--)
        {
            Click(good.Find("ableBtn"));
            Assert.True(World.FramesUntil(() => Text(good, "tipLab") == "Left: " + left));
        }
        // Totals for two exchanges: per exchange, 200 coins and 20 stamina are taken and 20
        // diamonds are given, so 400, 40 and 40 overall.
        Assert.Equal(coins - 400, pack.GetItemNum(1001));
        Assert.Equal(stamina + 15 - 40, pack.GetItemNum(1004));
        Assert.Equal(diamonds + 40, pack.GetItemNum(1002));
        // Once sold out, the able button is hidden and the unable button keeps the Exchange
        // caption.
        Assert.False(good.Find("ableBtn").gameObject.activeSelf);
        Assert.Equal("Exchange", Text(good, "unableBtn/unableBtnLab"));
    }

    [Fact]
    public void AnExchangeShortOfALaterCostIsRefusedByTheServerAndCanBeTriedAgain()
    {
        Transform content = Open(false, 8).Find("contentObj").GetChild(0);
        Click(content.Find("bottomTabGrid").GetChild(1));
        // Good 1 is one whose coin cost passes the client check while a later cost does not.
        Transform good = content.Find("Scroll/halfShopGrid").GetChild(1);
        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        int coins = pack.GetItemNum(1001);
        // The client checks only the first cost (coins); the server finds the stamina short.
        for (int i = 0; i < 2; i++)
        {
            Click(good.Find("ableBtn"));
            // The second pass shows that a refused exchange leaves the good open to try again,
            // with the same tip.
            Assert.Equal("Purchase failed.", Tip());
        }
        // Nothing was taken: the left count and the coins are as before both tries.
        Assert.Equal("Left: 1", Text(good, "tipLab"));
        Assert.Equal(coins, pack.GetItemNum(1001));
    }

    private static Transform Find(Transform root, string name)
    {
        // Searches inactive children too (the true argument) but accepts only nodes active in the
        // hierarchy. Rows hidden by a tab filter therefore count as absent. Returns the first
        // match in depth-first order, or null.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == name && t.gameObject.activeInHierarchy)
            {
                return t;
            }
        }
        return null;
    }

    // The rebirth panel's eidolon choice (in VitCardManager.cs): the owned, grown eidolons outside
    // the attack team, picked and handed back on confirm.
    [Fact]
    public void RebirthChoiceListsTheGrownEidolonsOutsideTheTeamAndHandsThePicksBack()
    {
        Player.LogIn();
        // 10001 is the eidolon later handed to Create and must never appear in the list. 10002 has
        // level 3 and battle combat 400, which its row shows.
        EidolonManager.GetInstance().NetLoadInfo(JsonUtility.ToObject("{\"eidolonInfo\": [{\"eidolonId\": 10001, \"level\": 5, \"star\": 7},"
            + " {\"eidolonId\": 10002, \"level\": 3, \"exp\": 150, \"star\": 1, \"battleCombat\": 400}]}"));
        EidolonRebirthController rebirth = EidolonRebirthController.Create(10001, null);
        rebirth.mSelectEidolonBtn.SendMessage("OnClick");
        Transform panel = AssetBundleLoad.Instance.GetSpecialObj("EidolonRebirthSelectPanel").transform;
        Assert.Equal("Choose eidolons", Text(panel, "arena_explain_name_label"));
        // Rows are named by eidolon id, so Find by id tells whether an eidolon is listed.
        Assert.Null(Find(panel, "10001"));
        Transform item = Find(panel, "10002");
        Assert.Equal("3", Text(item, "eidolon_list_item_lv_parent"));
        Assert.Equal("400", Text(item, "eidolon_list_item_swood_label"));
        Assert.False(item.Find("select_sprite").gameObject.activeSelf);

        // Clicking a row toggles its select sprite on.
        item.SendMessage("OnClick");
        Assert.True(item.Find("select_sprite").gameObject.activeSelf);
        // The fire tab has none of them; the water tab shows it still picked.
        panel.Find("nature_fire").SendMessage("OnClick");
        Assert.Null(Find(panel, "10002"));
        panel.Find("nature_water").SendMessage("OnClick");
        Assert.True(Find(panel, "10002").Find("select_sprite").gameObject.activeSelf);

        panel.Find("confirmed_btn").SendMessage("OnClick");
        // Confirm fills selectEidolons with the eidolon being reborn first, followed by the picks
        // in the order made.
        Assert.Equal(new System.Collections.Generic.List<int> { 10001, 10002 }, rebirth.selectEidolons);
        // Either outcome passes: a destroyed panel (Unity's null comparison) or one that is only
        // deactivated.
        Assert.True(World.FramesUntil(() => panel == null || !panel.gameObject.activeInHierarchy));
    }

    [Fact]
    public void RebirthChoiceWithOnlyTeamEidolonsSaysNoneCanBeReborn()
    {
        Player.LogIn();
        EidolonManager.GetInstance().NetLoadInfo(JsonUtility.ToObject("{\"eidolonInfo\": [{\"eidolonId\": 10001, \"level\": 5, \"star\": 7}]}"));
        EidolonRebirthController.Create(10001, null).mSelectEidolonBtn.SendMessage("OnClick");
        Transform panel = AssetBundleLoad.Instance.GetSpecialObj("EidolonRebirthSelectPanel").transform;
        // With 10001 as the only eidolon the list is empty, and the ListIsNullTip node is the
        // active one Find returns.
        Assert.Equal("No eidolon can be reborn", Text(Find(panel, "ListIsNullTip"), "tip_label"));
    }
}
