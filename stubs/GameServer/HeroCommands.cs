// The stand-in game server's soul-stone and artifact shops (client: Base.EStoneController, by its
// shopType): the stock on sale ("eStoneShop", "artifactShop" of data/hero.json), refreshed free while
// free refreshes are left, then paid within the role's "esCanBuyCount" refreshes; each refresh draws
// the next rows of the pool. The hero's exp from a battle (HeroManager.AddHeroExp): its level by
// the client's GameConfigHeroLevelExp, the main task of reaching a level following it. The
// equipment (client: Game.UI.EquipTrainController): a piece of the bag ("heroEquipments") put on
// the hero's or an eidolon's "suit" (category -> piece) within its level limit, taken off back to
// the bag, raised a level for its GameConfigHeroEquipmentUpgrade cost. Codes chosen: 21131-21133.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int E_STONE_NO_REFRESH = 4603;
    private const int NO_EQUIPMENT = 1333;
    private const int EQUIP_LEVEL_LIMIT = 1334;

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

    // The hero's "exp" is the part within its level, the client's GameConfigHeroLevelExp the totals
    // at each level. The answer gives the exp and, for the main task of level 5 (main_task_1), its
    // value as a task mail.
    private JObject AddHeroExp(JObject profile, int exp, JObject answer)
    {
        JToken hero = profile["hero"];
        int[] totals = Config("GameConfigHeroLevelExp").Where(r => (int)r["heroId"] == (int)hero["heroId"]).OrderBy(r => (int)r["level"]).Select(r => (int)r["exp"]).ToArray();
        int level = (int)hero["level"];
        int total = totals[level - 1] + (int)hero["exp"] + exp;
        while (level < totals.Length && total >= totals[level])
        {
            level++;
        }
        hero["level"] = level;
        hero["exp"] = total - totals[level - 1];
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

    // The suits that hold worn pieces: the hero's and the eidolons'.
    private static IEnumerable<JObject> Suits(JObject profile)
    {
        return new[] { profile["hero"] }.Concat(profile["eidolonInfo"]).Select(r => r["suit"] as JObject).Where(s => s != null);
    }

    private static JToken Piece(JObject profile, string id)
    {
        return profile["heroEquipments"].Concat(Suits(profile).SelectMany(s => s.PropertyValues())).FirstOrDefault(p => (string)p["id"] == id);
    }

    [Command(21131)]
    private JObject PutOnEquipment(JObject fields)
    {
        JObject profile = Profile(fields);
        int roleId = (int?)fields["roleId"] ?? 0;
        JToken role = profile == null ? null : (int)profile["hero"]["heroId"] == roleId ? profile["hero"] : profile["eidolonInfo"].FirstOrDefault(e => (int)e["eidolonId"] == roleId);
        JToken piece = profile?["heroEquipments"].FirstOrDefault(p => (string)p["id"] == (string)fields["equipId"]);
        if (role == null || piece == null)
        {
            return Status(NO_EQUIPMENT);
        }
        JToken config = Config("GameConfigHeroEquipment").First(c => (int)c["type"] == (int)piece["equipmentId"]);
        if ((int)config["levelLimit"] > (int)profile["hero"]["level"])
        {
            return Status(EQUIP_LEVEL_LIMIT);
        }
        JObject suit = (JObject)(role["suit"] ?? (role["suit"] = new JObject()));
        string category = (string)config["category"];
        if (suit[category] != null)
        {
            ((JArray)profile["heroEquipments"]).Add(suit[category]);
        }
        piece.Remove();
        suit[category] = piece;
        return new JObject();
    }

    [Command(21132)]
    private JObject TakeOffEquipment(JObject fields)
    {
        JObject profile = Profile(fields);
        JProperty worn = profile == null ? null : Suits(profile).SelectMany(s => s.Properties()).FirstOrDefault(p => (string)p.Value["id"] == (string)fields["equipId"]);
        if (worn == null)
        {
            return Status(NO_EQUIPMENT);
        }
        ((JArray)profile["heroEquipments"]).Add(worn.Value);
        worn.Remove();
        return new JObject();
    }

    [Command(21133)]
    private JObject UpgradeEquipment(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken piece = profile == null ? null : Piece(profile, (string)fields["equipId"]);
        if (piece == null)
        {
            return Status(NO_EQUIPMENT);
        }
        JToken next = Config("GameConfigHeroEquipmentUpgrade").FirstOrDefault(r => (int)r["equipmentId"] == (int)piece["equipmentId"] && (int)r["level"] == (int)piece["level"] + 1);
        if (next == null)
        {
            return Status(EIDOLON_CANNOT_RAISE);
        }
        JObject answer = Pay(profile, new JObject { { "costInfo", next["costInfo"] }, { "rewardInfo", new JArray() } }, () => piece["level"] = (int)piece["level"] + 1);
        if (answer["sc"] == null)
        {
            answer["heroEquipment"] = piece.DeepClone();
        }
        return answer;
    }
}
