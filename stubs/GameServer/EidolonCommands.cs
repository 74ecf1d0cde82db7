// The stand-in server's eidolon commands (client: Base.EidolonRebirthController), over the role's
// "eidolonInfo" and the rules of "eidolonRules" (data/eidolon.json). Each eidolon keeps what its
// growth took ("spent"): rebirth gives that back with its exp as exp items (largest first, as the
// client counts them) and puts the eidolon back to level 1 and its first star; recycling gives the
// same back and takes the eidolon away. A summon (client: Base.EidolonHandBookItemController) takes
// the eidolon's stones ("summons" of eidolonRules) and makes the eidolon from its first record.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int EIDOLON_REBORN = 21117;
    private const int EIDOLON_RECYCLE = 21126;
    private const int EIDOLON_SUMMON = 21101;
    private const int NO_EIDOLON = 1330;

    private JObject EidolonRecycle(JObject fields, bool reborn)
    {
        JObject profile = Profile(fields);
        JArray ids = fields["eidolonIds"] as JArray;
        if (profile == null || ids == null || ids.Count == 0)
        {
            return Status(BAD_FIELDS);
        }
        JArray owned = (JArray)profile["eidolonInfo"];
        List<JObject> picked = ids.Select(id => owned.Children<JObject>().FirstOrDefault(e => (int)e["eidolonId"] == (int)id)).ToList();
        if (picked.Any(e => e == null))
        {
            return Status(NO_EIDOLON);
        }
        JObject rules = (JObject)state_["eidolonRules"];
        int cost = reborn ? (int)rules["rebornCost"]["num"] * picked.Count : 0;
        int costType = (int)rules["rebornCost"]["type"];
        if (ItemNum(profile, costType) < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, costType, -cost);
        Dictionary<int, int> refund = new Dictionary<int, int>();
        JArray answered = new JArray();
        foreach (JObject eidolon in picked)
        {
            int exp = (int)eidolon["exp"];
            foreach (JProperty item in ((JObject)rules["expItems"]).Properties().OrderByDescending(p => (int)p.Value))
            {
                Add(refund, int.Parse(item.Name), exp / (int)item.Value);
                exp %= (int)item.Value;
            }
            foreach (JToken item in eidolon["spent"])
            {
                Add(refund, (int)item["type"], (int)item["num"]);
            }
            if (reborn)
            {
                eidolon["level"] = 1;
                eidolon["exp"] = 0;
                eidolon["star"] = eidolon["initStar"];
                eidolon["runes"] = new JArray(((JArray)eidolon["runes"]).Select(r => (int)r / 100 * 100 + 1));
                eidolon["battlePropGift"] = new JObject();
                eidolon["spent"] = new JArray();
            }
            else
            {
                eidolon.Remove();
            }
            JObject record = (JObject)eidolon.DeepClone();
            record.Remove("spent");
            answered.Add(record);
        }
        JArray rewards = new JArray();
        foreach (KeyValuePair<int, int> item in refund.Where(i => i.Value > 0))
        {
            AddItem(profile, item.Key, item.Value);
            rewards.Add(new JObject { { "type", item.Key }, { "num", item.Value } });
        }
        return new JObject { { "eidolons", answered }, { "rewardInfo", rewards }, { "costInfo", cost > 0 ? Items(costType, cost) : new JArray() } };
    }

    private static void Add(Dictionary<int, int> items, int type, int num)
    {
        int had;
        items.TryGetValue(type, out had);
        items[type] = had + num;
    }

    [Command(EIDOLON_REBORN)]
    private JObject EidolonReborn(JObject fields)
    {
        return EidolonRecycle(fields, true);
    }

    [Command(EIDOLON_RECYCLE)]
    private JObject EidolonSell(JObject fields)
    {
        return EidolonRecycle(fields, false);
    }

    [Command(EIDOLON_SUMMON)]
    private JObject EidolonSummon(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken summon = state_["eidolonRules"]["summons"][(string)fields["eidolonId"] ?? ""];
        if (profile == null || summon == null || profile["eidolonInfo"].Any(e => (int)e["eidolonId"] == (int)fields["eidolonId"]))
        {
            return Status(BAD_FIELDS);
        }
        JObject eidolon = (JObject)summon["eidolon"].DeepClone();
        JObject answer = Pay(profile, new JObject { { "costInfo", summon["costInfo"] }, { "rewardInfo", new JArray() } },
            () => ((JArray)profile["eidolonInfo"]).Add(eidolon));
        if (answer["sc"] == null)
        {
            answer["eidolon"] = eidolon;
        }
        return answer;
    }
}
