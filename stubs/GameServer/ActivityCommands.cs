// The stand-in server's activity commands: the festival exchange, over "festival" of the player's
// state (data/activity.json): its end time, the exchanges (as the client's GameConfigFestivalExchange)
// and the uses so far; the festival items (firecrackers 3061, fireworks 3062) are the role's knapsack.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int EXCHANGE_USED_UP = 2301;    // EventErrorType.IS_ENOUTH
    private const int ACTIVITY_NOT_REACHED = 2303;
    private const int ACTIVITY_NOT_TIME = 2304;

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
        JObject profile = Profile(fields);
        if (profile == null || ((int?)used[id] ?? 0) >= (int)exchange["limite"])
        {
            return Status(profile == null ? BAD_FIELDS : EXCHANGE_USED_UP);
        }
        return Pay(profile, exchange, () => used[id] = ((int?)used[id] ?? 0) + 1);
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
        if ((long)state_["consumptionRank"]["endTime"] > Now())
        {
            open.Add(state_["consumptionRank"]["eventId"]);
        }
        return new JObject { { "events", state_["events"] }, { "openActIds", open }, { "neeId", state_["warrior"]["id"] },
            { "neeBeginTime", state_["warrior"]["begin"] }, { "neeEndTime", state_["warrior"]["end"] } };
    }

    // ActivityBaseContentController.OnClickReceive (CommandType.CMD_ACTIVITY_RECEIVE): target
    // "targetIndex" of event "eventId", once the event's value reaches it ("a-b" a range, b 0 for
    // none above), not taken yet, within the event's claim time (receiveType 0: the whole event,
    // else after its end).
    [Command(23025)]
    private JObject ActivityReceive(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken ev = state_["events"].FirstOrDefault(e => (int)e["eventId"] == ((int?)fields["eventId"] ?? -1));
        JToken target = ev == null ? null : ev["targets"].FirstOrDefault(t => (int)t["targetIndex"] == ((int?)fields["targetIndex"] ?? -1));
        if (profile == null || target == null)
        {
            return Status(BAD_FIELDS);
        }
        JArray received = (JArray)ev["receivedIndexs"];
        long from = (int)ev["receiveType"] == 0 ? (long)ev["beginTime"] : (long)ev["endEventTime"];
        if (!Reached((string)ev["value"], (string)target["targetValue"]) || received.Any(r => (int)r == (int)target["targetIndex"]))
        {
            return Status(ACTIVITY_NOT_REACHED);
        }
        if (Now() < from || Now() > (long)ev["endTime"])
        {
            return Status(ACTIVITY_NOT_TIME);
        }
        return Pay(profile, Deal(target["rewardInfo"], 0), () => received.Add(target["targetIndex"]));
    }

    private static bool Reached(string value, string target)
    {
        int have;
        int.TryParse(value, out have);
        string[] range = target.Split('-');
        int high = range.Length > 1 ? int.Parse(range[1]) : 0;
        return have >= 0 && have >= int.Parse(range[0]) && (high == 0 || have <= high);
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
        return Pay(Profile(fields), Deal(task["rewardInfo"], 0), () => received.Add((int)fields["id"]));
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
        return Pay(Profile(fields), Deal(items, 0), () => { });
    }
}

// The summer act's events over "summer" of the state, by eventId: the grow bag (4: bought or not,
// its day targets, its VIP level and cost), the supper bag (5: its goods, bought through the shop's
// order 302), the souls box (6: a box of one of its targets for diamonds), the charge return (2),
// the slot machine (11: a pull for diamonds gives one of its targets), the charge targets (12 total,
// 15 single: claimed by targetIndex) and the time-limited goods (21, bought by id).
public partial class CommandTable
{
    private const int GROW_BAG_NOT_BOUGHT = 2312;
    private const int VIP_TOO_LOW = 2313;
    private const int SUMMER_SOLD_OUT = 2314;

    // The summer contents' request for their event (SummerGrowBagContentCtrl.RequestEventData, ...)
    [Command(23012)]
    private JObject SummerEvent(JObject fields)
    {
        JToken eventJo = state_["summer"][(string)fields["eventId"] ?? ""];
        return eventJo == null ? Status(BAD_FIELDS) : new JObject { { "eventJo", eventJo } };
    }

    // The grow bag: "isBuy" 1 buys it (day 1 becomes claimable), 0 claims day "targetIndex", as the
    // charge targets are claimed; the souls box and the slot machine sell one of their targets, the
    // time-limited goods good "id".
    [Command(23013)]
    private JObject SummerEventAct(JObject fields)
    {
        int eventId = (int?)fields["eventId"] ?? 0;
        JObject act = (JObject)state_["summer"][eventId.ToString()];
        JObject profile = Profile(fields);
        if (act == null || profile == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((int)profile["vipLevel"] < ((int?)act["vipLevel"] ?? 0))
        {
            return Status(VIP_TOO_LOW);
        }
        if (eventId == 4 && (int?)fields["isBuy"] == 1)
        {
            return (long)act["buyTime"] > 0 ? Status(SUMMER_SOLD_OUT) : Pay(profile, Deal(new JArray(), (int)act["costMoney"]), () =>
            {
                act["buyTime"] = Now();
                act["targets"][0]["receiveState"] = 1;
            });
        }
        if (eventId == 6 || eventId == 11)
        {
            JArray targets = (JArray)act["targets"];
            JToken prize = targets[luckyDraw_.Next(targets.Count)];
            return Pay(profile, Deal(Items((int)prize["type"], (int?)prize["num"] ?? 1), (int)act["perCostMoney"]), () => { });
        }
        if (eventId == 21)
        {
            JToken good = act["goods"].FirstOrDefault(g => (int)g["id"] == ((int?)fields["id"] ?? -1));
            if (good == null || (int)good["bought"] >= (int)good["limit"])
            {
                return Status(good == null ? BAD_FIELDS : SUMMER_SOLD_OUT);
            }
            return Pay(profile, Deal(good["rewardInfo"], (int)good["price"]), () => good["bought"] = (int)good["bought"] + 1);
        }
        JToken target = act["targets"]?.FirstOrDefault(t => (int?)t["targetIndex"] == ((int?)fields["targetIndex"] ?? 0));
        if (target == null || (int?)target["receiveState"] != 1)
        {
            return Status(GROW_BAG_NOT_BOUGHT);
        }
        return Pay(profile, Deal(target["rewardInfo"], 0), () => target["receiveState"] = 2);
    }

    private static JObject Deal(JToken rewardInfo, int diamonds)
    {
        return new JObject { { "rewardInfo", rewardInfo }, { "costInfo", diamonds > 0 ? Items(DIAMOND_TYPE, diamonds) : new JArray() } };
    }
}
