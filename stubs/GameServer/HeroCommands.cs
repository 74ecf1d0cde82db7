// The stand-in game server's soul-stone and artifact shops (client: Base.EStoneController, by its
// shopType): the stock on sale ("eStoneShop", "artifactShop" of data/hero.json), refreshed free while
// free refreshes are left, then paid within the role's "esCanBuyCount" refreshes; each refresh draws
// the next rows of the pool. The hero's exp from a battle (HeroManager.AddHeroExp): its level by
// "heroLevelExp" (data/herostory.json), the main task of reaching a level following it.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int E_STONE_NO_REFRESH = 4603;

    // The shop of the request's shopType (1 soul stones, 2 artifacts), or null.
    private JObject SoulShop(JObject fields)
    {
        string shopType = (string)fields["shopType"];
        return (JObject)state_[shopType == "1" ? "eStoneShop" : shopType == "2" ? "artifactShop" : "-"];
    }

    [Command(22507)]
    private JObject EStoneShop(JObject fields)
    {
        JObject shop = SoulShop(fields);
        if (shop == null)
        {
            return Status(BAD_FIELDS);
        }
        if (!shop["stock"].Any())
        {
            DrawEStones(shop);
        }
        return EStoneAnswer(shop);
    }

    [Command(22508)]
    private JObject EStoneRefresh(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject shop = SoulShop(fields);
        if (profile == null || shop == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject answer;
        if ((int)shop["remainFreeRefreshCount"] > 0)
        {
            shop["remainFreeRefreshCount"] = (int)shop["remainFreeRefreshCount"] - 1;
            shop["lastFreeRecvTime"] = Now();
            answer = new JObject();
        }
        else if ((int)shop["refreshStoreCount"] >= (int)profile["esCanBuyCount"])
        {
            return Status(E_STONE_NO_REFRESH);
        }
        else
        {
            answer = Pay(profile, new JObject { { "costInfo", shop["refreshCost"] }, { "rewardInfo", new JArray() } },
                () => shop["refreshStoreCount"] = (int)shop["refreshStoreCount"] + 1);
            if (answer["sc"] != null)
            {
                return answer;
            }
        }
        DrawEStones(shop);
        answer.Merge(EStoneAnswer(shop));
        return answer;
    }

    private static void DrawEStones(JObject shop)
    {
        JArray pool = (JArray)shop["pool"];
        JArray stock = new JArray();
        for (int i = 0; i < (int)shop["size"]; i++)
        {
            JObject row = (JObject)pool[((int)shop["next"] + i) % pool.Count].DeepClone();
            row["itemIndex"] = i;
            row["isBuy"] = 0;
            stock.Add(row);
        }
        shop["next"] = ((int)shop["next"] + stock.Count) % pool.Count;
        shop["stock"] = stock;
    }

    private static JObject EStoneAnswer(JObject shop)
    {
        return new JObject { { "data", shop["stock"] }, { "refreshStoreCount", shop["refreshStoreCount"] },
            { "remainFreeRefreshCount", shop["remainFreeRefreshCount"] }, { "lastFreeRecvTime", shop["lastFreeRecvTime"] } };
    }

    // The hero's "exp" is the part within its level, "heroLevelExp" the totals at each level. The
    // answer gives the exp and, for the main task of level 5 (main_task_1), its value as a task mail.
    private JObject AddHeroExp(JObject profile, int exp, JObject answer)
    {
        JToken hero = profile["hero"];
        JArray totals = (JArray)state_["heroLevelExp"];
        int level = (int)hero["level"];
        int total = (int)totals[level - 1] + (int)hero["exp"] + exp;
        while (level < totals.Count && total >= (int)totals[level])
        {
            level++;
        }
        hero["level"] = level;
        hero["exp"] = total - (int)totals[level - 1];
        answer["heroExp"] = exp;
        JToken task = profile["mainTask"];
        if (task != null && (int)task["taskId"] == 1)
        {
            task["currentValue"] = level;
            answer["msgs"] = new JArray(new JObject { { "msgId", System.Guid.NewGuid().ToString("N") }, { "type", 3017 }, { "createTime", Now() },
                { "vaildEndTime", Now() + 86400 }, { "content", new JObject { { "mainTask", task.DeepClone() } }.ToString(Newtonsoft.Json.Formatting.None) } });
        }
        return answer;
    }
}
