// The stand-in server's marriage commands: the couple's intimacy and the ring's levels and points,
// over "marriage" of the player's state (data/marriage.json) and the role's "marryInfo" (the
// partner "couple", 0 for none, the wedding time, the ring's level and points, the red packets to
// open), which the login brings.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int NO_COUPLE = 9604;
    private const int RING_CANNOT_LEVEL = 9607;
    private const int RING_MATERIAL = 3104;
    private const int PROPOSE_RING = 3103;
    private const int PROPOSER_MARRIED = 9602;

    private JObject Marriage()
    {
        return (JObject)state_["marriage"];
    }

    private JObject MarryInfo()
    {
        return (JObject)Role()["marryInfo"];
    }

    // MarriageRingPanelCtr, MarriedPanelCtr
    [Command(28116)]
    private JObject CoupleIntimacy(JObject fields)
    {
        if ((int)MarryInfo()["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        return new JObject { { "coupleIntimacy", Marriage()["intimacy"] } };
    }

    // MarriageRingPanelCtr.OnLevelUp: the next level needs its intimacy and costs its rings (item
    // 3104 of the knapsack).
    [Command(28113)]
    private JObject RingLevelUp(JObject fields)
    {
        JObject m = Marriage();
        JObject profile = Profile(fields);
        int next = (int)MarryInfo()["ringLevel"] + 1;
        JArray levels = (JArray)m["ringLevels"];
        if ((int)MarryInfo()["couple"] == 0 || profile == null)
        {
            return Status(NO_COUPLE);
        }
        if (next >= levels.Count || (int)m["intimacy"] < (int)levels[next]["intimacy"] || ItemNum(profile, RING_MATERIAL) < (int)levels[next]["cost"])
        {
            return Status(RING_CANNOT_LEVEL);
        }
        int cost = (int)levels[next]["cost"];
        MarryInfo()["ringLevel"] = next;
        AddItem(profile, RING_MATERIAL, -cost);
        return new JObject { { "costInfo", Items(RING_MATERIAL, cost) } };
    }

    // MarriageRingPanelCtr.Reset: the points spent come back for "resetCost".
    [Command(28115)]
    private JObject RingPointReset(JObject fields)
    {
        JObject profile = Profile(fields);
        if ((int)MarryInfo()["couple"] == 0 || profile == null)
        {
            return Status(NO_COUPLE);
        }
        return Pay(profile, new JObject { { "costInfo", Marriage()["resetCost"] }, { "rewardInfo", new JArray() } }, () => MarryInfo()["pointMap"] = new JObject());
    }

    // RingPointItemCtr: one remaining point onto the attribute "id"; the points are those of the
    // ring levels reached, less those spent.
    [Command(28114)]
    private JObject RingPointAdd(JObject fields)
    {
        JObject m = Marriage();
        JObject points = (JObject)MarryInfo()["pointMap"];
        int total = 0;
        for (int i = 0; i <= (int)MarryInfo()["ringLevel"]; i++)
        {
            total += (int)m["ringLevels"][i]["points"];
        }
        foreach (JProperty p in points.Properties())
        {
            total -= (int)p.Value;
        }
        string id = (string)fields["id"];
        if (total <= 0 || id == null)
        {
            return Status(RING_CANNOT_LEVEL);
        }
        points[id] = ((int?)points[id] ?? 0) + 1;
        return new JObject();
    }
}

// The married panel: the partner's account, the couple tasks' reward (once a day, when every task
// of "tasks" has reached its target in the role's dailyTaskInfo; the role's "coupleTaskRecv" 1 once
// taken), the red packet, the divorce and the title.
public partial class CommandTable
{
    private const int TASKS_UNDONE = 9608;
    private const int RED_PACKET_LIMIT = 9609;

    private JObject Role()
    {
        return (JObject)((JArray)state_["roles"])[0]["gameProfile"];
    }

    // The account of the player asked for: only the current partner's ("couple") is answered, from
    // "coupleAccounts" by gpId.
    [Command(20030)]
    private JObject CoupleAccount(JObject fields)
    {
        string gpId = (string)fields["targetGpId"];
        return gpId == (string)MarryInfo()["couple"] ? (JObject)Marriage()["coupleAccounts"][gpId] : Status(NO_COUPLE);
    }

    [Command(22611)]
    private JObject CoupleTaskReward(JObject fields)
    {
        JObject m = Marriage();
        if ((int)MarryInfo()["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        foreach (JProperty task in ((JObject)m["tasks"]).Properties())
        {
            JToken info = ((JArray)Role()["dailyTaskInfo"]).FirstOrDefault(t => (string)t["taskId"] == task.Name);
            if (((int?)Role()["coupleTaskRecv"] ?? 0) == 1 || info == null || (int)info["dtv"] < (int)task.Value)
            {
                return Status(TASKS_UNDONE);
            }
        }
        return Pay(Role(), Deal(m["taskReward"], 0), () => Role()["coupleTaskRecv"] = 1);
    }

    // Opens the red packets received: each gives "redPacket" diamonds.
    [Command(28119)]
    private JObject CollectRedPacket(JObject fields)
    {
        JArray packets = (JArray)MarryInfo()["recvGiftList"];
        int num = packets.Count * (int)Marriage()["redPacket"];
        if (num == 0)
        {
            return Status(BAD_FIELDS);
        }
        JObject answer = Pay(Role(), Deal(Items(DIAMOND_TYPE, num), 0), () => packets.RemoveAll());
        answer["num"] = num;
        return answer;
    }

    [Command(28117)]
    private JObject Divorce(JObject fields)
    {
        if ((int)MarryInfo()["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        MarryInfo()["couple"] = 0;
        Role()["coupleName"] = "";
        return new JObject();
    }

    // The title under the name (0 the guild, 1 the partner), kept in the role's profile.
    [Command(20029)]
    private JObject TitleType(JObject fields)
    {
        JObject profile = Profile(fields);
        int type = (int?)fields["type"] ?? -1;
        if (profile == null || type < 0 || type > 1)
        {
            return Status(BAD_FIELDS);
        }
        profile["titleType"] = type;
        return new JObject();
    }

    // RedPacketCtr: a red packet to the partner costs "redPacketCost", at most
    // "redPacketWeeklyLimit" a week (the role's "weeklyMoneyGiftCount").
    [Command(28118)]
    private JObject SendRedPacket(JObject fields)
    {
        JObject m = Marriage();
        JObject profile = Profile(fields);
        if (profile == null || (int)MarryInfo()["couple"] == 0 || ((int?)fields["targetGpId"] ?? 0) != (int)MarryInfo()["couple"])
        {
            return Status(NO_COUPLE);
        }
        int sent = (int?)profile["weeklyMoneyGiftCount"] ?? 0;
        if (sent >= (int)m["redPacketWeeklyLimit"])
        {
            return Status(RED_PACKET_LIMIT);
        }
        return Pay(profile, new JObject { { "costInfo", m["redPacketCost"] }, { "rewardInfo", new JArray() } }, () => profile["weeklyMoneyGiftCount"] = sent + 1);
    }
    // BuyFashionPanelCtr: "isBuyCouple" picks the deal (0 single, 1 couple); the outfits bought join
    // the role's "fashionInfo".
    [Command(28121)]
    private JObject BuyMarryFashion(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken deal = Marriage()["fashionDeals"][(int)fields["isBuyCouple"]];
        JObject answer = Pay(profile, deal, () =>
        {
            foreach (JToken id in deal["fashions"].Where(i => !profile["fashionInfo"].Any(f => (int)f["id"] == (int)i)))
            {
                ((JArray)profile["fashionInfo"]).Add(new JObject { { "id", id }, { "type", 1 }, { "level", 1 } });
            }
        });
        if (answer["sc"] == null)
        {
            answer["fashions"] = deal["fashions"];
        }
        return answer;
    }

    // Base.ProposePanelCtr: a proposal to a friend costs a proposal ring (item 3103). The friend
    // answers at once as the server holds it: one without a partner ("couple") accepts, and the
    // answer comes to the proposer as a 3022 notice.
    [Command(28111)]
    private JObject Propose(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken friend = FindByGpId((JArray)Social()["friends"], (int?)fields["targetGpId"] ?? 0);
        if (profile == null || friend == null || (int)MarryInfo()["couple"] != 0)
        {
            return Status(PROPOSER_MARRIED);
        }
        JObject answer = Pay(profile, new JObject { { "costInfo", Items(PROPOSE_RING, 1) }, { "rewardInfo", new JArray() } }, () => { });
        if (answer["sc"] != null)
        {
            return answer;
        }
        bool accept = ((int?)friend["couple"] ?? 0) == 0;
        if (accept)
        {
            MarryInfo()["couple"] = friend["gpId"];
            MarryInfo()["marryTime"] = Now();
            Marriage()["intimacy"] = 0;
            friend["couple"] = profile["gpId"];
            profile["coupleName"] = friend["name"];
        }
        JObject content = new JObject { { "isAccept", accept ? 1 : 0 }, { "fromGpId", friend["gpId"] }, { "fromName", friend["name"] },
            { "fromIcon", friend["icon"] }, { "fromLevel", friend["level"] } };
        answer["msgs"] = new JArray(new JObject { { "msgId", System.Guid.NewGuid().ToString("N") }, { "type", 3022 }, { "createTime", Now() },
            { "vaildEndTime", Now() + 86400 }, { "content", content.ToString(Newtonsoft.Json.Formatting.None) } });
        return answer;
    }

    // Base.FashionDetailView.OnRecycle: an owned costume leaves "fashionInfo" for what its levels
    // cost ("fashionLevelCosts", by level from 1; diamonds are not given back) and the costume
    // item.
    [Command(28122)]
    private JObject RecycleFashion(JObject fields)
    {
        JObject profile = Profile(fields);
        string id = (string)fields["id"] ?? "";
        JToken fashion = profile == null ? null : profile["fashionInfo"].FirstOrDefault(f => (string)f["id"] == id);
        JToken costs = Marriage()["fashionLevelCosts"][id];
        if (fashion == null || costs == null)
        {
            return Status(BAD_FIELDS);
        }
        JArray reward = new JArray(costs.Take((int)fashion["level"]).SelectMany(c => c).Where(c => (int)c["type"] != DIAMOND_TYPE));
        reward.Add(new JObject { { "type", fashion["id"] }, { "num", 1 } });
        return Pay(profile, new JObject { { "costInfo", new JArray() }, { "rewardInfo", reward } }, () => fashion.Remove());
    }
}
