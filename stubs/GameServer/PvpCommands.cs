// The stand-in server's grapple, battle of honour and rob commands, over the role's grappleInfo
// and "pvp" of the player's state (data/pvp.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int BAD_TEAMS = 2901;
    private const int NO_MATCH = 3001;
    private const int HAS_BET = 3002;
    private const int NO_CONVOY = 8623;

    private JObject Pvp()
    {
        return (JObject)state_["pvp"];
    }

    // GrappleFightReadyController.ChangeTeam (SocketCommands.CMD_TEAM_ADJUST): the teams may only be
    // reordered (the same members), and the buffs and dragon are set with them.
    [Command(29201)]
    private JObject GrappleTeamAdjust(JObject fields)
    {
        JObject fighting = (JObject)Profile(fields)["grappleInfo"]["fightingInfo"];
        JArray teams = fields["teams"] as JArray;
        if (teams == null || !SameTeams(teams, (JArray)fighting["attackTeams"]))
        {
            return Status(BAD_TEAMS);
        }
        fighting["attackTeams"] = teams;
        fighting["attackBuff"] = fields["buffIds"];
        fighting["attackDragonId"] = fields["dragonId"];
        return new JObject { { "eidolonFightingInfo", fighting.DeepClone() } };
    }

    private static bool SameTeams(JArray a, JArray b)
    {
        return a.Count == b.Count && a.Select(t => t.ToString(Newtonsoft.Json.Formatting.None)).OrderBy(s => s)
            .SequenceEqual(b.Select(t => t.ToString(Newtonsoft.Json.Formatting.None)).OrderBy(s => s));
    }

    // BattleOfHonorItem.OnBet: one bet a match (found by its bracket size and a fighter), paid in coins.
    [Command(30002)]
    private JObject HonorBet(JObject fields)
    {
        JObject honor = (JObject)Pvp()["honor"];
        JObject profile = Profile(fields);
        string target = (string)fields["betGpId"];
        JToken match = honor["matches"].FirstOrDefault(m => Bracket((string)m["worldPvpType"]) == (int?)fields["worldPvpCount"]
            && ((string)m["attack"] == target || (string)m["defend"] == target));
        if (match == null)
        {
            return Status(NO_MATCH);
        }
        string key = (string)profile["gpId"] + "|" + match["attack"];
        int cost = (int)honor["betCost"];
        if (honor["bets"][key] != null)
        {
            return Status(HAS_BET);
        }
        if (ItemNum(profile, 1001) < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, 1001, -cost);
        honor["bets"][key] = target;
        return new JObject { { "costInfo", Items(1001, cost) } };
    }

    // "8Into4" is the bracket of 4; the qualifier 16, as BetInfo.GetWorldPvpType reads it.
    private static int Bracket(string type)
    {
        return type == "qualifier" || string.IsNullOrEmpty(type) ? 16 : int.Parse(type.Substring(type.IndexOf("Into") + 4));
    }

    // RobManager.SendLoadRobMapCommand: the escorts on the map and the player's counts.
    [Command(29101)]
    private JObject RobMap(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"].DeepClone();
        JToken mine = rob["convoys"].FirstOrDefault(c => (string)c["gpId"] == (string)fields["gid"]);
        int needTime = (int)rob["needTime"];
        rob["myRobTime"] = mine == null ? 0 : System.Math.Max(needTime - (int)mine["timeGo"], 0);
        rob.Remove("needTime");
        return rob;
    }

    // RobController.SendLoadRobGetRewardCommand: the player's escort ends and pays its reward; an
    // escort still on its way only with isSpeedUp.
    [Command(29105)]
    private JObject RobReward(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"];
        JObject profile = Profile(fields);
        JToken mine = rob["convoys"].FirstOrDefault(c => (string)c["gpId"] == (string)fields["gid"]);
        if (mine == null || (int)mine["timeGo"] < (int)rob["needTime"] && (int?)fields["isSpeedUp"] != 1)
        {
            return Status(NO_CONVOY);
        }
        foreach (JToken item in mine["rewardInfo"])
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
        }
        mine.Remove();
        rob["currentType"] = 0;
        return new JObject { { "rewardInfo", mine["rewardInfo"] } };
    }
}
