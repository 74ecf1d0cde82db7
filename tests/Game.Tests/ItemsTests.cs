/*
 * Drives the game through its UI after a scripted login and checks item and currency flows.
 * Player.LogIn resets the world, connects, builds the GameManager, types the account into the
 * login panel and waits until PlayerInfo carries the expected gpId. Click sends OnClick and
 * advances one frame, Text and Shown look objects up by scene path, and ClickMain waits for a
 * main-screen button before clicking it. The facts open panels through these helpers or create
 * panel controllers directly, then compare labels and KnapsackManager counts before and after
 * server answers, polling with World.FramesUntil.
 */
using System.Collections.Generic;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

/// <summary>
/// The program started and logged in as the user does (account "player" on the stand-in server),
/// up to the role's profile reaching the managers.
/// </summary>
public static class Player
{
    /// <summary>
    /// Path prefix of the login panel; the names of its inputs and button are appended to it.
    /// </summary>
    private const string LOGIN = "UIRoot/Camera2D/Anchor/UserLoginPanel/";

    // Another account (its role's gpId) may log in instead of "player".
    public static void LogIn(bool keepServer = false, string account = "player", string password = "123456", string gpId = "10001_1")
    {
        // keepServer is handed to World.Fresh. The marriage and fashion facts pass true so that a
        // second login finds what the server stored in the first session.
        World.Fresh(keepServer);
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        // Every wait is asserted, so a login that stalls fails here rather than in a later lookup
        // of a missing object.
        Assert.True(World.FramesUntil(() => GameObject.Find(LOGIN + "LoginBtn") != null));
        GameObject.Find(LOGIN + "AccountInput").GetComponent<UIInput>().value = account;
        GameObject.Find(LOGIN + "PswInput").GetComponent<UIInput>().value = password;
        Click(LOGIN + "LoginBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find("UIRoot/Camera2D/Anchor/LoginPanel/Account/StartBtn") != null));
        Click("UIRoot/Camera2D/Anchor/LoginPanel/Account/StartBtn");
        // The login counts as done only when the profile has reached PlayerInfo with this
        // account's gpId, so callers can read manager state straight away.
        Assert.True(World.FramesUntil(() => PlayerInfo.GetInstance().GetGpId() == gpId));
    }

    public static void Click(string path)
    {
        // DontRequireReceiver lets a click on an object without an OnClick handler pass silently.
        // The frame advanced afterwards gives the handler's effects a frame to appear. A missing
        // or inactive path makes GameObject.Find return null, and this line then throws a
        // NullReferenceException.
        GameObject.Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        World.Frames(1);
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    public static bool Shown(string path)
    {
        // GameObject.Find only finds active objects, so a panel that exists but is deactivated
        // counts as not shown.
        return GameObject.Find(path) != null;
    }

    // A button of the main screen (under BasePanel, e.g. "LeftTable/10125") clicked once it is
    // there.
    public static void ClickMain(string button)
    {
        string path = "DragonMainScene/Container/BasePanel/" + button;
        Assert.True(World.FramesUntil(() => Shown(path)));
        Click(path);
    }
}

public class ItemsTests
{
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";
    private const string MAIN = "DragonMainScene/Container/BasePanel/";

    // The currency bar of the guild war panel (stamina, gold, diamonds): its add buttons buy gold
    // and stamina with diamonds, each purchase at the server's next price.
    [Fact]
    public void TheGuildWarCurrencyBarBuysGoldAndStaminaAtTheNextPrice()
    {
        GuildTests.LogIn();
        GuildTests.OpenGuild();
        GuildTests.Tile(8);
        Player.Click("GuildBattleMainPanel/EnterBtn");
        const string BAR = "GuildWarPanel/Currency/CurrencyShow/Grid/";
        // The bar fills after the panel opens, so the fact waits for the 1002 row. Below, the rows
        // are read in the order 1004, 1001, 1002.
        Assert.True(World.FramesUntil(() => Player.Shown(BAR + "1002")));
        Assert.Equal(new[] { "60/60", "1,000", "100" }, new[] { "1004", "1001", "1002" }.Select(type => Player.Text(BAR + type + "/Val")));

        Player.Click(BAR + "1001/Add");
        Assert.Equal("Buy Gold", Player.Text(ANCHOR + "BuyMoneyPanel/Title"));
        Assert.Equal("10", Player.Text(ANCHOR + "BuyMoneyPanel/Cost/Num"));
        Assert.Equal("1000", Player.Text(ANCHOR + "BuyMoneyPanel/Get/Num"));
        // Each purchase follows the server's next price. The first gold buy costs 10 diamonds for
        // 1000 gold: gold goes from 1,000 to 2,000 and diamonds from 100 to 90. The next cost
        // becomes 20, with 9 of 10 buys left. The second buy costs 20 for 1200 gold (2,000 to
        // 3,200) and raises the cost to 40.
        Player.Click(ANCHOR + "BuyMoneyPanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => Player.Text(BAR + "1001/Val") == "2,000"));
        Assert.Equal("90", Player.Text(BAR + "1002/Val"));
        // The buy panel stays open after a purchase and updates in place, so its new cost is read
        // without reopening it.
        Assert.Equal("20", Player.Text(ANCHOR + "BuyMoneyPanel/Cost/Num"));
        Assert.Equal("9/10", Player.Text(ANCHOR + "BuyMoneyPanel/Remain/Times"));
        Player.Click(ANCHOR + "BuyMoneyPanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => Player.Text(BAR + "1001/Val") == "3,200"));
        Assert.Equal("40", Player.Text(ANCHOR + "BuyMoneyPanel/Cost/Num"));
        Player.Click(ANCHOR + "BuyMoneyPanel/CancelBtn");

        Player.Click(BAR + "1004/Add");
        Assert.Equal("Buy Stamina", Player.Text(ANCHOR + "BuyMoneyPanel/Title"));
        // Stamina is bought from the 70 diamonds left. Stamina goes from 60/60 to 120/60, above
        // the cap, and diamonds fall to 20, a cost of 50. The next stamina cost then shows 100.
        Player.Click(ANCHOR + "BuyMoneyPanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => Player.Text(BAR + "1004/Val") == "120/60"));
        Assert.Equal("20", Player.Text(BAR + "1002/Val"));
        Assert.Equal("100", Player.Text(ANCHOR + "BuyMoneyPanel/Cost/Num"));
    }

    [Fact]
    public void BuyingWithNoTimesLeftShowsTheTipAndWithTooFewDiamondsOpensVip()
    {
        Player.LogIn();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        // The CoinPpInfo is built by hand with RemainTimes 0, so the refusal does not depend on
        // server state. Confirming closes the buy panel and opens the no-times tip, which quotes
        // CurBuyTimes.
        BuyMoneyPanelController.Create(new CoinPpInfo { CurBuyTimes = 10, RemainTimes = 0, NextBuyNum = 1000, NextCostNum = 10 }, 1001);
        Player.Click(ANCHOR + "BuyMoneyPanel/ConfirmBtn");
        Assert.False(Player.Shown(ANCHOR + "BuyMoneyPanel"));
        Assert.Equal("Buy Gold", Player.Text(ANCHOR + "BuyMoneyNoTimesTipPanel/Title"));
        Assert.Equal("You have bought 10 times today. No purchases left.", Player.Text(ANCHOR + "BuyMoneyNoTimesTipPanel/Content"));

        // NextCostNum is one more than the diamonds held, so confirming opens VipPanel instead of
        // buying. The 20 frames that follow give any purchase time to land before the balance is
        // checked as unchanged.
        BuyMoneyPanelController.Create(new CoinPpInfo { RemainTimes = 5, NextBuyNum = 60, NextCostNum = diamond + 1 }, 1004);
        Player.Click(ANCHOR + "BuyMoneyPanel/ConfirmBtn");
        Assert.False(Player.Shown(ANCHOR + "BuyMoneyPanel"));
        Assert.True(Player.Shown(ANCHOR + "VipPanel"));
        World.Frames(20);
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void SellPanelShowsThePriceAndSellsOnlyOnSure()
    {
        Player.LogIn();
        int sold = 0;
        // The callback counts sales. Cancel closes the panel without calling it; Sure calls it
        // once and closes the panel. The price label groups thousands, so 1234567 shows as
        // 1,234,567.
        SellPanelController.Create(1234567, () => sold++);
        Assert.Equal("1,234,567", Player.Text(ANCHOR + "PreUISellPanel/Price"));
        Player.Click(ANCHOR + "PreUISellPanel/CancelBtn");
        Assert.False(Player.Shown(ANCHOR + "PreUISellPanel"));
        SellPanelController.Create(5, () => sold++);
        Player.Click(ANCHOR + "PreUISellPanel/SureBtn");
        Assert.Equal(1, sold);
        Assert.False(Player.Shown(ANCHOR + "PreUISellPanel"));

        // A cost shows its coin and diamond rows only; other items are not costs shown here.
        GameObject top = new GameObject("Top");
        // Of the two cost entries, the 1002 one is shown in the Diamond row with value 30. No Coin
        // row is shown for this cost.
        CostItemController.Create(top, RewardInfo.CreateCostInfo(JsonValue.Parse("[{\"type\":1002,\"num\":30},{\"type\":1004,\"num\":5}]")));
        Assert.Equal("30", Player.Text("Top/CostItem/Diamond/Val"));
        Assert.False(Player.Shown("Top/CostItem/Coin"));
    }

    // The player's gifts come from the server once the login has brought the profile.
    [Fact]
    public void GiftsArePulledAtLoginAndHeldUntilTakenAndTasksReportHowTheyEnded()
    {
        Player.LogIn();
        // Gifts arrive from the server after login, so the fact waits until the bag holds one
        // before subscribing to refresh_gift_Event.
        Assert.True(World.FramesUntil(() => GiftManager.GetInstance().HasBagGift()));
        List<bool> marks = new List<bool>();
        EventNotificationCenter.GetInstance().AddListener<bool>("refresh_gift_Event", has => marks.Add(has));
        GiftInfo gift = GiftManager.GetInstance().GetTopBagGift();
        Assert.Equal("Spring Festival", gift.GetTitle());
        Assert.Equal(new[] { 1002, 3041 }, gift.GetReward().GetItems().Select(item => item.GetItemType()));
        // Removing the only gift raises refresh_gift_Event exactly once, with false. GetTopBagGift
        // then returns null.
        GiftManager.GetInstance().Remove(gift);
        Assert.Equal(new List<bool> { false }, marks);
        Assert.Null(GiftManager.GetInstance().GetTopBagGift());

        OfflineRewardConfig offline = new OfflineRewardConfig(JsonValue.Parse("{\"id\":1,\"type\":2,\"offlineTime\":3600,\"costCoin\":100,\"costMoney\":5,\"rewardInfo\":[{\"type\":1001,\"num\":500}]}"));
        Assert.Equal(1001, offline.GetOfflineRewardInfo().GetItems()[0].GetItemType());

        // Nullable flags tell "not finished yet" apart from a finish reported as false.
        bool? doneManual = null;
        bool? stoppedManual = null;
        // Steps(2) runs out by itself, and Finished then reports false. The 100-step task is
        // stopped after one frame, and Finished then reports true. The argument therefore marks a
        // manual stop.
        new Task(Steps(2)).Finished += manual => doneManual = manual;
        Task stopped = new Task(Steps(100));
        stopped.Finished += manual => stoppedManual = manual;
        World.Frames(1);
        stopped.Stop();
        Assert.True(World.FramesUntil(() => doneManual != null && stoppedManual != null));
        Assert.False(doneManual.Value);
        Assert.True(stoppedManual.Value);
    }

    [Fact]
    public void OffersGiftShowsThePromotionsAndSellsTheDiamondPackUpToItsLimit()
    {
        Player.LogIn();
        const string OFFERS = ANCHOR + "offsersGiftPanel/";
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        int coin = KnapsackManager.GetInstance().GetCoin();
        // TopRightGrid/10171 opens the offers panel. Its tab list fills once the offers arrive, so
        // the fact waits for both tabs.
        Player.ClickMain("TopRightGrid/10171");
        Assert.True(World.FramesUntil(() => GameObject.Find(OFFERS + "Tabs").transform.childCount == 2));
        Transform[] tabs = GameObject.Find(OFFERS + "Tabs").transform.Cast<Transform>().ToArray();
        Assert.Equal("Power pack", tabs[0].Find("Title").GetComponent<UILabel>().text);
        Assert.True(tabs[0].Find("Selected").gameObject.activeSelf);
        Assert.Equal("Bought 0/2", Player.Text(OFFERS + "BuyLimit"));
        Assert.Equal("Was 60", Player.Text(OFFERS + "LastValue"));
        Assert.Equal("Now 30", Player.Text(OFFERS + "NowValue"));

        // The Power pack costs 30 diamonds and gives 3000 gold, with a limit of 2. Two buys move
        // the counter to 2/2. The third click is refused, so after 20 frames the diamonds are down
        // 60, not 90.
        Player.Click(OFFERS + "BuyBtn");
        Assert.True(World.FramesUntil(() => Player.Text(OFFERS + "BuyLimit") == "Bought 1/2"));
        Assert.Equal(coin + 3000, KnapsackManager.GetInstance().GetCoin());
        Player.Click(OFFERS + "BuyBtn");
        Assert.True(World.FramesUntil(() => Player.Text(OFFERS + "BuyLimit") == "Bought 2/2"));
        Player.Click(OFFERS + "BuyBtn");
        World.Frames(20);
        Assert.Equal(diamond - 60, KnapsackManager.GetInstance().GetDiamond());

        // The pack paid with money shows the price of its good; it has no limit.
        tabs[1].SendMessage("OnClick");
        Assert.True(tabs[1].Find("Selected").gameObject.activeSelf);
        Assert.False(Player.Shown(OFFERS + "BuyLimit"));
        Assert.Contains("2.99", Player.Text(OFFERS + "NowValue"));
    }

    [Fact]
    public void RoleIconsOfTheCreateScreenShowTheHeroClicked()
    {
        LoginScreen.Start("10001", "player", 2);
        LoginScreen.Click(ANCHOR + "LoginPanel/Account/StartBtn");
        const string CREATE = ANCHOR + "ProfileCreatePanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(CREATE + "RoleGrid")));
        Transform[] roles = GameObject.Find(CREATE + "RoleGrid").transform.Cast<Transform>().ToArray();
        Assert.Equal(2, roles.Length);
        // The first hero is described before any click. Clicking the second role swaps the
        // description to that hero's text.
        Assert.Equal("create_icon_2", roles[1].Find("SelectIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("A swordsman who fights up close.", Player.Text(CREATE + "Introduce/Desc"));
        roles[1].SendMessage("OnClick");
        Assert.Equal("A mage who strikes from afar.", Player.Text(CREATE + "Introduce/Desc"));
    }

    // A Trials card shows its reward icons (the trialsIcon row); a click on one opens the item's
    // detail, and a click beside it closes it.
    [Fact]
    public void TrialsRewardIconsOpenTheItemDetail()
    {
        HeroWorld.LogIn();
        const string CARD = "TrialsPanel/Scroll View/Grid/hero_story_item_obj/";
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "BottomContainer/10036")));
        Player.Click(MAIN + "BottomContainer/10036");
        // The card's icon grid fills in later, so the wait requires both reward icons. The second
        // icon's sprite is named 3011.
        Assert.True(World.FramesUntil(() => Player.Shown(CARD + "icon_grid") && GameObject.Find(CARD + "icon_grid").transform.childCount == 2));
        Transform icon = GameObject.Find(CARD + "icon_grid").transform.GetChild(1);
        Assert.Equal("3011", icon.Find("hero_story_icom_parent1/BaseNoNameKnapsackItem/Icon").GetComponent<UISprite>().spriteName);
        icon.SendMessage("OnClick");
        Assert.Equal("Small EXP Potion", Player.Text(CARD + "icon_item_detail/ItemDetailInfoPanel/Name"));
        Assert.Equal("Gives a spirit a little experience.", Player.Text(CARD + "icon_item_detail/ItemDetailInfoPanel/Desc"));
        Player.Click(CARD + "icon_item_detail/ItemDetailInfoPanel/CloseZone");
        Assert.False(Player.Shown(CARD + "icon_item_detail/ItemDetailInfoPanel"));
    }

    // Flowers sent in a visited zone cost stamina potions; with none, the tip says so by name.
    [Fact]
    public void FlowersWithoutStaminaPotionsShowTheItemsNotEnoughTip()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN + "Upper/Head")));
        Player.Click(MAIN + "Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/MainzoneBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MainZonePanel/log_grid/zone_player_item")));
        // ItemToZoneBtn visits the first player listed in the zone log; flower_btn is only waited
        // for after that visit.
        Player.Click(ANCHOR + "MainZonePanel/log_grid/zone_player_item/ItemToZoneBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MainZonePanel/flower_btn")));
        Player.Click(ANCHOR + "MainZonePanel/flower_btn");
        // The account holds no stamina potions, so choosing a flower shows the weak tip naming the
        // item.
        Player.Click(ANCHOR + "MainZonePanel/flower_obj/flower_grid/flower_item");
        Assert.Equal("Not enough stamina potions", Player.Text("WeakTipPanel/weaktip_text_label"));
    }

    // A reward tip colours each item's name by the quality of its price row (GameConfigItemPrice);
    // an item without a row keeps the first quality's colour.
    [Fact]
    public void RewardTipsColourItemNamesByTheQualityOfTheirPriceRow()
    {
        Player.LogIn();
        RewardManager.GetInstance().ProcessCurrency(JsonValue.Parse("{\"rewardInfo\":[{\"type\":3003,\"num\":1},{\"type\":1001,\"num\":5}]}"));
        // Only the labels named knapsack_item_name_label are kept, in list order: one per reward.
        UILabel[] names = GameObject.Find("RewardTipPanel/reward_list").GetComponentsInChildren<UILabel>().Where(label => label.name == "knapsack_item_name_label").ToArray();
        Assert.Equal(new[] { "Summon Ticket", "Gold" }, names.Select(label => label.text));
        // Summon Ticket (3003) takes the colour of quality 3. Gold is only checked to have a
        // different colour.
        Assert.Equal(GlobalConfig.GetInstance().GetQualityColor(3), names[0].color);
        Assert.NotEqual(names[0].color, names[1].color);
    }

    /// <summary>
    /// An enumerator that yields null count times and then ends, giving Task a run of known length.
    /// </summary>
    private static System.Collections.IEnumerator Steps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
    }
}
