using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    private const string VIP = "UIRoot/Camera2D/Anchor/VipPanel/";
    private const string DETAIL = "UIRoot/Camera2D/Anchor/VipDetailPanel/Right/";

    private static Transform[] Shown(string path)
    {
        return GameObject.Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    }

    private static bool Tipped(string text)
    {
        return World.FramesUntil(() => EngineHost.Roots.Any(go => go.name == "WeakTipPanel" && Player.Text("WeakTipPanel/weaktip_text_label") == text));
    }

    private static Transform[] Goods()
    {
        return GameObject.Find(VIP + "Down/Grid").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void VipPanelShowsTheLevelAndTheGoodsOnSale()
    {
        Player.LogIn();
        AssetBundleLoad.Instance.CreateGameObject("VipPanel");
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
        AssetBundleLoad.Instance.CreateGameObject("VipPanel");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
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
        AssetBundleLoad.Instance.CreateGameObject("VipPanel");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        Player.Click(VIP + "Upper/DetailBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(DETAIL + "Title")));
        Assert.False(Player.Shown(VIP));
        Assert.Equal("VIP0 privileges", Player.Text(DETAIL + "Title"));
        Assert.Equal("1. Buy gold 10 times a day", Shown(DETAIL + "Privileges/Table")[0].Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("500", Shown(DETAIL + "Gift/Grid")[0].Find("knapsack_item_num_label").GetComponent<UILabel>().text);

        // Level 1 is not reached yet: its gift is not sold.
        Player.Click(DETAIL + "NextBtn");
        Assert.Equal("VIP1 privileges", Player.Text(DETAIL + "Title"));
        Assert.Equal(2, Shown(DETAIL + "Privileges/Table").Length);
        Player.Click(DETAIL + "BuyBtn");
        Assert.True(Tipped("Your VIP level is too low."));

        Player.Click(DETAIL + "PreBtn");
        Player.Click(DETAIL + "BuyBtn");
        Assert.True(World.FramesUntil(() => Player.Text(DETAIL + "BuyBtn/Label") == "Bought"));
        Assert.Equal(diamond - 10, KnapsackManager.GetInstance().GetDiamond());
        Assert.Equal(coin + 500, KnapsackManager.GetInstance().GetCoin());
        Player.Click(DETAIL + "BuyBtn");
        Assert.True(Tipped("Already bought."));
        Assert.Equal(diamond - 10, KnapsackManager.GetInstance().GetDiamond());
    }

    [Fact]
    public void AnotherPlayersVipListsTheGoodsWithoutTheBuyersBonusAndOrdersForThem()
    {
        HeroWorld.LogIn();
        const string OTHER = "UIRoot/Camera2D/Anchor/OtherVipPanel/";
        GameObject refer = AssetBundleLoad.Instance.CreateGameObject("OtherVipPanel");
        BaseBehavior.GetControllerObj<Base.OtherVipController>(refer).InitTargetInfo("10002_1", "10002", 1, 1, "Friend");
        Assert.True(World.FramesUntil(() => Shown(OTHER + "Down/Grid").Length == 2));
        Transform good = Shown(OTHER + "Down/Grid")[1];
        Assert.Equal("300 Diamonds", good.Find("Title").GetComponent<UILabel>().text);
        Assert.False(good.Find("Gift").gameObject.activeSelf);
        good.Find("PriceBtn").SendMessage("OnClick");
        Assert.True(World.FramesUntil(() => !Player.Shown(OTHER)));
    }

    [Fact]
    public void PayFormsLeadToTheStoresGoodsAndTheirOrdersAreNeverPaid()
    {
        const string A = "UIRoot/Camera2D/Anchor/";
        HeroWorld.LogIn();
        int diamond = KnapsackManager.GetInstance().GetDiamond();
        AssetBundleLoad.Instance.CreateGameObject("VipPanel");
        Assert.True(World.FramesUntil(() => Goods().Length == 2));
        Player.Click(VIP + "Upper/MoreBtn");
        Assert.Equal("Choose a store", Player.Text(A + "ChoosePayOffersGift/Title"));
        Transform[] stores = Shown(A + "ChoosePayOffersGift/Grid");
        Assert.Equal("p_c_th", stores[0].Find("Icon").GetComponent<UISprite>().spriteName);
        stores[0].SendMessage("OnClick");
        World.Frames(1);
        Assert.False(Player.Shown(A + "ChoosePayOffersGift"));

        const string MORE = A + "BjShopMorePanel/";
        Assert.True(World.FramesUntil(() => Player.Text(MORE + "Down/Grid/Good/Title") == "good_name_p_c_th_1"));
        Assert.Single(Shown(MORE + "Down/Grid"));
        Assert.True(Player.Shown(MORE + "Mai/Mai/Selected"));
        Player.Click(MORE + "Mai/Card");
        Assert.False(Player.Shown(MORE + "Mai/Mai/Selected"));
        Assert.True(Player.Shown(MORE + "Mai/Card/Selected"));
        Shown(MORE + "Down/Grid")[0].Find("BuyBtn").SendMessage("OnClick");
        World.Frames(20);
        Assert.Equal(diamond, KnapsackManager.GetInstance().GetDiamond());

        // The form of the Indonesian builds opens the same shop for the store clicked.
        Base.ChoosePayFormCtrl.Create();
        Player.Click(A + "ChoosePayForm/Grid/p_c_Btn");
        Assert.False(Player.Shown(A + "ChoosePayForm"));
        Assert.True(Player.Shown(A + "BjShopMorePanel"));

        // The Ali/WeChat choice of the home builds sets the way and goes on.
        int asked = 0;
        AliOrWXPayCtrl.Create(() => asked++);
        World.Frames(1);
        Player.Click(A + "ChooseAliOrWxPay/WXBtn");
        Assert.Equal(1, asked);
        Assert.Equal(1, SessionManager.GetInstance().payType);
        Assert.False(Player.Shown(A + "ChooseAliOrWxPay"));
    }

    private const string LUCKY = "UIRoot/Camera2D/Anchor/LuckyNumPanel/";

    private static int LuckyScore()
    {
        Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") != ""));
        return int.Parse(Player.Text(LUCKY + "my_score_val"));
    }

    [Fact]
    public void LuckyNumberPanelShowsTheRanksAndRewardsAndADrawCostsScoresWhileTheyLast()
    {
        Player.LogIn();
        AssetBundleLoad.Instance.CreateGameObject("LuckyNumPanel");
        int score = LuckyScore();
        Transform[] ranks = Shown(LUCKY + "RightGrid");
        Assert.Equal("Ann", ranks[0].Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("1st.", ranks[0].Find("Rank").GetComponent<UILabel>().text);
        Assert.Equal("2-10", Shown(LUCKY + "reward_grid")[1].Find("reward_rank_lab").GetComponent<UILabel>().text);
        Assert.Equal("10 scores", Player.Text(LUCKY + "drawNumCostLab"));

        Player.Click(LUCKY + "DrawNumBtn");
        Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") == (score - 10).ToString()));
        string number = Player.Text(LUCKY + "my_Lucky_num_val");
        Assert.Equal(number, Player.Text(LUCKY + "my_large_num_val"));
        Assert.Contains(Shown(LUCKY + "RightGrid"), t => t.Find("Name").GetComponent<UILabel>().text == "Player" && t.Find("Number").GetComponent<UILabel>().text == number);
        Assert.Equal(number.PadLeft(5, '0'), string.Concat(Enumerable.Range(0, 5).Select(i => Player.Text(LUCKY + "LuckNum" + i + "/num_val_lab"))));

        Player.Click(LUCKY + "ShowLuckyNumBtn");
        Assert.Equal("7", Player.Text(LUCKY + "LuckNumRewardPanel/num_val_lab14"));
        Assert.Equal("20", Player.Text(LUCKY + "LuckNumRewardPanel/RewardPos0/LuckyNumRewardItem/Grid/baseContentItem1/knapsack_item_num_label"));

        // The first draw is the largest yet: restoring it is refused, and so is a draw without scores.
        Player.Click(LUCKY + "RestoreLargeBtn");
        Assert.True(Tipped("The current number is already your largest."));
        score -= 10;
        for (; score >= 10; score -= 10)
        {
            Player.Click(LUCKY + "DrawNumBtn");
            Assert.True(World.FramesUntil(() => Player.Text(LUCKY + "my_score_val") == (score - 10).ToString()));
        }
        Player.Click(LUCKY + "DrawNumBtn");
        Assert.True(Tipped("Not enough scores."));
        Assert.Equal(score.ToString(), Player.Text(LUCKY + "my_score_val"));
    }
}
