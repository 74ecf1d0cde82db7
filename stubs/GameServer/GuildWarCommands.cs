// The stand-in game server's guild war commands (client: GuildBattleMainPanelCtr, GuildWarPanelController
// and their panels, Base.GuildManager), answered from each guild's "battle" and the "guildBattleSpaces".
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // Guild battle status codes, as GuildBattleBuffItemCtr reads them.
    private const int BUFF_MAX_LEVEL = 9803;
    private const int BUFF_NOT_ENOUGH = 9804;
    private const int BOX_NOT_REACHED_ACT = 9801;
    private const int BOX_RECEIVED = 9802;
    private const int NO_REVIVES_LEFT = 9812;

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

    // The player's defending teams (the forts of the space where the player has a team, with the
    // unit ids of each) and revives used.
    [Command(30212)]
    private JObject GuildBattleTeams(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        string gpId = (string)Profile(fields)["gpId"];
        JArray forts = new JArray(Space(fields)["forts"].Where(f => f["ds"].Children<JProperty>().Any(d => (string)d.Value["gpId"] == gpId))
            .Select(f => new JObject { { "x", f["x"] }, { "y", f["y"] }, { "fi", f["fi"] }, { "ot", f["ot"] }, { "ls", f["ls"] },
                { "ds", new JObject(f["ds"].Children<JProperty>().Select(d => new JProperty(d.Name,
                    new JObject { { "gpId", d.Value["gpId"] }, { "t", new JArray(d.Value["t"].Select(u => u["id"])) } }))) } }));
        return new JObject { { "playerHpInfo", b["playerHps"] ?? new JArray() }, { "reliveCount", b["reliveCount"] }, { "defendForts", forts } };
    }

    // Status codes chosen here for the guild battle team commands (GuildWarEmbattleCtr.FailAtk reloads
    // the player's teams on 9813 and 9814, the fort on the others).
    private const int TEAM_UNIT_FALLEN = 9813;
    private const int TEAM_UNIT_BUSY = 9814;
    private const int FORT_SLOT_TAKEN = 9815;
    private const int FORT_NOT_OURS = 9816;
    private const int NOT_OWN_TEAM = 9817;
    private const int NO_SUCH_BATTLE = 9818;
    private const int FORT_NOT_NEAR = 9819;
    private const int NO_ENEMY_TEAM = 9820;

    private static JObject FortAt(JObject space, int x, int y)
    {
        return space["forts"].Children<JObject>().FirstOrDefault(f => (int)f["x"] == x && (int)f["y"] == y);
    }

    // The units of the team sent: the player's own, alive and in none of the player's defending
    // teams; null with the status otherwise. "c" keeps each unit's power for fights.
    private JArray TeamUnits(JObject fields, JObject guild, JObject profile, JObject space, out int sc)
    {
        JObject hero = (JObject)profile["hero"];
        JArray units = new JArray();
        sc = BAD_FIELDS;
        foreach (int id in fields["team"].Select(t => (int)t).Where(t => t != 0))
        {
            JToken e = (int)hero["heroId"] == id ? hero : profile["eidolonInfo"].FirstOrDefault(u => (int)u["eidolonId"] == id);
            JToken hp = guild["battle"]["playerHps"].FirstOrDefault(h => (int)h["charactorId"] == id);
            if (e == null)
            {
                return null;
            }
            if (hp != null && (int)hp["hp"] <= 0)
            {
                sc = TEAM_UNIT_FALLEN;
                return null;
            }
            if (space["forts"].Any(f => f["ds"].Children<JProperty>().Any(d => (string)d.Value["gpId"] == (string)profile["gpId"]
                && d.Value["t"].Any(u => (int)u["id"] == id))))
            {
                sc = TEAM_UNIT_BUSY;
                return null;
            }
            units.Add(new JObject { { "id", id }, { "l", e["level"] }, { "rl", 0 }, { "s", e["star"] }, { "c", e["battleCombat"] },
                { "hp", hp == null ? 1f : (float)hp["hp"] / (float)hp["maxHp"] } });
        }
        return units.Count == 0 ? null : units;
    }

    // Stationing a team in a fort of the player's space (the guild's own, or an empty one it then
    // holds): the slot must be free and the units the player's, alive and in no other team.
    [Command(30206)]
    private JObject GuildBattleStation(JObject fields)
    {
        JObject guild = GuildOfPlayer(fields);
        JObject profile = Profile(fields);
        JObject space = Space(fields);
        int x = (int)fields["x"], y = (int)fields["y"];
        string index = (string)fields["index"];
        JObject fort = FortAt(space, x, y);
        if (fort != null && (string)fort["ls"] != (string)guild["id"])
        {
            return Status(FORT_NOT_OURS);
        }
        if (fort != null && fort["ds"][index] != null)
        {
            return Status(FORT_SLOT_TAKEN);
        }
        int sc;
        JArray units = TeamUnits(fields, guild, profile, space, out sc);
        if (units == null)
        {
            return Status(sc);
        }
        if (fort == null)
        {
            fort = new JObject { { "x", x }, { "y", y }, { "fi", space["fortIds"][y][x] }, { "ls", guild["id"] }, { "ot", Now() }, { "ds", new JObject() } };
            ((JArray)space["forts"]).Add(fort);
            space["map"][y][x] = (space["societys"].Select(g => (string)g).ToList().IndexOf((string)guild["id"]) + 1) * 10;
        }
        fort["ds"][index] = new JObject { { "d", "t" + x + y + index }, { "gpId", profile["gpId"] }, { "name", profile["name"] }, { "t", units } };
        return new JObject { { "fortInfo", fort.DeepClone() } };
    }

    // Withdrawing the player's own team from a slot of a fort.
    [Command(30207)]
    private JObject GuildBattleWithdraw(JObject fields)
    {
        JObject fort = FortAt(Space(fields), (int)fields["x"], (int)fields["y"]);
        JToken team = fort == null ? null : fort["ds"][(string)fields["index"]];
        if (team == null || (string)team["gpId"] != (string)Profile(fields)["gpId"])
        {
            return Status(NOT_OWN_TEAM);
        }
        ((JObject)fort["ds"]).Remove((string)fields["index"]);
        return new JObject();
    }

    // Attacking the team in a slot of another guild's fort next to one the guild holds (on the
    // space's map). The fight is the stand-in's battle (BattleCommands.cs) between the units as
    // fighters (WarFighters), kept in the guild's battle logs for its review. The beaten defending
    // team leaves the fort, which the attacking guild takes when no team is left (a row of its
    // strongholds log); a beaten attacking team falls (hp 0). An empty slot is taken unfought.
    [Command(30205)]
    private JObject GuildBattleAttack(JObject fields)
    {
        JObject guild = GuildOfPlayer(fields);
        JObject profile = Profile(fields);
        JObject space = Space(fields);
        int x = (int)fields["x"], y = (int)fields["y"];
        string index = (string)fields["index"];
        int oc = space["societys"].Select(g => (string)g).ToList().IndexOf((string)guild["id"]) + 1;
        JObject fort = FortAt(space, x, y);
        if (fort == null || (string)fort["ls"] == (string)guild["id"] || (fort["ds"][index] == null && fort["ds"].HasValues))
        {
            return Status(NO_ENEMY_TEAM);
        }
        JArray map = (JArray)space["map"];
        int[][] near = { new[] { x, y - 1 }, new[] { x, y + 1 }, new[] { x - 1, y }, new[] { x + 1, y } };
        if (!near.Any(c => c[1] >= 0 && c[1] < map.Count && c[0] >= 0 && c[0] < map[c[1]].Count() && (int)map[c[1]][c[0]] / 10 == oc))
        {
            return Status(FORT_NOT_NEAR);
        }
        int sc;
        JArray units = TeamUnits(fields, guild, profile, space, out sc);
        if (units == null)
        {
            return Status(sc);
        }
        JToken defender = fort["ds"][index];
        JObject answer = new JObject();
        bool win = true;
        if (defender != null)
        {
            JObject battle = Fight(WarFighters(units), WarFighters((JArray)defender["t"]));
            win = (int)battle["lastResult"] == 1;
            answer["battleParam"] = battle;
            JArray logs = (JArray)guild["battle"]["battleLogs"];
            logs.Add(new JObject { { "id", logs.Select(l => (long)l["id"]).DefaultIfEmpty(0).Max() + 1 }, { "a", 1 }, { "w", win ? 1 : 0 },
                { "el", defender["t"].Max(u => (int)u["l"]) }, { "esid", fort["ls"] }, { "en", defender["name"] }, { "battleParam", battle.DeepClone() } });
        }
        answer["isWin"] = win ? 1 : 0;
        if (win)
        {
            ((JObject)fort["ds"]).Remove(index);
            if (!fort["ds"].HasValues)
            {
                ((JArray)(guild["battle"]["occupyLogs"] ?? (guild["battle"]["occupyLogs"] = new JArray()))).Add(new JObject { { "o", 1 }, { "x", x }, { "y", y }, { "c", Now() }, { "esid", fort["ls"] } });
                fort["ls"] = guild["id"];
                fort["ot"] = Now();
                map[y][x] = oc * 10;
            }
        }
        else
        {
            JArray hps = (JArray)guild["battle"]["playerHps"];
            foreach (JToken u in units)
            {
                JToken hp = hps.FirstOrDefault(h => (int)h["charactorId"] == (int)u["id"]);
                if (hp == null)
                {
                    hps.Add(new JObject { { "charactorId", u["id"] }, { "hp", 0 }, { "maxHp", 1 } });
                }
                else
                {
                    hp["hp"] = 0;
                }
            }
        }
        answer["fortInfo"] = fort.DeepClone();
        return answer;
    }

    // A war team's units as fighters: a unit's power ("c") times its share of hp left is its hp,
    // a tenth of its power its attack.
    private static JArray WarFighters(JArray units)
    {
        return new JArray(units.Select((u, i) => new JObject { { "charactorId", u["id"] }, { "pos", i },
            { "hp", System.Math.Max(1, (int)(((float?)u["c"] ?? 0f) * (float)u["hp"])) }, { "attack", (int)(((float?)u["c"] ?? 0f) / 10) } }));
    }

    // The stored fight of one of the player's battle log entries, for its replay.
    [Command(30216)]
    private JObject GuildBattleReview(JObject fields)
    {
        JToken log = GuildOfPlayer(fields)["battle"]["battleLogs"].FirstOrDefault(l => (long)l["id"] == (long)fields["id"]);
        if (log == null || log["battleParam"] == null)
        {
            return Status(NO_SUCH_BATTLE);
        }
        return new JObject { { "battleParam", log["battleParam"].DeepClone() } };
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

    // Reviving fallen eidolons restores their hp and uses one revive each, within the revives the
    // war has given so far: "count" at its start in the week and "count" more every "cdTime" seconds.
    [Command(30208)]
    private JObject GuildBattleRevive(JObject fields)
    {
        JObject b = (JObject)GuildOfPlayer(fields)["battle"];
        var hps = fields["eidolonIds"].Select(id => b["playerHps"].FirstOrDefault(h => (int)h["charactorId"] == (int)id)).ToList();
        if (hps.Count == 0 || hps.Any(h => h == null || (int)h["hp"] > 0))
        {
            return Status(BAD_FIELDS);
        }
        JToken rule = state_["reliveRule"];
        DateTime now = DateTime.Now;
        DateTime begin = now.Date.AddDays((int)rule["beginDay"] - (now.DayOfWeek == 0 ? 7 : (int)now.DayOfWeek))
            .AddHours((int)rule["beginHour"]).AddMinutes((int)rule["beginMin"]);
        int allowed = (int)rule["count"] + (int)((now - begin).TotalSeconds / (int)rule["cdTime"]) * (int)rule["count"];
        if ((int)b["reliveCount"] + hps.Count > allowed)
        {
            return Status(NO_REVIVES_LEFT);
        }
        foreach (JToken h in hps)
        {
            h["hp"] = h["maxHp"];
        }
        b["reliveCount"] = (int)b["reliveCount"] + hps.Count;
        return new JObject();
    }

    // Kill ranking of the players of the guilds in the player's battle space who killed any, most
    // kills first; a player with none is unranked (9999).
    [Command(30213)]
    private JObject GuildBattleKillRank(JObject fields)
    {
        var rows = Space(fields)["societys"].Select(id => Guilds().Children<JObject>().First(g => (string)g["id"] == (string)id))
            .SelectMany(g => g["members"].Select(m => new { guild = g, member = m, kills = (int?)g["battle"]["kills"][(string)m["gpId"]] ?? 0 }))
            .Where(r => r.kills > 0).OrderByDescending(r => r.kills).ToList();
        JArray ranks = new JArray(rows.Select((r, i) => new JObject { { "rank", i + 1 }, { "level", r.member["level"] }, { "name", r.member["name"] },
            { "socityName", r.guild["name"] }, { "num", r.kills } }));
        int mine = rows.FindIndex(r => (string)r.member["gpId"] == (string)Profile(fields)["gpId"]);
        return new JObject { { "killRanks", ranks }, { "myRank", mine < 0 ? 9999 : mine + 1 }, { "myKillNum", mine < 0 ? 0 : rows[mine].kills } };
    }
}
