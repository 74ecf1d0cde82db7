// The stand-in game server's soul-stone and artifact shops (client: Base.EStoneController, by its
// shopType): the stock on sale ("eStoneShop", "artifactShop" of data/hero.json), refreshed free while
// free refreshes are left, then paid within the role's "esCanBuyCount" refreshes; each refresh draws
// the next rows of the pool.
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
}
