// The stand-in server's marriage commands: the couple's intimacy and the ring's levels and points,
// over "marriage" of the player's state (data/marriage.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int NO_COUPLE = 9604;
    private const int RING_CANNOT_LEVEL = 9607;

    private JObject Marriage()
    {
        return (JObject)state_["marriage"];
    }

    // MarriageRingPanelCtr, MarriedPanelCtr
    [Command(28116)]
    private JObject CoupleIntimacy(JObject fields)
    {
        if ((int)Marriage()["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        return new JObject { { "coupleIntimacy", Marriage()["intimacy"] } };
    }

    // MarriageRingPanelCtr.OnLevelUp: the next level needs its intimacy and costs its rings (item 3104).
    [Command(28113)]
    private JObject RingLevelUp(JObject fields)
    {
        JObject m = Marriage();
        int next = (int)m["ringLevel"] + 1;
        JArray levels = (JArray)m["ringLevels"];
        if ((int)m["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        if (next >= levels.Count || (int)m["intimacy"] < (int)levels[next]["intimacy"] || (int)m["material"] < (int)levels[next]["cost"])
        {
            return Status(RING_CANNOT_LEVEL);
        }
        int cost = (int)levels[next]["cost"];
        m["ringLevel"] = next;
        m["material"] = (int)m["material"] - cost;
        return new JObject { { "costInfo", new JArray(new JObject { { "type", 3104 }, { "num", cost } }) } };
    }

    // RingPointItemCtr: one remaining point onto the attribute "id"; the points are those of the
    // ring levels reached, less those spent.
    [Command(28114)]
    private JObject RingPointAdd(JObject fields)
    {
        JObject m = Marriage();
        JObject points = (JObject)m["pointMap"];
        int total = 0;
        for (int i = 0; i <= (int)m["ringLevel"]; i++)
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
// of "tasks" has reached its target in the role's dailyTaskInfo), the red packet, the divorce and
// the title.
public partial class CommandTable
{
    private const int TASKS_UNDONE = 9608;

    private JObject Role()
    {
        return (JObject)((JArray)state_["roles"])[0]["gameProfile"];
    }

    [Command(20030)]
    private JObject CoupleAccount(JObject fields)
    {
        return (JObject)Marriage()["coupleAccount"];
    }

    [Command(22611)]
    private JObject CoupleTaskReward(JObject fields)
    {
        JObject m = Marriage();
        if ((int)m["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        foreach (JProperty task in ((JObject)m["tasks"]).Properties())
        {
            JToken info = ((JArray)Role()["dailyTaskInfo"]).FirstOrDefault(t => (string)t["taskId"] == task.Name);
            if ((bool)m["taskReceived"] || info == null || (int)info["dtv"] < (int)task.Value)
            {
                return Status(TASKS_UNDONE);
            }
        }
        m["taskReceived"] = true;
        return new JObject { { "rewardInfo", m["taskReward"] } };
    }

    [Command(28119)]
    private JObject CollectRedPacket(JObject fields)
    {
        int num = (int)Marriage()["redPacket"];
        Marriage()["redPacket"] = 0;
        if (num == 0)
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "num", num }, { "rewardInfo", new JArray(new JObject { { "type", 1002 }, { "num", num } }) } };
    }

    [Command(28117)]
    private JObject Divorce(JObject fields)
    {
        if ((int)Marriage()["couple"] == 0)
        {
            return Status(NO_COUPLE);
        }
        Marriage()["couple"] = 0;
        return new JObject();
    }

    [Command(20029)]
    private JObject TitleType(JObject fields)
    {
        Role()["titleType"] = fields["type"];
        return new JObject();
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
            foreach (JToken id in deal["fashions"])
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
}
