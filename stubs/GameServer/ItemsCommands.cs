// The stand-in game server's item commands (client: KnapsackManager, RewardManager and
// Base.BuyMoneyPanelController, GiftManager): the role's "knapsack" of {type, num}, its buy counts, and
// the gifts; "gid" is the player's gpId. Profile, ItemNum, AddItem and Items serve other areas too.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int DIAMOND_TYPE = 1002;
    private const int KNAPSACK_SHORT = 1201;
    private const int KNAPSACK_NO_BUY_TIMES = 1202;

    private JObject Profile(JObject fields)
    {
        string gid = (string)fields["gid"];
        JObject role = Roles().Children<JObject>().FirstOrDefault(r => (string)r["gameProfile"]["gpId"] == gid);
        return role == null ? null : (JObject)role["gameProfile"];
    }

    private static int ItemNum(JObject profile, int type)
    {
        JToken item = profile["knapsack"].FirstOrDefault(i => (int)i["type"] == type);
        return item == null ? 0 : (int)item["num"];
    }

    private static void AddItem(JObject profile, int type, int num)
    {
        JToken item = profile["knapsack"].FirstOrDefault(i => (int)i["type"] == type);
        if (item == null)
        {
            ((JArray)profile["knapsack"]).Add(new JObject { { "type", type }, { "num", num } });
        }
        else
        {
            item["num"] = (int)item["num"] + num;
        }
    }

    private static JArray Items(int type, int num)
    {
        return new JArray { new JObject { { "type", type }, { "num", num } } };
    }

    // Buying a currency with diamonds: the "buyXInfo" counts say what the purchase gives and costs;
    // after it, the next of the day's "buySteps" (the last one repeats) gives the next cost and count.
    private JObject BuyCurrency(JObject fields, int type, string infoName)
    {
        JObject profile = Profile(fields);
        if (profile == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject info = (JObject)profile[infoName];
        int cost = (int)info["nextCostNum"];
        int num = (int)info["nextBuyNum"];
        if ((int)info["remainTimes"] <= 0)
        {
            return Status(KNAPSACK_NO_BUY_TIMES);
        }
        if (ItemNum(profile, DIAMOND_TYPE) < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, DIAMOND_TYPE, -cost);
        AddItem(profile, type, num);
        info["curBuyTimes"] = (int)info["curBuyTimes"] + 1;
        info["remainTimes"] = (int)info["remainTimes"] - 1;
        JArray steps = (JArray)state_["buySteps"][infoName];
        JToken next = steps[Math.Min((int)info["curBuyTimes"], steps.Count - 1)];
        info["nextCostNum"] = next["cost"];
        info["nextBuyNum"] = next["num"];
        return new JObject
        {
            { "rewardInfo", Items(type, num) },
            { "costInfo", Items(DIAMOND_TYPE, cost) },
            { infoName, info },
        };
    }

    [Command(21806)]
    private JObject BuyCoin(JObject fields)
    {
        JObject answer = BuyCurrency(fields, COIN_ITEM, "buyCoinInfo");
        if (answer["rewardInfo"] != null)
        {
            answer["coin"] = answer["rewardInfo"][0]["num"];
            answer["coinCrit"] = 1;
        }
        return answer;
    }

    [Command(21804)]
    private JObject BuyPp(JObject fields)
    {
        return BuyCurrency(fields, 1004, "buyPpInfo");
    }

    [Command(21808)]
    private JObject BuyHsc(JObject fields)
    {
        return BuyCurrency(fields, 1006, "buyHscInfo");
    }

    // The player's holiday gifts (GiftManager.PullGift).
    [Command(22020)]
    private JObject Gifts(JObject fields)
    {
        return new JObject { { "gifts", state_["gifts"] } };
    }
}

// The head panel's gift codes (Base.CDKeyController): "cdKeys" of the state gives each code's
// rewards; a role takes a code once (its "usedCdKeys").
public partial class CommandTable
{
    private const int CD_KEY_UNKNOWN = 2601;
    private const int CD_KEY_USED = 2602;

    [Command(20032)]
    private JObject UseCdKey(JObject fields)
    {
        JObject profile = Profile(fields);
        string code = ((string)fields["code"] ?? string.Empty).Trim();
        JToken reward = state_["cdKeys"][code];
        if (profile == null || reward == null)
        {
            return Status(CD_KEY_UNKNOWN);
        }
        if (profile["usedCdKeys"] == null)
        {
            profile["usedCdKeys"] = new JArray();
        }
        JArray used = (JArray)profile["usedCdKeys"];
        if (used.Any(c => (string)c == code))
        {
            return Status(CD_KEY_USED);
        }
        return Pay(profile, new JObject { { "costInfo", new JArray() }, { "rewardInfo", reward } }, () => used.Add(code));
    }
}
