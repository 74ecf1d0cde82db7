// The stand-in game server's item commands (client: KnapsackManager, RewardManager and
// Base.BuyMoneyPanelController): the role's "knapsack" of {type, num} and its buy counts; "gid" is
// the player's gpId. Profile, ItemNum, AddItem and Items serve other areas too.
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

    // Buying a currency with diamonds: the "buyXInfo" counts say what the purchase gives and costs.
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
        JObject answer = BuyCurrency(fields, 1001, "buyCoinInfo");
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
}
