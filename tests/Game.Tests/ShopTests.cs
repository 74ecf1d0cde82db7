/*
 * Exercises the VIP top-up panel, the pay-form choosers, the lucky number activity and the gift
 * stores. Each test logs in and clicks through the UI, then checks labels, tips and knapsack
 * counts. Widgets are addressed by full hierarchy paths under UIRoot. Shown and Goods keep only a
 * grid's active children, so rows the grid has hidden are not counted. Tipped polls every engine
 * root for a weak tip with the exact text. Content filled by the server is always waited for with
 * World.FramesUntil before it is asserted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    private const string VIP = "UIRoot/Camera2D/Anchor/VipPanel/";
    private const string DETAIL = "UIRoot/Camera2D/Anchor/VipDetailPanel/Right/";

    private static Transform[] Shown(string path)
    {
        // Cast enumerates only direct children, and activeSelf reads each row's own flag, whatever
        // its parents' state.
        return GameObject.Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    }

    private static bool Tipped(string text)
    {
        // Matches the text as well as the name, so a tip still showing from an earlier step with
        // other text does not end the wait early.
        return World.FramesUntil(() => EngineHost.Roots.Any(go => go.name == "WeakTipPanel" && go.transform.Find("weaktip_text_label").GetComponent<UILabel>().text == text));
    }

    private static Transform[] Goods()
    {
        // The same filter as Shown, fixed to the VIP panel's goods grid.
        return GameObject.Find(VIP + "Down/Grid").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void VipPanelShowsTheLevelAndTheGoodsOnSale()
    {
        Player.LogIn();
        Player.ClickMain("LeftTable/10003");
        // The goods count reaches 2 only once the panel has been filled, so the label asserts run
        // after that.
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        Assert.Equal("VIP0", Player.Text(VIP + "Upper/Info/Level"));
        Assert.Equal("0/100", Player.Text(VIP + "Upper/Info/Exp/Label"));
        Assert.Equal("60 Diamonds", Goods()[0].Find("Title").GetComponent<UILabel>().text);
        Assert.Equal("+30 bonus", Goods()[1].Find("Gift").GetComponent<UILabel>().text);
    }

    [Fact]
    public void PayingTakesAnOrderButTheBillingStandInNeverPays()
    {
        Player.LogIn();
        // Nothing in the start makes the guild manager yet (the payment reads the guild's name).
        new Base.GuildManager(new GameObject("Guild").AddComponent<LSharpBehavior>());
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        Player.ClickMain("LeftTable/10003");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        // Ordering good 1 closes the VIP panel. Twenty more frames pass, and diamonds must be
        // unchanged because no payment is ever credited.
        Goods()[1].Find("PriceBtn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => !Player.Shown(VIP)));
        World.Frames(20);
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void VipDetailsShowEachLevelAndSellItsGiftOnceReachedAndOnlyOnce()
    {
        Player.LogIn();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.ClickMain("LeftTable/10003");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        Player.Click(VIP + "Upper/DetailBtn");
        // The detail panel replaces the VIP panel rather than opening over it.
        Assert.True(World.FramesUntil(() => Player.Shown(DETAIL + "Title")));
        Assert.False(Player.Shown(VIP));
        Assert.Equal("VIP0 privileges", Player.Text(DETAIL + "Title"));
        Assert.Equal("1. Buy gold 10 times a day", Shown(DETAIL + "Privileges/Table")[0].Find("Label").GetComponent<UILabel>().text);
        // The first gift item of VIP0 shows 500, the coins that its purchase adds further down.
        Assert.Equal("500", Shown(DETAIL + "Gift/Grid")[0].Find("knapsack_item_num_label").GetComponent<UILabel>().text);

        // Level 1 is not reached yet: its gift is not sold.
        Player.Click(DETAIL + "NextBtn");
        // NextBtn moves the detail view up one level, and VIP1 lists two privileges.
        Assert.Equal("VIP1 privileges", Player.Text(DETAIL + "Title"));
        Assert.Equal(2, Shown(DETAIL + "Privileges/Table").Length);
        Player.Click(DETAIL + "BuyBtn");
        Assert.True(Tipped("Your VIP level is too low."));

        Player.Click(DETAIL + "PreBtn");
        // PreBtn returns to VIP0, the level reached. Its gift costs 10 diamonds and gives 500
        // coins.
        Player.Click(DETAIL + "BuyBtn");
        Assert.True(World.FramesUntil(() => Player.Text(DETAIL + "BuyBtn/Label") == "Bought"));
        Assert.Equal(diamond - 10, KnapsackManager.GetInstance().GetDiamond());
        Assert.Equal(coin + 500, KnapsackManager.GetInstance().GetCoin());
        Player.Click(DETAIL + "BuyBtn");
        // A second purchase is refused with a tip, and diamonds stay at the amount after the
        // single charge.
        Assert.True(Tipped("Already bought."));
        Assert.Equal(diamond - 10, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void AnotherPlayersVipListsTheGoodsWithoutTheBuyersBonusAndOrdersForThem()
    {
        HeroWorld.LogIn();
        const string OTHER = "UIRoot/Camera2D/Anchor/OtherVipPanel/";
        // The married panel tops up for the partner, once it has the partner's account.
        Player.ClickMain("LeftTable/10125");
        // The intimacy label reading 150 shows that the married panel has its server data. Three
        // more frames pass before the charge button is pressed.
        Assert.True(World.FramesUntil(() => Player.Text("UIRoot/Camera2D/Anchor/MarriedPanel/mIntimacyLab") == "150"));
        World.Frames(3);
        Player.Click("UIRoot/Camera2D/Anchor/MarriedPanel/mChargeBtn");
        Assert.True(World.FramesUntil(() => Shown(OTHER + "Down/Grid").Length == 2));
        Transform good = Shown(OTHER + "Down/Grid")[1];
        Assert.Equal("300 Diamonds", good.Find("Title").GetComponent<UILabel>().text);
        // On another player's panel the gift label is hidden.
        Assert.False(good.Find("Gift").gameObject.activeSelf);
        good.Find("PriceBtn").SendMessage("OnClick");
        // As on the player's own panel, taking the order closes the panel.
        Assert.True(World.FramesUntil(() => !Player.Shown(OTHER)));
    }

    [Fact]
    public void PayFormsLeadToTheStoresGoodsAndTheirOrdersAreNeverPaid()
    {
        const string A = "UIRoot/Camera2D/Anchor/";
        HeroWorld.LogIn();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        Player.ClickMain("LeftTable/10003");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        Player.Click(VIP + "Upper/MoreBtn");
        Assert.Equal("Choose a store", Player.Text(A + "ChoosePayOffersGift/Title"));
        Transform[] stores = Shown(A + "ChoosePayOffersGift/Grid");
        Assert.Equal("p_c_th", stores[0].Find("Icon").GetComponent<UISprite>().spriteName);
        // Four stores are shown in this order, and store 0 is the one clicked next.
        Assert.Equal(new[] { "Top-up store C", "Top-up store B", "Web store", "Top-up store M" }, stores.Select(s => s.Find("Content").GetComponent<UILabel>().text).ToArray());
        stores[0].SendMessage("OnClick");
        // One frame lets the chooser close after the click.
        World.Frames(1);
        Assert.False(Player.Shown(A + "ChoosePayOffersGift"));

        const string MORE = A + "BjShopMorePanel/";
        // The shop for the chosen store shows a single good, with the Mai payment tab selected.
        Assert.True(World.FramesUntil(() => Player.Text(MORE + "Down/Grid/Good/Title") == "120 Diamonds"));
        Assert.Single(Shown(MORE + "Down/Grid"));
        Assert.True(Player.Shown(MORE + "Mai/Mai/Selected"));
        // The payment tabs are exclusive: selecting Card clears Mai's selection.
        Player.Click(MORE + "Mai/Card");
        Assert.False(Player.Shown(MORE + "Mai/Mai/Selected"));
        Assert.True(Player.Shown(MORE + "Mai/Card/Selected"));
        // The store's own good takes an order.
        Shown(MORE + "Down/Grid")[0].Find("BuyBtn").SendMessage("OnClick");
        World.Frames(20);
        // After twenty frames there is no purchase-failed tip and no diamonds have been added.
        Assert.DoesNotContain(EngineHost.Roots, go => go.name == "WeakTipPanel" && go.transform.Find("weaktip_text_label").GetComponent<UILabel>().text == "Purchase failed.");
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());

        // The form of the Indonesian builds opens the same shop for the store clicked.
        Base.ChoosePayFormCtrl.Create();
        // Clicking the store button closes the form and opens the same shop panel as above.
        Player.Click(A + "ChoosePayForm/Grid/p_c_Btn");
        Assert.False(Player.Shown(A + "ChoosePayForm"));
        Assert.True(Player.Shown(A + "BjShopMorePanel"));

        // The Ali/WeChat choice of the home builds sets the way and goes on.
        int asked = 0;
        // The callback counts how often the chooser goes on.
        AliOrWXPayCtrl.Create(() => asked++);
        World.Frames(1);
        Player.Click(A + "ChooseAliOrWxPay/WXBtn");
        Assert.Equal(1, asked);
        // The WX button sets payType to 1 before running the callback.
        Assert.Equal(1, SessionManager.GetInstance().payType);
        Assert.False(Player.Shown(A + "ChooseAliOrWxPay"));
    }

    private const string LUCKY = "UIRoot/Camera2D/Anchor/LuckyNumPanel/";

    private static int LuckyScore()
    {
        // The score label stays empty until the server fills it, and int.Parse would throw on
        // empty text.
        Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") != ""));
        return int.Parse(Player.Text(LUCKY + "my_score_val"));
    }

    [Fact]
    public void LuckyNumberPanelShowsTheRanksAndRewardsAndADrawCostsScoresWhileTheyLast()
    {
        Player.LogIn();
        Player.ClickMain("TopRightGrid/10172");
        int score = LuckyScore();
        Transform[] ranks = Shown(LUCKY + "RightGrid");
        Assert.Equal("Ann", ranks[0].Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("1st.", ranks[0].Find("Rank").GetComponent<UILabel>().text);
        Assert.Equal("2-10", Shown(LUCKY + "reward_grid")[1].Find("reward_rank_lab").GetComponent<UILabel>().text);
        Assert.Equal("10 scores", Player.Text(LUCKY + "drawNumCostLab"));
        Player.Click(LUCKY + "explain_btn");
        Assert.Equal("Lucky number", Player.Text("ActivityExplainPanel/Title"));

        Player.Click(LUCKY + "DrawNumBtn");
        // A draw costs 10 scores, as the cost label states.
        Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") == (score - 10).ToString()));
        string number = Player.Text(LUCKY + "my_Lucky_num_val");
        // After the first draw, the current number is also the largest.
        Assert.Equal(number, Player.Text(LUCKY + "my_large_num_val"));
        Assert.Contains(Shown(LUCKY + "RightGrid"), t => t.Find("Name").GetComponent<UILabel>().text == "Player" && t.Find("Number").GetComponent<UILabel>().text == number);
        // The five digit labels spell the number zero-padded to five places; for example, 42 shows
        // as 0, 0, 0, 4, 2.
        Assert.Equal(number.PadLeft(5, '0'), string.Concat(Enumerable.Range(0, 5).Select(i => Player.Text(LUCKY + "LuckNum" + i + "/num_val_lab"))));

        Player.Click(LUCKY + "ShowLuckyNumBtn");
        Assert.Equal("7", Player.Text(LUCKY + "LuckNumRewardPanel/num_val_lab14"));
        Assert.Equal("20", Player.Text(LUCKY + "LuckNumRewardPanel/RewardPos0/LuckyNumRewardItem/Grid/baseContentItem1/knapsack_item_num_label"));

        // The first draw is the largest yet: restoring it is refused, and so is a draw without scores.
        Player.Click(LUCKY + "RestoreLargeBtn");
        Assert.True(Tipped("The current number is already your largest."));
        // Takes off the first draw, so the loop starts from the score now shown.
        score -= 10;
        // Draws while at least 10 remain, and each wait checks the label fell by 10. Starting from
        // 35, the first draw leaves 25, the loop draws at 25 and 15, and 5 is left.
        for (; score >= 10; score -= 10)
        {
            Player.Click(LUCKY + "DrawNumBtn");
            Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") == (score - 10).ToString()));
        }
        Player.Click(LUCKY + "DrawNumBtn");
        Assert.True(Tipped("Not enough scores."));
        // The score is the remainder below 10, unchanged by the refused draw.
        Assert.Equal(score.ToString(), Player.Text(LUCKY + "my_score_val"));
    }

    // A player who has never drawn starts with no scores: the panel shows 0 and a draw is refused.
    [Fact]
    public void ANewPlayersLuckyNumberStartsWithoutScores()
    {
        // Registers and creates a new profile through the login screen, so this player starts with
        // nothing drawn.
        LoginScreen.Start();
        LoginTests.Register("abcdef");
        LoginScreen.Click(LoginScreen.PANELS + "LoginPanel/Account/StartBtn");
        LoginScreen.Input(LoginScreen.PANELS + "ProfileCreatePanel/NameInput", "Newbie");
        LoginScreen.Click(LoginScreen.PANELS + "ProfileCreatePanel/CreateBtn");
        // Opens the lucky number panel from the main scene's top-right grid, the same button
        // Player.ClickMain uses above.
        LoginScreen.Click("DragonMainScene/Container/BasePanel/TopRightGrid/10172");
        Assert.Equal(0, LuckyScore());
        Player.Click(LUCKY + "DrawNumBtn");
        Assert.True(Tipped("Not enough scores."));
    }

    private static void Press(Transform button)
    {
        UIEventListener.Get(button.gameObject).onClick(button.gameObject);
        // One frame after the click lets the handler's UI changes apply before the next assert.
        World.Frames(1);
    }

    private static string Label(Transform row, string path)
    {
        return row.Find(path).GetComponent<UILabel>().text;
    }

    private const string STORES = "UIRoot/Camera2D/Anchor/GiftStorePanel/";

    // The gift stores from the main screen, on the VIP daily bags.
    private static Base.StoreGiftBagContentController VipDailyStore()
    {
        Player.ClickMain("TopRightGrid/10173");
        // The gift store opens on its VIP daily panel, whose controller exposes the labels that
        // are read directly.
        return GameObject.Find(STORES + "content_pos/vip_daily_content_panel").GetComponent<Base.StoreGiftBagContentController>();
    }

    [Fact]
    public void VipDailyStoreGivesTheBagOfTheLevelReachedOnceADayAndLocksTheOthers()
    {
        Player.LogIn();
        int coin = KnapsackManager.GetInstance().GetCoin();
        Base.StoreGiftBagContentController store = VipDailyStore();
        Transform[] rows = Shown(STORES + "content_pos/vip_daily_content_panel/Sv/Grid");
        Assert.Equal("Current VIP: 0", store.vipLab.text);
        Assert.Equal("Renews at 0:00", store.mRefreshLabel.text);
        Assert.Equal("VIP0", Label(rows[0], "Vip"));
        Assert.Equal("Claim", Label(rows[0], "BuyBtn/Label"));
        Assert.Equal("800", Label(rows[0], "Grid/Cell/knapsack_item_num_label"));
        // Rows above the level reached hide BuyBtn and show BoughtBtn with the Locked caption.
        Assert.False(rows[1].Find("BuyBtn").gameObject.activeSelf);
        Assert.Equal("Locked", Label(rows[1], "BoughtBtn/Label"));

        // Press reaches the hidden button's handler anyway, and the handler refuses with a tip.
        Press(rows[1].Find("BuyBtn"));
        Assert.True(Tipped("Your VIP level is not high enough."));
        Press(rows[0].Find("BuyBtn"));
        // Claiming swaps the row to BoughtBtn once the server answers, and the bag adds 800 coins.
        Assert.True(World.FramesUntil(() => rows[0].Find("BoughtBtn").gameObject.activeSelf));
        Assert.Equal("Claimed", Label(rows[0], "BoughtBtn/Label"));
        Assert.Equal(coin + 800, KnapsackManager.GetInstance().GetCoin());

        // The store built again knows the bag of the day is claimed.
        Player.Click(STORES + "mall_tab");
        // Leaving the tab and coming back rebuilds the rows, so they are looked up again.
        Player.Click(STORES + "daily_tab");
        rows = Shown(STORES + "content_pos/vip_daily_content_panel/Sv/Grid");
        Assert.False(rows[0].Find("BuyBtn").gameObject.activeSelf);
        Assert.Equal("Claimed", Label(rows[0], "BoughtBtn/Label"));
    }

    [Fact]
    public void SpecialGiftBagShowsItsLevelAndTheCutPriceAgainstTheNormalOne()
    {
        Player.LogIn();
        Transform row = VipDailyStore().storeItemParent.transform.GetChild(0);
        // Refreshing row 0 with a special gift built from the VIP1 config shows that level. It
        // also shows the bag's name and icon, the cut price and the normal price crossed out.
        row.GetComponent<Base.DailyGBStoreItemController>().Refresh(new Base.SpeGiftStoreItemInfo(Base.VipManager.GetInstance().GetVipConfigByLv(1)));
        Assert.Equal("VIP1", Label(row, "Vip"));
        Assert.Equal("VIP gift bag", Label(row, "Name"));
        Assert.Equal("ayd_bx2", row.Find("BagIcon").GetComponent<UISprite>().spriteName);
        Assert.Contains("50", Label(row, "Cost/Val"));
        Assert.Equal("100", Label(row, "DelVal/Val"));
        Assert.True(row.Find("DelVal").gameObject.activeSelf);
    }

    [Fact]
    public void DailyMallSellsUpToTheVipCountAtRisingPricesAndRefusesWhatThePlayerCannotPay()
    {
        const string MALL = STORES + "content_pos/store_giftBag_content_panel/Sv/Grid/";
        const string DIALOG = "UIRoot/Camera2D/Anchor/CostItemsDialog/";
        Player.LogIn();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.ClickMain("TopRightGrid/10173");
        Player.Click(STORES + "mall_tab");
        // The first gift is the box named for its index, the second shows its reward.
        Assert.Equal("Gold chest", Player.Text(MALL + "1/Name1"));
        Assert.Equal("icon_zi_zonghebao", GameObject.Find(MALL + "1/Box").GetComponent<UISprite>().spriteName);
        // The first chest of the day costs 10. The dialog's total for two reads 30, so the second
        // costs 20.
        Assert.Equal("10", Player.Text(MALL + "1/Cost/Val"));
        Assert.Equal("2 left today", Player.Text(MALL + "1/Tip"));
        Assert.False(Player.Shown(MALL + "2/Tip"));
        Player.Click(MALL + "1/Icon");
        Assert.Equal("Gold chest", Player.Text("UIRoot/Camera2D/Anchor/ShowItemsPanel/titleLabel"));
        Assert.Equal("500", Player.Text("UIRoot/Camera2D/Anchor/ShowItemsPanel/Grid/ComKnapsackItem/knapsack_item_num_label"));

        // Two are bought at 10 and 20; a third is past the count of VIP0.
        Player.Click(MALL + "1/BuyBtn");
        // After two add clicks the count reads 2, the most that VIP0 may buy today.
        Player.Click(DIALOG + "count_add_btn");
        Player.Click(DIALOG + "count_add_btn");
        Assert.Equal("2", Player.Text(DIALOG + "count_label"));
        Assert.Equal("30", Player.Text(DIALOG + "cost_val_label"));
        Player.Click(DIALOG + "info_confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Text(MALL + "1/Tip") == "None left today"));
        Assert.True(Player.Shown(MALL + "1/BoughtBtn"));
        Assert.Equal(diamond - 30, KnapsackManager.GetInstance().GetDiamond());
        // Two chests of 500 coins each.
        Assert.Equal(coin + 1000, KnapsackManager.GetInstance().GetCoin());
        // The buy button is hidden once sold out, so Press calls its handler directly, and the
        // handler answers with the limit tip.
        Press(GameObject.Find(MALL + "1").transform.Find("BuyBtn"));
        Assert.True(Tipped("None left today"));

        Player.Click(MALL + "2/BuyBtn");
        Assert.True(Tipped("Not enough diamonds"));
        // The refusal comes before the count dialog opens, so no dialog exists.
        Assert.Null(GameObject.Find(DIALOG));
        Assert.Equal(diamond - 30, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void StoreRowsSellWithinTheDailyLimitAndTheSoulStoneRowOnce()
    {
        Player.LogIn();
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.ClickMain("TopRightGrid/10173");
        Player.Click(STORES + "hs_tab");
        Assert.True(World.FramesUntil(() => Player.Shown(STORES + "content_pos/hs_grid/HSstoreItem")));
        Transform shelf = GameObject.Find(STORES + "content_pos/hs_grid").transform;
        Transform row = shelf.GetChild(0);
        Assert.Equal("2/2", Label(row, "item_can_buy_label"));
        Assert.Equal("2", Label(row, "store_item_num_label"));
        Assert.Contains("30", Label(row, "store_currency_val_label"));
        // Two buys at 30 coins each, with the count label falling to 1/2 and then 0/2.
        for (int left = 1; left >= 0; left--)
        {
            Press(row.Find("store_buy_btn"));
            Assert.True(World.FramesUntil(() => Label(row, "item_can_buy_label") == left + "/2"));
        }
        Assert.Equal(coin - 60, KnapsackManager.GetInstance().GetCoin());
        Assert.False(row.Find("store_buy_btn").gameObject.activeSelf);
        Assert.True(row.Find("hsstore_item_buy_over_label").gameObject.activeSelf);
        // Pressing the hidden button after the limit only brings a tip.
        Press(row.Find("store_buy_btn"));
        Assert.True(Tipped("Sold out today"));

        // Row 1 costs more gold than is left; its count stays 1/1.
        Press(shelf.GetChild(1).Find("store_buy_btn"));
        Assert.True(Tipped("Not enough gold"));
        Assert.Equal("1/1", Label(shelf.GetChild(1), "item_can_buy_label"));

        // The store opened again has today's purchases from the server.
        Player.Click(STORES + "daily_tab");
        Player.Click(STORES + "hs_tab");
        Assert.True(World.FramesUntil(() => Player.Shown(STORES + "content_pos/hs_grid/HSstoreItem")));
        // The count reloaded from the server shows both buys from earlier.
        Assert.Equal("0/2", Label(GameObject.Find(STORES + "content_pos/hs_grid").transform.GetChild(0), "item_can_buy_label"));

        // The soul-stone shop buys its rows with the same command.
        const string GRID = "Shop/ShopEStonePanel/store_item_scrollView/store_item_grid";
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        // Create builds the shop under a parent named Shop, which is where the GRID path starts.
        Base.EStoneController.Create(new GameObject("Shop"));
        // More than one child means the grid is filled, and child 1 is the row that gets bought.
        Assert.True(World.FramesUntil(() => GameObject.Find(GRID).transform.childCount > 1));
        Transform stone = GameObject.Find(GRID).transform.GetChild(1);
        Press(stone.Find("store_buy_btn"));
        Assert.True(World.FramesUntil(() => stone.Find("store_item_sold_label").gameObject.activeSelf));
        // The soul-stone row costs 50 diamonds and is then shown as sold.
        Assert.Equal(diamond - 50, KnapsackManager.GetInstance().GetDiamond());
    }
}
