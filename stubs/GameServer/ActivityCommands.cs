// The stand-in server's activity commands: the festival exchange, over "festival" of the player's
// state (data/activity.json): its end time, the exchanges (as the client's GameConfigFestivalExchange),
// the festival items held and the uses so far.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int EXCHANGE_USED_UP = 2301;    // EventErrorType.IS_ENOUTH
    private const int FESTIVAL_ITEMS_SHORT = 2302;

    private JObject Festival()
    {
        return (JObject)state_["festival"];
    }

    // ActivityDataManager.RequestExchangeData (CommandType.CMD_FESTIVAL_EXCHANGE_INFO)
    [Command(23026)]
    private JObject FestivalExchangeInfo(JObject fields)
    {
        JArray infos = new JArray();
        foreach (JProperty used in ((JObject)Festival()["used"]).Properties())
        {
            infos.Add(new JObject { { "id", int.Parse(used.Name) }, { "count", used.Value } });
        }
        return new JObject { { "endTime", Festival()["endTime"] }, { "exchangeInfo", infos } };
    }

    // FestivalExchangeItemController (CommandType.CMD_FESTIVAL_EXCHANGE): one use of exchange "id".
    [Command(23022)]
    private JObject FestivalExchange(JObject fields)
    {
        string id = (string)fields["id"];
        JObject exchange = null;
        foreach (JObject e in (JArray)Festival()["exchanges"])
        {
            exchange = (string)e["id"] == id ? e : exchange;
        }
        if (exchange == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject used = (JObject)Festival()["used"];
        JObject items = (JObject)Festival()["items"];
        JObject cost = (JObject)exchange["costInfo"][0];
        if (((int?)used[id] ?? 0) >= (int)exchange["limite"])
        {
            return Status(EXCHANGE_USED_UP);
        }
        if (((int?)items[(string)cost["type"]] ?? 0) < (int)cost["num"])
        {
            return Status(FESTIVAL_ITEMS_SHORT);
        }
        used[id] = ((int?)used[id] ?? 0) + 1;
        items[(string)cost["type"]] = (int)items[(string)cost["type"]] - (int)cost["num"];
        return new JObject { { "rewardInfo", exchange["rewardInfo"] }, { "costInfo", exchange["costInfo"] } };
    }
}

// The timed events (as ActivityEventData reads them, over "events" of the state) with the open
// themed activities, the period of the time-limit warrior event, and the all-players purchase count.
public partial class CommandTable
{
    // ActivityDataManager.RequestActivityList (CommandType.CMD_ACTIVITY_LIST); the themed (summer)
    // activities held in the state are the open ones.
    [Command(23024)]
    private JObject ActivityList(JObject fields)
    {
        JArray open = new JArray(((JObject)state_["summer"]).Properties().Select(p => int.Parse(p.Name)));
        return new JObject { { "events", state_["events"] }, { "openActIds", open }, { "neeBeginTime", state_["warrior"]["begin"] }, { "neeEndTime", state_["warrior"]["end"] } };
    }

    // ActivityExtraInfo: how many bought the all-players pack, and the tiers taken.
    [Command(21816)]
    private JObject EveryBodyBuy(JObject fields)
    {
        return new JObject { { "buyCount", state_["everyBodyBuy"]["count"] }, { "receJa", state_["everyBodyBuy"]["received"] } };
    }
}

// The spending ranking (ConsumptionRankActCtr, CommandGame.ConsumptionSummer2015), over
// "consumptionRank" of the state: the reward targets and the ranks by diamonds spent.
public partial class CommandTable
{
    [Command(23031)]
    private JObject ConsumptionRank(JObject fields)
    {
        JObject rank = (JObject)state_["consumptionRank"];
        if ((int?)fields["eventId"] != (int)rank["eventId"])
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "eventJo", new JObject { { "endTime", rank["endTime"] }, { "rank", rank["myRank"] }, { "targets", rank["targets"] }, { "ranks", rank["ranks"] } } } };
    }
}

// The newcomer (NP) activity over "np" of the state: the task values, the tasks and all-task
// rewards taken, and the rows of the client's GameConfigNewPlayerTask(Reward) the claims check.
public partial class CommandTable
{
    private const int NP_TASK_NOT_DONE = 2711;

    private JObject Np()
    {
        return (JObject)state_["np"];
    }

    // ActivityDataManager.UpdateNPData (CommandType.CMD_NP_ACTIVITY_INFO)
    [Command(27100)]
    private JObject NpInfo(JObject fields)
    {
        JObject np = Np();
        JArray schedule = new JArray();
        foreach (JProperty value in ((JObject)np["values"]).Properties())
        {
            schedule.Add(new JObject { { "achieveTaskId", int.Parse(value.Name) }, { "currentValue", value.Value } });
        }
        JArray shopInfo = new JArray();
        foreach (JProperty bought in ((JObject)state_["npShop"]["bought"]).Properties())
        {
            shopInfo.Add(new JObject { { "id", int.Parse(bought.Name) }, { "count", bought.Value } });
        }
        return new JObject { { "scheduleInfo", schedule }, { "recieveInfo", np["received"] }, { "numRewardRecieveInfo", np["rewardsReceived"] },
            { "endTime", np["endTime"] }, { "halfMonthEndTime", np["halfMonthEndTime"] }, { "shopInfo", shopInfo } };
    }

    // ActivityNPTaskContentController.OnClickReceiveBtn: task "id" once its value reaches the target.
    [Command(27101)]
    private JObject NpTaskReceive(JObject fields)
    {
        JObject np = Np();
        JToken task = np["tasks"][(string)fields["id"] ?? ""];
        if (task == null)
        {
            return Status(BAD_FIELDS);
        }
        JArray received = (JArray)np["received"];
        if (received.Any(r => (int)r == (int)fields["id"]) || ((int?)np["values"][(string)task["taskId"]] ?? 0) < (int)task["targetValue"])
        {
            return Status(NP_TASK_NOT_DONE);
        }
        received.Add((int)fields["id"]);
        return new JObject { { "rewardInfo", task["rewardInfo"] } };
    }

    // SevenDayAllRewardPanelController.OnReceive: every all-task reward reached and not taken yet.
    [Command(27102)]
    private JObject NpAllRewardReceive(JObject fields)
    {
        JObject np = Np();
        JArray taken = (JArray)np["rewardsReceived"];
        JArray items = new JArray();
        foreach (JObject reward in (JArray)np["rewards"])
        {
            if (((JArray)np["received"]).Count >= (int)reward["targetNum"] && !taken.Any(t => (int)t == (int)reward["id"]))
            {
                taken.Add(reward["id"]);
                foreach (JToken item in (JArray)reward["rewardInfo"])
                {
                    items.Add(item);
                }
            }
        }
        return new JObject { { "rewardInfo", items } };
    }
}

// The summer act's events over "summer" of the state, by eventId: the grow bag (4: bought or not,
// its day targets), the supper bag (5: its goods, bought through the shop's order 302) and the
// souls box (6).
public partial class CommandTable
{
    private const int GROW_BAG_NOT_BOUGHT = 2312;

    // SummerGrowBagContentCtrl / SummerSupperBagContentCtrl / SummerSoulsBoxContentCtrl.RequestEventData
    [Command(23012)]
    private JObject SummerEvent(JObject fields)
    {
        JToken eventJo = state_["summer"][(string)fields["eventId"] ?? ""];
        return eventJo == null ? Status(BAD_FIELDS) : new JObject { { "eventJo", eventJo } };
    }

    // The grow bag: "isBuy" 1 buys it (day 1 becomes claimable), 0 claims day "targetIndex".
    [Command(23013)]
    private JObject SummerEventAct(JObject fields)
    {
        JObject bag = (JObject)state_["summer"]["4"];
        if ((int?)fields["eventId"] != 4)
        {
            return Status(BAD_FIELDS);
        }
        JArray targets = (JArray)bag["targets"];
        if ((int?)fields["isBuy"] == 1)
        {
            bag["buyTime"] = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            targets[0]["receiveState"] = 1;
            return new JObject();
        }
        JToken target = targets.FirstOrDefault(t => (int)t["targetIndex"] == ((int?)fields["targetIndex"] ?? 0));
        if ((long)bag["buyTime"] == 0 || target == null || (int)target["receiveState"] != 1)
        {
            return Status(GROW_BAG_NOT_BOUGHT);
        }
        target["receiveState"] = 2;
        return new JObject { { "rewardInfo", target["rewardInfo"] } };
    }
}
