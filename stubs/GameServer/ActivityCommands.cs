// The stand-in server's activity commands: the festival exchange, over "festival" of the player's
// state (data/activity.json): its end time, the exchanges (as the client's GameConfigFestivalExchange),
// the festival items held and the uses so far.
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

// The timed events (as ActivityEventData reads them, over "events" of the state) with the period of
// the time-limit warrior event, and the all-players purchase count.
public partial class CommandTable
{
    // ActivityDataManager.RequestActivityList (CommandType.CMD_ACTIVITY_LIST)
    [Command(23024)]
    private JObject ActivityList(JObject fields)
    {
        return new JObject { { "events", state_["events"] }, { "neeBeginTime", state_["warrior"]["begin"] }, { "neeEndTime", state_["warrior"]["end"] } };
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
