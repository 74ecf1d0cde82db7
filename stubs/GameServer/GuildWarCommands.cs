// The stand-in game server's guild war commands (client: GuildBattleMainPanelCtr, GuildWarPanelController
// and their panels, Base.GuildManager), answered from each guild's "battle" and the "guildBattleSpaces".
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // Guild battle status codes, as GuildBattleBuffItemCtr reads them.
    private const int BUFF_MAX_LEVEL = 9803;
    private const int BUFF_NOT_ENOUGH = 9804;
    private const int BOX_NOT_REACHED_ACT = 9801;
    private const int BOX_RECEIVED = 9802;

    private JObject GuildOfPlayer(JObject fields)
    {
        return GuildOf(new JObject { { "gid", fields["gpId"] ?? state_["roles"][0]["gameProfile"]["gpId"] } });
    }

    private JObject RankEntry(JObject guild)
    {
        JObject lord = guild["members"].Children<JObject>().First(m => (string)m["gpId"] == (string)guild["lordGpId"]);
        return new JObject { { "rank", guild["battle"]["rank"] }, { "areaId", 1 }, { "name", guild["name"] }, { "logo", guild["logoId"] },
            { "lordName", lord["name"] }, { "activeScore", guild["battle"]["activeScore"] } };
    }

    // The activity ranking with the player's guild's activity, boxes and command (buff) levels.
    [Command(30202)]
    private JObject GuildBattleActRank(JObject fields)
    {
        JObject guild = GuildOfPlayer(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JObject b = (JObject)guild["battle"];
        JArray ranks = new JArray(Guilds().Children<JObject>().Where(g => g["battle"] != null)
            .OrderBy(g => (int)g["battle"]["rank"]).Select(RankEntry));
        return new JObject { { "areaIds", new JArray() }, { "rank", b["rank"] }, { "lastWeekRankInfo", new JArray() },
            { "activeScore", b["activeScore"] }, { "usableScore", b["usableScore"] }, { "recvActiveRewards", b["recvActiveRewards"] },
            { "battleCommandInfo", b["commands"] }, { "ranks", ranks } };
    }

    // An activity box: claimed once, when the guild's activity reaches its target.
    [Command(30203)]
    private JObject GuildBattleActBox(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        int target = (int)fields["targetVal"];
        JArray reward = (JArray)state_["guildBattleBoxRewards"][target.ToString()];
        if (reward == null || (int)b["activeScore"] < target)
        {
            return Status(BOX_NOT_REACHED_ACT);
        }
        JArray received = (JArray)b["recvActiveRewards"];
        if (received.Any(v => (int)v == target))
        {
            return Status(BOX_RECEIVED);
        }
        received.Add(target);
        foreach (JToken item in reward)
        {
            AddItem(Profile(fields), (int)item["type"], (int)item["num"]);
        }
        return new JObject { { "rewardInfo", reward.DeepClone() } };
    }

    // Raising a command (buff) a level costs the guild's usable activity.
    [Command(30204)]
    private JObject GuildBattlePromote(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        string type = (string)fields["effectType"];
        int level = (int?)b["commands"][type] ?? 0;
        JArray costs = (JArray)state_["guildBattleCommandCosts"][type];
        if (level >= costs.Count)
        {
            return Status(BUFF_MAX_LEVEL);
        }
        if ((int)b["usableScore"] < (int)costs[level])
        {
            return Status(BUFF_NOT_ENOUGH);
        }
        b["usableScore"] = (int)b["usableScore"] - (int)costs[level];
        b["commands"][type] = level + 1;
        return new JObject();
    }

    private JObject Space(JObject fields)
    {
        string id = (string)GuildOfPlayer(fields)["id"];
        return state_["guildBattleSpaces"].Children<JObject>().First(s => s["societys"].Any(g => (string)g == id));
    }

    [Command(30201)]
    private JObject GuildBattleSpaceInfo(JObject fields)
    {
        JObject space = Space(fields);
        JArray societys = new JArray(space["societys"].Select((id, i) =>
        {
            JObject g = Guilds().Children<JObject>().First(x => (string)x["id"] == (string)id);
            return new JObject { { "id", g["id"] }, { "name", g["name"] }, { "logo", g["logoId"] }, { "score", g["battle"]["score"] }, { "index", i + 1 } };
        }));
        return new JObject { { "spaceInfo", new JObject { { "spaceId", space["spaceId"] }, { "map", space["map"] }, { "societys", societys } } } };
    }

    [Command(30210)]
    private JObject GuildBattleMapState(JObject fields)
    {
        return new JObject { { "map", Space(fields)["map"] } };
    }

    [Command(30211)]
    private JObject GuildBattleScores(JObject fields)
    {
        return new JObject { { "ranks", new JArray(Space(fields)["societys"].Select(id =>
            new JObject { { "societyId", id }, { "score", Guilds().Children<JObject>().First(g => (string)g["id"] == (string)id)["battle"]["score"] } })) } };
    }

    // The player's defending teams and revives used.
    [Command(30212)]
    private JObject GuildBattleTeams(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        return new JObject { { "playerHpInfo", b["playerHps"] ?? new JArray() }, { "reliveCount", b["reliveCount"] }, { "defendForts", b["defendForts"] } };
    }

    // A fort of the player's battle space with its defending teams; a fort nobody holds has none.
    [Command(30209)]
    private JObject GuildBattleFort(JObject fields)
    {
        JToken fort = Space(fields)["forts"].FirstOrDefault(f => (int)f["x"] == (int)fields["x"] && (int)f["y"] == (int)fields["y"]);
        return new JObject { { "fortInfo", fort ?? new JObject { { "fi", 0 }, { "ls", "" }, { "ot", 0 }, { "ds", new JObject() } } } };
    }

    // The guild's stronghold log (taken and lost) and the player's battle log.
    [Command(30215)]
    private JObject GuildBattleOccupyLogs(JObject fields)
    {
        return new JObject { { "occupyLogs", GuildOfPlayer(fields)["battle"]["occupyLogs"] ?? new JArray() } };
    }

    [Command(30214)]
    private JObject GuildBattleLogs(JObject fields)
    {
        return new JObject { { "battleLogs", GuildOfPlayer(fields)["battle"]["battleLogs"] ?? new JArray() } };
    }

    // Reviving fallen eidolons restores their hp and uses one revive each.
    [Command(30208)]
    private JObject GuildBattleRevive(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        var hps = fields["eidolonIds"].Select(id => b["playerHps"].FirstOrDefault(h => (int)h["charactorId"] == (int)id)).ToList();
        if (hps.Count == 0 || hps.Any(h => h == null || (int)h["hp"] > 0))
        {
            return Status(BAD_FIELDS);
        }
        foreach (JToken h in hps)
        {
            h["hp"] = h["maxHp"];
        }
        b["reliveCount"] = (int)b["reliveCount"] + hps.Count;
        return new JObject();
    }

    // Kill ranking of the players of the guilds in the player's battle space.
    [Command(30213)]
    private JObject GuildBattleKillRank(JObject fields)
    {
        var rows = Space(fields)["societys"].Select(id => Guilds().Children<JObject>().First(g => (string)g["id"] == (string)id))
            .OrderByDescending(g => (int)g["battle"]["killNum"]).ToList();
        JArray ranks = new JArray(rows.Select((g, i) =>
        {
            JObject lord = g["members"].Children<JObject>().First(m => (string)m["gpId"] == (string)g["lordGpId"]);
            return new JObject { { "rank", i + 1 }, { "level", lord["level"] }, { "name", lord["name"] }, { "socityName", g["name"] }, { "num", g["battle"]["killNum"] } };
        }));
        JObject mine = GuildOfPlayer(fields);
        return new JObject { { "killRanks", ranks }, { "myRank", rows.IndexOf(mine) + 1 }, { "myKillNum", mine["battle"]["killNum"] } };
    }
}
