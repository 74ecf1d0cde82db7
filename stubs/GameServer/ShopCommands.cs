// The stand-in game server's shop commands (client: Base.VipController, Base.GoodItemController,
// Base.BjShopMoreController, Base.VipDetailController, Base.OffersGiftPanelController): the goods on
// sale ("goods", or "storeGoods" of a third-party store, in data/shop.json), the orders taken, the
// VIP level gift bags ("vipGifts") and the offers gifts ("promotion"). An order is only taken: the
// billing stand-in never pays, so no order is ever fulfilled.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const string MAIN_STORE = "play";

    // The goods of the store asked for: the game's own store ("play", or none named) sells
    // "goods", another store its "storeGoods" (nothing when it has none).
    private JToken StoreGoods(JObject fields)
    {
        string storeId = (string)fields["storeId"] ?? MAIN_STORE;
        return storeId == MAIN_STORE ? state_["goods"] : state_["storeGoods"][storeId] ?? new JArray();
    }

    [Command(301)]
    private JObject ShopGoods(JObject fields)
    {
        return new JObject { { "goods", StoreGoods(fields) } };
    }

    // "orderNo" for the good; the platform's payment takes it from there.
    [Command(302)]
    private JObject ShopOrder(JObject fields)
    {
        JToken good = StoreGoods(fields).FirstOrDefault(g => (int)g["id"] == ((int?)fields["goodId"] ?? 0));
        string buyer = (string)fields["loginId"] ?? (string)fields["gpId"];
        if (good == null || string.IsNullOrEmpty(buyer))
        {
            return Status(BAD_FIELDS);
        }
        JArray orders = (JArray)state_["orders"];
        string orderNo = "order_" + (orders.Count + 1);
        orders.Add(new JObject { { "orderNo", orderNo }, { "goodId", good["id"] }, { "loginId", buyer }, { "paid", false } });
        return new JObject { { "orderNo", orderNo } };
    }

    // Buys the gift bag of a VIP level reached and not bought yet.
    [Command(21807)]
    private JObject BuyVipGift(JObject fields)
    {
        JObject profile = Profile(fields);
        int level = (int?)fields["buyVipLevel"] ?? -1;
        JToken gift = state_["vipGifts"].FirstOrDefault(g => (int)g["level"] == level);
        if (profile == null || gift == null || level > (int)profile["vipLevel"] || profile["buyGiftList"].Any(l => (int)l == level))
        {
            return Status(BAD_FIELDS);
        }
        return Pay(profile, gift, () => ((JArray)profile["buyGiftList"]).Add(level));
    }

    // Takes the "costInfo" of a deal and gives its "rewardInfo", when the role has the cost.
    private JObject Pay(JObject profile, JToken deal, System.Action done)
    {
        if (deal["costInfo"].Any(c => ItemNum(profile, (int)c["type"]) < (int)c["num"]))
        {
            return Status(KNAPSACK_SHORT);
        }
        foreach (JToken c in deal["costInfo"])
        {
            AddItem(profile, (int)c["type"], -(int)c["num"]);
        }
        foreach (JToken r in deal["rewardInfo"])
        {
            AddItem(profile, (int)r["type"], (int)r["num"]);
        }
        done();
        return new JObject { { "rewardInfo", deal["rewardInfo"] }, { "costInfo", deal["costInfo"] } };
    }

    [Command(22510)]
    private JObject OffersGiftInfo(JObject fields)
    {
        return new JObject { { "promotionInfo", state_["promotion"] } };
    }

    // Buys an offers gift paid in diamonds (promotionType 0) by its good type, within its limit.
    [Command(22511)]
    private JObject BuyOffersGift(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken item = state_["promotion"]["items"].FirstOrDefault(i => (int)i["promotionType"] == 0 && (int)i["goodType"] == ((int?)fields["goodType"] ?? -1));
        if (profile == null || item == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((int)item["limitCount"] > 0 && (int)item["boughtCount"] >= (int)item["limitCount"])
        {
            return Status(OFFERS_GIFT_SOLD_OUT);
        }
        JObject deal = new JObject { { "rewardInfo", item["rewardInfo"] }, { "costInfo", Items(DIAMOND_TYPE, (int)item["promotionMoney"]) } };
        return Pay(profile, deal, () => item["boughtCount"] = (int)item["boughtCount"] + 1);
    }

    private const int OFFERS_GIFT_SOLD_OUT = 1401;
}

// The lucky number event (Base.LuckyNumPanelController, CommandType.CMD_ACTIVITY_NUMB[_INFO]) over
// "luckyNum" of the state: a draw costs scores and gives a new five-digit number, a restore sets
// the current number back to the role's largest; roles rank by their current number.
public partial class CommandTable
{
    private static readonly System.Random luckyDraw_ = new System.Random();

    [Command(23021)]
    private JObject LuckyNumInfo(JObject fields)
    {
        JObject lucky = (JObject)state_["luckyNum"];
        JObject mine = LuckyPlayer(lucky, fields);
        if ((int?)fields["eventId"] != (int)lucky["eventId"] || mine == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject profile = Profile(fields);
        var ranks = lucky["ranks"].Select(r => new { name = (string)r["name"], num = (int)r["number"], me = false }).ToList();
        if ((string)mine["curNumber"] != "")
        {
            ranks.Add(new { name = profile == null ? "" : (string)profile["name"], num = (int)mine["curNumber"], me = true });
        }
        ranks = ranks.OrderByDescending(r => r.num).ToList();
        JObject eventJo = new JObject();
        foreach (string key in new[] { "beginTime", "endTime", "jobTimeHour", "jobTimeMin", "perCostScores", "setMaxCostScores", "luckyNumber", "targets", "luckyTargets" })
        {
            eventJo[key] = lucky[key];
        }
        eventJo["scores"] = mine["scores"];
        eventJo["curNumber"] = mine["curNumber"];
        eventJo["maxNumber"] = mine["maxNumber"];
        eventJo["rank"] = ranks.FindIndex(r => r.me) < 0 ? -1 : ranks.FindIndex(r => r.me) + 1;
        eventJo["ranks"] = new JArray(ranks.Select(r => new JObject { { "name", r.name }, { "score", r.num.ToString() } }));
        return new JObject { { "eventJo", eventJo } };
    }

    // The player's lucky number state; a player who has drawn nothing yet starts with no scores.
    private JObject LuckyPlayer(JObject lucky, JObject fields)
    {
        string gid = (string)fields["gid"] ?? "";
        if (lucky["players"][gid] == null && Profile(fields) != null)
        {
            lucky["players"][gid] = new JObject { { "scores", 0 }, { "curNumber", "" }, { "maxNumber", 0 } };
        }
        return (JObject)lucky["players"][gid];
    }

    [Command(23020)]
    private JObject LuckyNumDraw(JObject fields)
    {
        JObject lucky = (JObject)state_["luckyNum"];
        JObject mine = LuckyPlayer(lucky, fields);
        bool restore = (int?)fields["isSetMaxNumber"] == 1;
        int cost = (int)lucky[restore ? "setMaxCostScores" : "perCostScores"];
        if ((int?)fields["eventId"] != (int)lucky["eventId"] || mine == null || (restore && (string)mine["curNumber"] == ""))
        {
            return Status(BAD_FIELDS);
        }
        if ((int)mine["scores"] < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        mine["scores"] = (int)mine["scores"] - cost;
        int number = restore ? (int)mine["maxNumber"] : luckyDraw_.Next(100000);
        mine["curNumber"] = number.ToString();
        mine["maxNumber"] = System.Math.Max((int)mine["maxNumber"], number);
        return LuckyNumInfo(fields);
    }
}

// The gift stores (client: Base.DailyGBStoreItemController, Base.DailyMallStoreItemController,
// Base.HSstoreItemController, Base.StoreItemController): the VIP daily bags ("dailyGiftBags" of the
// role's "dailyGiftStoreIndex", one a day each, up to the role's VIP level), the mall gifts
// ("mallGifts": each further one of a day at the next price, up to the count of the role's VIP
// level, 0 = no limit) and a store row bought by shop type and index: the daily-limited rows of
// "hsStores", else the soul-stone stock (once each).
public partial class CommandTable
{
    private const int STORE_SOLD_OUT = 1402;

    [Command(21812)]
    private JObject BuyDailyGiftBag(JObject fields)
    {
        JObject profile = Profile(fields);
        int level = (int?)fields["buyVipLevel"] ?? -1;
        JToken bag = state_["dailyGiftBags"].FirstOrDefault(b => (int)b["vipLevel"] == level && (int)b["index"] == ((int?)fields["index"] ?? -1));
        if (profile == null || bag == null || level > (int)profile["vipLevel"] || (int)bag["index"] != (int)profile["dailyGiftStoreIndex"])
        {
            return Status(BAD_FIELDS);
        }
        if (profile["hasBuyDayGiftBagLevel"].Any(l => (int)l == level))
        {
            return Status(STORE_SOLD_OUT);
        }
        return Pay(profile, bag, () => ((JArray)profile["hasBuyDayGiftBagLevel"]).Add(level));
    }

    [Command(22504)]
    private JObject BuyMallGift(JObject fields)
    {
        JObject profile = Profile(fields);
        int num = (int?)fields["buyNum"] ?? 0;
        JToken gift = state_["mallGifts"].FirstOrDefault(g => (int)g["index"] == ((int?)fields["id"] ?? -1));
        if (profile == null || gift == null || num < 1)
        {
            return Status(BAD_FIELDS);
        }
        JArray counts = (JArray)profile["mallBuyCountList"];
        JToken count = counts.FirstOrDefault(c => (int)c["index"] == (int)gift["index"]);
        int bought = count == null ? 0 : (int)count["count"];
        int[] limits = gift["vipCount"].Select(c => (int)c).ToArray();
        int vip = (int)profile["vipLevel"];
        int limit = vip < limits.Length ? limits[vip] : limits.DefaultIfEmpty(0).Max();
        if (limit > 0 && bought + num > limit)
        {
            return Status(STORE_SOLD_OUT);
        }
        int[] prices = gift["currency"].Select(c => (int)c).ToArray();
        int cost = Enumerable.Range(bought, num).Sum(i => prices[System.Math.Min(i, prices.Length - 1)]);
        JObject deal = new JObject { { "costInfo", Items((int)gift["currencyType"], cost) },
            { "rewardInfo", new JArray(gift["rewardInfo"].Select(r => new JObject { { "type", r["type"] }, { "num", (int)r["num"] * num } })) } };
        return Pay(profile, deal, () =>
        {
            if (count == null)
            {
                counts.Add(new JObject { { "index", gift["index"] }, { "count", num } });
            }
            else
            {
                count["count"] = bought + num;
            }
        });
    }

    // Base.GiftStorePanelController: the daily-limited rows of a store, with today's purchases.
    [Command(22502)]
    private JObject StoreRows(JObject fields)
    {
        return new JObject { { "items", state_["hsStores"][(string)fields["shopType"] ?? ""] ?? new JArray() } };
    }

    [Command(22503)]
    private JObject BuyStoreRow(JObject fields)
    {
        JObject profile = Profile(fields);
        int index;
        JToken rows = state_["hsStores"][(string)fields["shopType"] ?? ""];
        if (profile == null || !int.TryParse((string)fields["itemIndex"], out index))
        {
            return Status(BAD_FIELDS);
        }
        if (rows == null)
        {
            rows = SoulShop(fields) == null ? new JArray() : SoulShop(fields)["stock"];
        }
        JToken row = rows.FirstOrDefault(r => (int)r["itemIndex"] == index);
        if (row == null)
        {
            return Status(BAD_FIELDS);
        }
        bool limited = row["dailyBuyCount"] != null;
        if (limited ? (int)row["hasBuyCount"] >= (int)row["dailyBuyCount"] : (int)row["isBuy"] != 0)
        {
            return Status(STORE_SOLD_OUT);
        }
        JObject deal = new JObject { { "costInfo", Items((int)row["currencyType"], (int)row["currency"]) }, { "rewardInfo", Items((int)row["type"], (int)row["num"]) } };
        return Pay(profile, deal, () =>
        {
            if (limited)
            {
                row["hasBuyCount"] = (int)row["hasBuyCount"] + 1;
            }
            else
            {
                row["isBuy"] = 1;
            }
        });
    }
}
