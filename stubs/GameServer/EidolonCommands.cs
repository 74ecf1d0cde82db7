// The stand-in server's eidolon commands (client: Base.EidolonRebirthController), over the role's
// "eidolonInfo" and the rules of "eidolonRules" (data/eidolon.json). Each eidolon keeps what its
// growth took ("spent"): rebirth gives that back with its exp as exp items (largest first, as the
// client counts them) and puts the eidolon back to level 1 and its first star; recycling gives the
// same back and takes the eidolon away. A summon (client: Base.EidolonHandBookItemController) takes
// the eidolon's stones ("summons" of eidolonRules) and makes the eidolon from its first record.
// Promotion (client: Base.PromoteController, by EidolonInfoTipHandler's rules) reads the client's
// config tables (assets/Resources/Config): levelling with the exp potions, the star advance, a rune
// step, a talent level and a skill level, each checked as the client checks it, its cost taken and,
// but for a skill's (the skills stay after a rebirth), kept in "spent". Codes chosen: 21102-21106.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int EIDOLON_REBORN = 21117;
    private const int EIDOLON_RECYCLE = 21126;
    private const int EIDOLON_SUMMON = 21101;
    private const int NO_EIDOLON = 1330;
    private const int EIDOLON_CANNOT_RAISE = 1331;
    private static readonly string[] PROP_NAMES = { "", "attack", "hp", "armor", "magicArmor", "crit", "defyCrit", "hit", "dodge", "speed",
        "castHurtRate", "hurtRate", "PVPCastHurtRate", "PVPHurtRate", "attackRate", "hpRate", "armorRate", "magicArmorRate", "beCureRate", "holyHurt", "holyArmor" };
    private static readonly Dictionary<string, JArray> configs_ = new Dictionary<string, JArray>();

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

    // The exp potions held (eidolonExpTypeInfo, smallest first) that reach the next level, below the
    // highest level and the hero's level; the level follows the exp up to that cap.
    [Command(21102)]
    private JObject EidolonLevelUp(JObject fields)
    {
        return RaiseEidolon(fields, true, (profile, e) =>
        {
            int cap = System.Math.Min((int)Global("eidolonMaxLevel"), (int)profile["hero"]["level"]);
            int? next = LevelExp(e, (int)e["level"] + 1);
            if ((int)e["level"] >= cap || next == null)
            {
                return null;
            }
            JArray cost = new JArray();
            foreach (JToken potion in Global("eidolonExpTypeInfo").Where(p => (int)p["type"] >= 3011 && (int)p["type"] <= 3019).OrderBy(p => (int)p["exp"]))
            {
                int num = 0;
                for (; num < ItemNum(profile, (int)potion["type"]) && (int)e["exp"] < next; num++)
                {
                    e["exp"] = (int)e["exp"] + (int)potion["exp"];
                }
                if (num > 0)
                {
                    cost.Add(Items((int)potion["type"], num)[0]);
                }
            }
            while ((int)e["level"] < cap && LevelExp(e, (int)e["level"] + 1) <= (int)e["exp"])
            {
                e["level"] = (int)e["level"] + 1;
            }
            return (int)e["exp"] < next ? null : cost;
        });
    }

    // The next star (GameConfigEidolonAdvanceStar) from its level limit, for its cost.
    [Command(21103)]
    private JObject EidolonAdvanceStar(JObject fields)
    {
        return RaiseEidolon(fields, true, (profile, e) =>
        {
            JToken step = Config("GameConfigEidolonAdvanceStar").FirstOrDefault(r => (int)r["eidolonId"] == (int)e["eidolonId"] && (int)r["star"] == (int)e["star"] + 1);
            if (step == null || (int)e["level"] < (int)step["levelLimit"] || (int)e["star"] >= (int)Global("eidolonMaxStar"))
            {
                return null;
            }
            e["star"] = (int)e["star"] + 1;
            return (JArray)step["costInfo"].DeepClone();
        });
    }

    // The rune "runeId" to its next step (GameConfigEidolonRuneStep): the level it needs, within the
    // eidolon's rune level, for its coins and items.
    [Command(21104)]
    private JObject EidolonRuneUp(JObject fields)
    {
        int runeId = (int?)fields["runeId"] ?? 0;
        return RaiseEidolon(fields, true, (profile, e) =>
        {
            JToken rune = e["runes"].FirstOrDefault(r => (int)r == runeId);
            JToken step = Config("GameConfigEidolonRuneStep").FirstOrDefault(r => (int)r["id"] == runeId + 1);
            if (rune == null || step == null || (int)e["level"] < (int)step["needLevel"] || runeId / 100 > (int)e["runesLevel"])
            {
                return null;
            }
            rune.Replace(runeId + 1);
            JArray cost = Items(COIN_ITEM, (int)step["costCoin"]);
            cost.Merge(step["runCostInfo"]);
            return cost;
        });
    }

    // The talent "giftType" one level up (GameConfigEidolonGiftProp), as EidolonGiftInfo allows:
    // opened from its slot's star (talentOpenLevel), raised while the eidolon's level is
    // giftPropIntervalLevel above it; the level's first cost.
    [Command(21105)]
    private JObject EidolonGiftUp(JObject fields)
    {
        int type = (int?)fields["giftType"] ?? 0;
        return RaiseEidolon(fields, true, (profile, e) =>
        {
            int slot = Config("GameConfigEidolon").First(c => (int)c["eidolonId"] == (int)e["eidolonId"])["battlePropGift"].Select(t => (int)t).ToList().IndexOf(type);
            if (slot < 0 || type >= PROP_NAMES.Length)
            {
                return null;
            }
            JObject talents = (JObject)(e["battlePropGift"] ?? (e["battlePropGift"] = new JObject()));
            int cur = (int?)talents[PROP_NAMES[type]] ?? 0;
            int level = (int)e["level"];
            bool can = cur == 0 ? (int)e["star"] >= (int)Global("talentOpenLevel")[slot]
                : !(level == (int)Global("eidolonMaxLevel") && cur == level) && level - cur >= (int)Global("giftPropIntervalLevel")[slot] && cur < level;
            JToken next = Config("GameConfigEidolonGiftProp").FirstOrDefault(r => (int)r["propType"] == type && (int)r["level"] == cur + 1);
            if (!can || next == null)
            {
                return null;
            }
            talents[PROP_NAMES[type]] = cur + 1;
            return new JArray(next["costInfo"][0].DeepClone());
        });
    }

    // The skill "skillId" one level up (GameConfigSkillLevel): a skill of the eidolon that levels,
    // from its unlock star, within the levels its eidolon's level allows; the level's cost.
    [Command(21106)]
    private JObject EidolonSkillUp(JObject fields)
    {
        int skillId = (int?)fields["skillId"] ?? 0;
        return RaiseEidolon(fields, false, (profile, e) =>
        {
            JToken config = Config("GameConfigSkill").FirstOrDefault(r => (int)r["id"] == skillId);
            JToken skill = e["skills"].FirstOrDefault(k => (int)k["skillId"] == skillId);
            int lv = (int?)skill?["level"] ?? 0;
            JArray levels = Config("GameConfigSkillLevel");
            JToken next = levels.FirstOrDefault(r => (int)r["skillId"] == skillId && (int)r["level"] == lv + 1);
            if (config == null || !Config("GameConfigEidolon").First(c => (int)c["eidolonId"] == (int)e["eidolonId"])["skills"].Any(k => (int)k == skillId)
                || !(bool)config["haveLvUp"] || (int)e["star"] < (int)config["unlockStar"] || next == null
                || !levels.Any(r => (int)r["skillId"] == skillId && (int)r["needLevel"] <= (int)e["level"] && (int)r["level"] > lv))
            {
                return null;
            }
            if (skill == null)
            {
                ((JArray)e["skills"]).Add(new JObject { { "skillId", skillId }, { "level", lv + 1 } });
            }
            else
            {
                skill["level"] = lv + 1;
            }
            return (JArray)next["cost"].DeepClone();
        });
    }

    // The rows of a client config table (assets/Resources/Config).
    private static JArray Config(string name)
    {
        lock (configs_)
        {
            if (!configs_.ContainsKey(name))
            {
                configs_[name] = (JArray)JObject.Parse(File.ReadAllText(Program.FindResource(Path.Combine("Config", name + ".json"))))["root"];
            }
            return configs_[name];
        }
    }

    // A GameConfigGlobal value, parsed when it holds a list.
    private static JToken Global(string key)
    {
        string value = (string)Config("GameConfigGlobal").First(r => (string)r["key"] == key)["value"];
        return value.StartsWith("[") ? JToken.Parse(value) : new JValue(int.Parse(value));
    }

    // The eidolon's total exp at the start of a level (GameConfigEidolonLevelExp by its quality), or null.
    private static int? LevelExp(JObject eidolon, int level)
    {
        int quality = (int)Config("GameConfigEidolon").First(e => (int)e["eidolonId"] == (int)eidolon["eidolonId"])["quality"];
        return (int?)Config("GameConfigEidolonLevelExp").FirstOrDefault(r => (int)r["eidolonInitStar"] == quality && (int)r["level"] == level)?["exp"];
    }

    // The owned eidolon of the request, raised by grow when the costs are there (grow answers null
    // when the rules refuse, else the costs, which go and, if refunded, are kept in "spent").
    private JObject RaiseEidolon(JObject fields, bool refunded, System.Func<JObject, JObject, JArray> grow)
    {
        JObject profile = Profile(fields);
        JObject eidolon = profile?["eidolonInfo"].Children<JObject>().FirstOrDefault(e => (int)e["eidolonId"] == ((int?)fields["eidolonId"] ?? 0));
        if (eidolon == null)
        {
            return Status(NO_EIDOLON);
        }
        JObject grown = (JObject)eidolon.DeepClone();
        JArray cost = grow(profile, grown);
        if (cost == null)
        {
            return Status(EIDOLON_CANNOT_RAISE);
        }
        JObject answer = Pay(profile, new JObject { { "costInfo", cost }, { "rewardInfo", new JArray() } }, () => eidolon.Replace(grown));
        if (answer["sc"] == null)
        {
            // Exp potions come back from the exp on a rebirth, the rest from "spent".
            foreach (JToken item in cost.Where(c => refunded && state_["eidolonRules"]["expItems"][(string)c["type"]] == null))
            {
                ((JArray)grown["spent"]).Add(item.DeepClone());
            }
            JObject record = (JObject)grown.DeepClone();
            record.Remove("spent");
            answer["eidolon"] = record;
        }
        return answer;
    }
}
