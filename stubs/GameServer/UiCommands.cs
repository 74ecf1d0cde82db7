// The stand-in game server's base building commands (client: UnitBuildAction, from the build panel
// of the main screen, and UnitMoveAction, from a building's move): the role's "buildingInfo", the building types of the state's "buildings"
// (the rows of the client's GameConfigBuilding that it checks: unlockInfo, costInfo) and the node
// counts of its "lands".
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int UNIT_NUM_LIMIT = 2101;
    private const int UNIT_NODE_TAKEN = 2102;

    // A new building of type "buildingId" on node "nodeId" of land "landId": while the player's
    // level allows one more of that type (the unlockInfo row of that very level, as the client's
    // UnitConfig.GetNumByLv reads it), on a free node, for the type's cost.
    [Command(21003)]
    private JObject BuildUnit(JObject fields)
    {
        JObject profile = Profile(fields);
        string type = (string)fields["buildingId"] ?? "";
        JToken config = state_["buildings"][type];
        string land = (string)fields["landId"] ?? "";
        int node = (int?)fields["nodeId"] ?? -1;
        if (profile == null || config == null || state_["lands"][land] == null)
        {
            return Status(BAD_FIELDS);
        }
        JArray built = (JArray)(profile["buildingInfo"] ?? (profile["buildingInfo"] = new JArray()));
        int level = (int)profile["hero"]["level"];
        JToken unlock = config["unlockInfo"].FirstOrDefault(u => (int)u["level"] == level);
        if (built.Count(b => (string)b["buildingId"] == type) >= (unlock == null ? 0 : (int)unlock["num"]))
        {
            return Status(UNIT_NUM_LIMIT);
        }
        if (node < 0 || node >= (int)state_["lands"][land] || built.Any(b => (string)b["landId"] == land && (int)b["nodeId"] == node))
        {
            return Status(UNIT_NODE_TAKEN);
        }
        JArray cost = (JArray)config["costInfo"];
        if (cost.Any(c => ItemNum(profile, (int)c["type"]) < (int)c["num"]))
        {
            return Status(KNAPSACK_SHORT);
        }
        foreach (JToken c in cost)
        {
            AddItem(profile, (int)c["type"], -(int)c["num"]);
        }
        int id = 1 + built.Select(b => int.Parse(((string)b["id"]).Substring(1))).DefaultIfEmpty(0).Max();
        JObject info = new JObject { { "id", "b" + id }, { "buildingId", type }, { "landId", land }, { "nodeId", node } };
        built.Add(info);
        return new JObject { { "buildingInfo", info }, { "costInfo", cost } };
    }

    // The player's building "id" moved to node "nodeId" of land "landId", a free node.
    [Command(21004)]
    private JObject MoveUnit(JObject fields)
    {
        JObject profile = Profile(fields);
        JArray built = (JArray)profile?["buildingInfo"];
        JObject info = (JObject)built?.FirstOrDefault(b => (string)b["id"] == (string)fields["id"]);
        string land = (string)fields["landId"] ?? "";
        int node = (int?)fields["nodeId"] ?? -1;
        if (info == null || state_["lands"][land] == null)
        {
            return Status(BAD_FIELDS);
        }
        if (node < 0 || node >= (int)state_["lands"][land] || built.Any(b => (string)b["landId"] == land && (int)b["nodeId"] == node))
        {
            return Status(UNIT_NODE_TAKEN);
        }
        info["landId"] = land;
        info["nodeId"] = node;
        return new JObject { { "buildingInfo", info } };
    }
}
