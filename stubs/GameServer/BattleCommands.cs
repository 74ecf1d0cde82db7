// The stand-in server's battles (client: TBDBattlePlayer plays what they give), and the friend
// battle (22009). Any command computes a battle between two teams with:
//   CommandTable.Fight(attackers, defenders)
//     takes two teams, each a JArray of fighters {"charactorId": the model, "pos": the slot (0-2 the
//       front row, 3-5 the back row), "hp", "attack", and optionally "armor" and "speed"};
//     returns the battle's data as the client plays it (an answer's "battleParam"):
//       {"lastResult": 1 when the attackers won, else 0, "rounds": [{"agents": [...],
//        "skillEventInfos": [...]}]}, "agents" in AgentProxy's form (ids 1-6 the attackers' slots,
//       11-16 the defenders'), each skill event {"cast", "skill", "target", "hpOffset"}.
//   CommandTable.Team(profile, ids) makes the fighters of a player's hero and companions, the ids
//     in slot order (0 an empty slot), from their "battleProp" (hp and attack default to the
//     unit's battleCombat and a tenth of it).
// The stand-in's rule: one round; each turn the living fighters act by speed, the attackers
// first on a tie, then by slot; each hits the first living enemy by slot for its attack less the
// target's armor (at least 1). The attackers win when no defender stands; after MAX_TURNS turns
// the defenders hold.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int MAX_TURNS = 10;
    private const string PLAIN_SKILL = "SkillRunHit";

    public static JObject Fight(JArray attackers, JArray defenders)
    {
        List<JObject> agents = new List<JObject>();
        Dictionary<JObject, JToken> fighters = new Dictionary<JObject, JToken>();
        foreach (JToken f in attackers.Concat(defenders))
        {
            bool isAttack = f.Parent == attackers;
            JObject agent = new JObject { { "id", (int)f["pos"] + (isAttack ? 1 : 11) }, { "isAttack", isAttack }, { "pos", f["pos"] },
                { "hp", f["hp"] }, { "charactorId", f["charactorId"] } };
            agents.Add(agent);
            fighters[agent] = f;
        }
        Dictionary<JObject, int> hps = agents.ToDictionary(a => a, a => (int)a["hp"]);
        JArray events = new JArray();
        List<JObject> order = agents.OrderByDescending(a => (int?)fighters[a]["speed"] ?? 0).ThenBy(a => (bool)a["isAttack"] ? 0 : 1)
            .ThenBy(a => (int)a["pos"]).ToList();
        for (int turn = 0; turn < MAX_TURNS && Standing(hps, true) && Standing(hps, false); turn++)
        {
            foreach (JObject cast in order.Where(a => hps[a] > 0))
            {
                JObject target = agents.Where(a => (bool)a["isAttack"] != (bool)cast["isAttack"] && hps[a] > 0)
                    .OrderBy(a => (int)a["pos"]).FirstOrDefault();
                if (target == null)
                {
                    break;
                }
                int hurt = System.Math.Max(1, (int)fighters[cast]["attack"] - ((int?)fighters[target]["armor"] ?? 0));
                hps[target] -= hurt;
                events.Add(new JObject { { "cast", cast["id"] }, { "skill", PLAIN_SKILL }, { "target", target["id"] }, { "hpOffset", -hurt } });
            }
        }
        return new JObject
        {
            { "lastResult", Standing(hps, false) ? 0 : 1 },
            { "rounds", new JArray { new JObject { { "agents", new JArray(agents) }, { "skillEventInfos", events } } } },
        };
    }

    private static bool Standing(Dictionary<JObject, int> hps, bool isAttack)
    {
        return hps.Any(h => (bool)h.Key["isAttack"] == isAttack && h.Value > 0);
    }

    public static JArray Team(JObject profile, IEnumerable<int> ids)
    {
        JArray team = new JArray();
        int pos = 0;
        foreach (int id in ids)
        {
            JToken unit = (int)profile["hero"]["heroId"] == id ? profile["hero"] : profile["eidolonInfo"].FirstOrDefault(u => (int?)u["eidolonId"] == id);
            if (unit != null)
            {
                int combat = (int)unit["battleCombat"];
                team.Add(new JObject { { "charactorId", id }, { "pos", pos }, { "hp", (int?)unit["battleProp"]?["hp"] ?? combat },
                    { "attack", (int?)unit["battleProp"]?["attack"] ?? combat / 10 } });
            }
            pos++;
        }
        return team;
    }

    // The friend battle (FriendBaseItemController, FriendChatFriendObjRightController): the
    // player's default attack team against the friend's team ("battleTeams" by gpId).
    [Command(22009)]
    private JObject FriendBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        int friendGpId = (int)fields["friendGpId"];
        JToken friendTeam = state_["battleTeams"][friendGpId.ToString()];
        if (FindByGpId((JArray)Social()["friends"], friendGpId) == null || friendTeam == null)
        {
            return Status(NOT_FRIEND);
        }
        JArray team = Team(profile, profile["attackTeams"][(int)profile["defaultAttackTeam"]].Select(t => (int)t));
        JObject battle = Fight(team, (JArray)friendTeam);
        return new JObject { { "battleParam", battle }, { "isWin", battle["lastResult"] } };
    }
}
