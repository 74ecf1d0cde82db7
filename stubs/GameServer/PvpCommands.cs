// The stand-in server's arena, grapple, battle of honour, rob and gold mine dispatch commands,
// over the role's grappleInfo and buildings and "pvp" of the player's state (data/pvp.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int BAD_TEAMS = 2901;
    private const int NO_MATCH = 3001;
    private const int HAS_BET = 3002;
    private const int NO_CONVOY = 8623;
    // Chosen: a gold mine with no coins to collect.
    private const int MINE_EMPTY = 2931;
    // Chosen: a shadow island reset with none left.
    private const int NO_RESET = 2961;
    // Chosen: a boss fought on a day it does not fight; a grapple with no fights left.
    private const int BOSS_CLOSED = 2951;
    private const int NO_GRAPPLE_TIMES = 2902;
    private const int SHADOW_CHECKPOINTS = 12;
    private const int CONVOY_NO_COUNT = 8620;
    private const int CONVOY_ON_WAY = 8621;
    private const int CONVOY_HAS_COUNT = 8631;
    // Chosen: raids bought while some are left.
    private const int PILLAGE_HAS_COUNT = 8632;
    private const int CONVOY_ITEM = 3037;
    private const int PILLAGE_ITEM = 3038;

    private JObject Pvp()
    {
        return (JObject)state_["pvp"];
    }

    // EidolonGrappleController, back from a fight: the role's grapple state now.
    [Command(29200)]
    private JObject GrappleInfo(JObject fields)
    {
        JObject profile = Profile(fields);
        return profile == null ? Status(BAD_FIELDS) : new JObject { { "grappleInfo", profile["grappleInfo"].DeepClone() } };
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

    // EidolonGrappleController.OnMatch: the opponent whose points are nearest the player's, with
    // its teams; the key it is challenged by names it. None without a fight left today.
    [Command(29203)]
    private JObject GrappleMatch(JObject fields)
    {
        JObject profile = Profile(fields);
        if (profile == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((int)profile["grappleInfo"]["battleTimes"] <= 0)
        {
            return Status(NO_GRAPPLE_TIMES);
        }
        int score = (int)profile["grappleInfo"]["score"];
        JToken target = Pvp()["grapple"]["opponents"].OrderBy(o => System.Math.Abs((int)o["fightingInfo"]["score"] - score)).FirstOrDefault();
        if (target == null)
        {
            return Status(NO_MATCH);
        }
        return new JObject { { "target", target.DeepClone() } };
    }

    private static bool SameTeams(JArray a, JArray b)
    {
        return a.Count == b.Count && a.Select(t => t.ToString(Newtonsoft.Json.Formatting.None)).OrderBy(s => s)
            .SequenceEqual(b.Select(t => t.ToString(Newtonsoft.Json.Formatting.None)).OrderBy(s => s));
    }

    // BattleOfHonorController: the matches with their fighters, the player's bets and the results
    // decided ("winner"), the top fighters, the player's fights, and the rewards.
    [Command(30001)]
    private JObject HonorInfo(JObject fields)
    {
        JObject honor = (JObject)Pvp()["honor"];
        JObject fighters = (JObject)honor["fighters"];
        string gid = (string)fields["gid"];
        JArray bets = new JArray();
        foreach (JToken match in honor["matches"])
        {
            string betOn = (string)honor["bets"][gid + "|" + match["attack"]];
            string winner = (string)match["winner"];
            JObject row = new JObject
            {
                { "session", honor["session"] }, { "worldPvpType", match["worldPvpType"] }, { "groupNum", match["groupNum"] },
                { "logId", match["logId"] }, { "isOver", winner != null }, { "hasBet", betOn != null },
            };
            foreach (string side in new[] { "attack", "defend" })
            {
                JObject fighter = (JObject)fighters[(string)match[side]].DeepClone();
                fighter["gpId"] = match[side];
                fighter["betWin"] = betOn == (string)match[side];
                if (winner != null)
                {
                    fighter["isWin"] = winner == (string)match[side] ? 1 : 0;
                }
                row[side] = fighter;
            }
            bets.Add(row);
        }
        return new JObject
        {
            { "betCost", honor["betCost"] }, { "isLastSession", honor["isLastSession"] }, { "bets", bets },
            { "ranks", new JArray(honor["ranks"].Select(r => fighters[(string)r].DeepClone())) },
            { "records", honor["records"].DeepClone() }, { "preRecords", honor["preRecords"].DeepClone() },
            { "betRewards", honor["betRewards"].DeepClone() }, { "rankRewards", honor["rankRewards"].DeepClone() },
        };
    }

    // BattleOfHonorItem.OnBet: one bet a match not yet decided (found by its bracket size and a
    // fighter), paid in coins.
    [Command(30002)]
    private JObject HonorBet(JObject fields)
    {
        JObject honor = (JObject)Pvp()["honor"];
        JObject profile = Profile(fields);
        string target = (string)fields["betGpId"];
        JToken match = honor["matches"].FirstOrDefault(m => Bracket((string)m["worldPvpType"]) == (int?)fields["worldPvpCount"]
            && ((string)m["attack"] == target || (string)m["defend"] == target));
        if (match == null || match["winner"] != null)
        {
            return Status(NO_MATCH);
        }
        string key = (string)profile["gpId"] + "|" + match["attack"];
        int cost = (int)honor["betCost"];
        if (honor["bets"][key] != null)
        {
            return Status(HAS_BET);
        }
        if (ItemNum(profile, COIN_ITEM) < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, COIN_ITEM, -cost);
        honor["bets"][key] = target;
        return new JObject { { "costInfo", Items(COIN_ITEM, cost) } };
    }

    // "8Into4" is the bracket of 4; the qualifier 16, as BetInfo.GetWorldPvpType reads it.
    private static int Bracket(string type)
    {
        return type == "qualifier" || string.IsNullOrEmpty(type) ? 16 : int.Parse(type.Substring(type.IndexOf("Into") + 4));
    }

    // ArenaManager.SendLoadArenaCommand: the player's rank, the reward of the first band that
    // takes it in, and the logs of the player's fights.
    [Command(29001)]
    private JObject ArenaInfo(JObject fields)
    {
        JObject arena = (JObject)Pvp()["arena"];
        string gid = (string)fields["gid"];
        int rank = (int)arena["rank"];
        JToken band = arena["rewards"].FirstOrDefault(b => rank <= (int)b["maxRank"]);
        return new JObject
        {
            { "rank", rank },
            { "rewardInfo", band == null ? new JArray() : band["rewardInfo"].DeepClone() },
            { "logs", new JArray(arena["logs"].Where(l => (string)l["battleGpId"] == gid || (string)l["targetGpId"] == gid).Select(l => l.DeepClone())) },
        };
    }

    // RobManager.SendLoadRobMapCommand: the escorts on the map and the player's counts.
    [Command(29101)]
    private JObject RobMap(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"].DeepClone();
        int needTime = (int)rob["needTime"];
        foreach (JToken convoy in rob["convoys"])
        {
            convoy["timeGo"] = TimeGo(convoy, needTime);
        }
        JToken mine = rob["convoys"].FirstOrDefault(c => (string)c["gpId"] == (string)fields["gid"]);
        rob["myRobTime"] = mine == null ? 0 : needTime - (int)mine["timeGo"];
        foreach (string key in new[] { "needTime", "convoyMaxCount", "pillageMaxCount", "types", "records" })
        {
            rob.Remove(key);
        }
        return rob;
    }

    // The seconds an escort has gone: those since it started, or as stored, at most the whole way.
    private static int TimeGo(JToken convoy, int needTime)
    {
        int timeGo = convoy["startedAt"] == null ? (int)convoy["timeGo"] : (int)(Now() - (long)convoy["startedAt"]);
        return System.Math.Min(timeGo, needTime);
    }

    // RobController.SendLoadRobMGoCommand: an escort starts when one is left and the player's last
    // one has been claimed; its kind is drawn in turn from "types", each with its reward.
    [Command(29100)]
    private JObject RobGo(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"];
        JObject profile = Profile(fields);
        if ((int)rob["convoyedCount"] >= (int)rob["convoyMaxCount"] + (int)rob["buyConvoyCount"])
        {
            return Status(CONVOY_NO_COUNT);
        }
        if (profile == null || rob["convoys"].Any(c => (string)c["gpId"] == (string)profile["gpId"]))
        {
            return Status(CONVOY_ON_WAY);
        }
        JArray types = (JArray)rob["types"];
        JToken type = types[(int)rob["convoyedCount"] % types.Count];
        rob["convoyedCount"] = (int)rob["convoyedCount"] + 1;
        rob["currentType"] = type["type"];
        ((JArray)rob["convoys"]).Add(new JObject
        {
            { "gpId", profile["gpId"] }, { "startedAt", Now() }, { "rewardType", type["type"] },
            { "rewardInfo", type["rewardInfo"].DeepClone() },
            { "playerInfo", new JObject { { "name", profile["name"] }, { "icon", profile["icon"] }, { "level", profile["hero"]["level"] } } },
        });
        RobRecord(rob, ROB_RECORD_START, type["type"], type["rewardInfo"]);
        return new JObject { { "convoyedCount", rob["convoyedCount"] }, { "currentType", type["type"] }, { "rewardInfo", type["rewardInfo"].DeepClone() } };
    }

    // RobController.ConfirmAddFun and SendAddFightTime: one more raid, for a raid item (userToken
    // 1) or for diamonds, only when none is left.
    [Command(29109)]
    private JObject RobBuyPillage(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"];
        JObject profile = Profile(fields);
        if ((int)rob["pillageMaxCount"] + (int)rob["boughtPillageCount"] - (int)rob["pillagedCount"] > 0)
        {
            return Status(PILLAGE_HAS_COUNT);
        }
        JArray cost = (int?)fields["userToken"] == 1 ? Items(PILLAGE_ITEM, 1) : Items(DIAMOND_TYPE, (int)rob["buyPillageCost"]);
        if (ItemNum(profile, (int)cost[0]["type"]) < (int)cost[0]["num"])
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, (int)cost[0]["type"], -(int)cost[0]["num"]);
        rob["boughtPillageCount"] = (int)rob["boughtPillageCount"] + 1;
        return new JObject { { "boughtPillageCount", rob["boughtPillageCount"] }, { "costInfo", cost } };
    }

    // RobController.ConfirmFun: one more escort for an escort item, only when none is left.
    [Command(29114)]
    private JObject RobBuyConvoy(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"];
        JObject profile = Profile(fields);
        if ((int)rob["convoyMaxCount"] + (int)rob["buyConvoyCount"] - (int)rob["convoyedCount"] > 0)
        {
            return Status(CONVOY_HAS_COUNT);
        }
        if (ItemNum(profile, CONVOY_ITEM) < 1)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, CONVOY_ITEM, -1);
        rob["buyConvoyCount"] = (int)rob["buyConvoyCount"] + 1;
        return new JObject { { "costInfo", Items(CONVOY_ITEM, 1) } };
    }

    // RobController.SendLoadRobGetRewardCommand: the player's escort ends and pays its reward; an
    // escort still on its way only with isSpeedUp, for diamonds by the time left (as the client's
    // cost dialog counts them).
    [Command(29105)]
    private JObject RobReward(JObject fields)
    {
        JObject rob = (JObject)Pvp()["rob"];
        JObject profile = Profile(fields);
        JToken mine = rob["convoys"].FirstOrDefault(c => (string)c["gpId"] == (string)fields["gid"]);
        int left = mine == null ? 0 : (int)rob["needTime"] - TimeGo(mine, (int)rob["needTime"]);
        if (mine == null || left > 0 && (int?)fields["isSpeedUp"] != 1)
        {
            return Status(NO_CONVOY);
        }
        int cost = left / (int)rob["speedUpTimeUnit"] * (int)rob["speedUpTimeCost"];
        if (ItemNum(profile, DIAMOND_TYPE) < cost)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, DIAMOND_TYPE, -cost);
        foreach (JToken item in mine["rewardInfo"])
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
        }
        mine.Remove();
        rob["currentType"] = 0;
        RobRecord(rob, ROB_RECORD_FINISH, mine["rewardType"], mine["rewardInfo"]);
        return new JObject { { "rewardInfo", mine["rewardInfo"] }, { "costInfo", Items(DIAMOND_TYPE, cost) } };
    }

    private const int ROB_RECORD_START = 1;
    private const int ROB_RECORD_FINISH = 2;

    // The player's escort records, newest first: each start and finish with its cart and reward,
    // and the raids on the player's escorts (type 3, by "name", with what they took).
    private static void RobRecord(JObject rob, int type, JToken rewardType, JToken rewardInfo)
    {
        ((JArray)rob["records"]).Insert(0, new JObject { { "type", type }, { "time", Now() }, { "rewardType", rewardType }, { "rewardInfo", rewardInfo.DeepClone() } });
    }

    // RobRecordController.Create: the player's escort records.
    [Command(29110)]
    private JObject RobRecords(JObject fields)
    {
        return new JObject { { "records", Pvp()["rob"]["records"].DeepClone() } };
    }

    // The player's gold mine of the request's buildingId, null for none.
    private JObject Mine(JObject fields)
    {
        JObject profile = Profile(fields);
        string id = (string)fields["buildingId"];
        bool isMine = profile != null && profile["buildingInfo"].Any(b => (string)b["id"] == id && (string)b["buildingId"] == "building_goldmine");
        return isMine ? (JObject)Pvp()["mines"][id] : null;
    }

    // The coins a gold mine holds: those kept, and those its hourly rate made since the last
    // collection, up to what it holds at most.
    private static int MineNum(JObject mine)
    {
        return (int)System.Math.Min((long)mine["maxNum"], (long)mine["num"] + (long)mine["vate"] * (Now() - (long)mine["lastTime"]) / 3600);
    }

    // GoldMinePanelController.LoadGoodsMineInfo: the mine's dispatch slots, rate and coins.
    [Command(29301)]
    private JObject GoldMineInfo(JObject fields)
    {
        JObject mine = Mine(fields);
        if (mine == null)
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "eidolons", mine["eidolons"].DeepClone() }, { "vate", mine["vate"] }, { "maxNum", mine["maxNum"] }, { "curNum", MineNum(mine) } };
    }

    // DispatchBasePanelController.OnGetAllCoin: the mine's coins go to the player.
    [Command(29302)]
    private JObject GoldMineCollect(JObject fields)
    {
        JObject mine = Mine(fields);
        if (mine == null || MineNum(mine) <= 0)
        {
            return Status(mine == null ? BAD_FIELDS : MINE_EMPTY);
        }
        int num = MineNum(mine);
        AddItem(Profile(fields), COIN_ITEM, num);
        mine["num"] = 0;
        mine["lastTime"] = Now();
        return new JObject { { "rewardInfo", Items(COIN_ITEM, num) } };
    }

    // MedalChooseEnemyController.Create: the enemies to win medals from.
    [Command(29801)]
    private JObject MedalEnemies(JObject fields)
    {
        return new JObject { { "enemies", Pvp()["medal"]["enemies"].DeepClone() } };
    }

    // BossPVEManager.SendLoadCommand: the level each boss has reached.
    [Command(29501)]
    private JObject BossInfo(JObject fields)
    {
        return new JObject { { "bosses", Pvp()["bosses"].DeepClone() } };
    }

    // ShadowIslandManager.SendLoadCommand: the checkpoint to fight next and the resets left.
    [Command(29601)]
    private JObject ShadowIslandInfo(JObject fields)
    {
        return (JObject)Pvp()["shadowIsland"].DeepClone();
    }

    // ShadowIslandMainController.OnReset: a reset left opens the island again from the first
    // checkpoint.
    [Command(29603)]
    private JObject ShadowIslandReset(JObject fields)
    {
        JObject island = (JObject)Pvp()["shadowIsland"];
        if ((int)island["resetNums"] <= 0)
        {
            return Status(NO_RESET);
        }
        island["resetNums"] = (int)island["resetNums"] - 1;
        island["checkpoint"] = 0;
        return (JObject)island.DeepClone();
    }

    // DarkCaveManager.SendLoadCommand: the floor reached and the player's dark cave team.
    [Command(29701)]
    private JObject DarkCaveInfo(JObject fields)
    {
        return (JObject)Pvp()["darkCave"].DeepClone();
    }

    // The player's default attack team, as the battles of the trials fight with it.
    private static JArray DefaultTeam(JObject profile)
    {
        return Team(profile, profile["attackTeams"][(int)profile["defaultAttackTeam"]].Select(t => (int)t));
    }

    // One fighter made from a value: the model, its hp and a tenth of it as attack.
    private static JObject Fighter(int charactorId, int pos, int hp)
    {
        return new JObject { { "charactorId", charactorId }, { "pos", pos }, { "hp", hp }, { "attack", hp / 10 } };
    }

    // A won battle gives its rewards; the answer carries the battle, its result and what it gave.
    private static JObject BattleAnswer(JObject profile, JObject battle, JToken rewards)
    {
        int isWin = (int)battle["lastResult"];
        JArray given = isWin == 1 ? (JArray)rewards.DeepClone() : new JArray();
        foreach (JToken item in given)
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
        }
        return new JObject { { "battleParam", battle }, { "isWin", isWin }, { "rewardInfo", given } };
    }

    // MedalChooseEnemyController: the default team against the enemy's; a win gives its rewards and
    // its medal piece.
    [Command(29802)]
    private JObject MedalBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken enemy = Pvp()["medal"]["enemies"].FirstOrDefault(e => (int)e["id"] == (int?)fields["enemyId"]);
        if (profile == null || enemy == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject answer = BattleAnswer(profile, Fight(DefaultTeam(profile), (JArray)enemy["team"]), enemy["rewardInfo"]);
        if ((int)answer["isWin"] == 1)
        {
            AddItem(profile, (int)enemy["piece"]["type"], (int)enemy["piece"]["num"]);
            answer["piece"] = enemy["piece"].DeepClone();
        }
        return answer;
    }

    // WorldBossController.OnFight: on one of its days, the default team against the boss's level;
    // the fight's reward comes with any result, the kill's with a win, which raises the boss a
    // level while it has more.
    [Command(29502)]
    private JObject BossBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken boss = Pvp()["bosses"].FirstOrDefault(b => (int)b["bossId"] == (int?)fields["bossId"]);
        int today = (int)System.DateTime.Now.DayOfWeek == 0 ? 7 : (int)System.DateTime.Now.DayOfWeek;
        if (profile == null || boss == null || !boss["days"].Any(d => (int)d == today))
        {
            return Status(BOSS_CLOSED);
        }
        JToken level = boss["levels"][(string)boss["level"]];
        JObject answer = BattleAnswer(profile, Fight(DefaultTeam(profile), (JArray)level["team"]), level["killReward"]);
        foreach (JToken item in level["battleReward"])
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
            ((JArray)answer["rewardInfo"]).Add(item.DeepClone());
        }
        if ((int)answer["isWin"] == 1 && boss["levels"][((int)boss["level"] + 1).ToString()] != null)
        {
            boss["level"] = (int)boss["level"] + 1;
        }
        answer["bosses"] = BossInfo(fields)["bosses"];
        return answer;
    }

    // A stage of a trial fought: the team against the stage's guard; a win moves the state's stage
    // counter on and gives the coins.
    private static JObject StageBattle(JObject profile, JObject state, string key, JArray team, JObject guard, int coins)
    {
        JObject answer = BattleAnswer(profile, Fight(team, new JArray { guard }), Items(COIN_ITEM, coins));
        state[key] = (int)state[key] + (int)answer["isWin"];
        answer.Merge(state.DeepClone());
        return answer;
    }

    // ShadowIslandMainController.OnFight: the default team against the next checkpoint's guard,
    // each stronger than the last.
    [Command(29602)]
    private JObject ShadowIslandBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject island = (JObject)Pvp()["shadowIsland"];
        int checkpoint = (int)island["checkpoint"];
        if (profile == null || checkpoint >= SHADOW_CHECKPOINTS)
        {
            return Status(BAD_FIELDS);
        }
        return StageBattle(profile, island, "checkpoint", DefaultTeam(profile), Fighter(2, 0, 100 * (checkpoint + 1)), 50 * (checkpoint + 1));
    }

    // DarkCaveController.OnFight: the dark cave team against the floor's guard, each floor
    // stronger.
    [Command(29702)]
    private JObject DarkCaveBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject cave = (JObject)Pvp()["darkCave"];
        if (profile == null)
        {
            return Status(BAD_FIELDS);
        }
        int floor = (int)cave["floor"];
        return StageBattle(profile, cave, "floor", Team(profile, cave["team"].Select(t => (int)t)), Fighter(10002, 0, 150 * floor), 30 * floor);
    }

    // A grapple side's fighters: its teams' members in order, each in the next slot, with the
    // member's battle value as hp.
    private static JArray GrappleTeam(JToken fightingInfo)
    {
        JArray team = new JArray();
        foreach (int id in fightingInfo["attackTeams"].SelectMany(t => t).Select(t => (int)t).Where(id => id > 0))
        {
            team.Add(Fighter(id, team.Count, (int)fightingInfo["memberInfoJo"][id.ToString()]["battleCombat"]));
        }
        return team;
    }

    // GrappleFightReadyController.OnSendChallege: the player's grapple teams against the matched
    // opponent's, while fights are left. A win adds points (more on a streak), a loss costs some;
    // the fight is logged.
    [Command(29202)]
    private JObject GrappleBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken target = Pvp()["grapple"]["opponents"].FirstOrDefault(o => (string)o["enemyKey"] == (string)fields["enemyKey"]);
        if (profile == null || target == null)
        {
            return Status(NO_MATCH);
        }
        JObject grapple = (JObject)profile["grappleInfo"];
        JObject rules = (JObject)Pvp()["grapple"]["rules"];
        if ((int)grapple["battleTimes"] <= 0)
        {
            return Status(NO_GRAPPLE_TIMES);
        }
        JObject answer = BattleAnswer(profile, Fight(GrappleTeam(grapple["fightingInfo"]), GrappleTeam(target["fightingInfo"])), rules["winReward"]);
        int isWin = (int)answer["isWin"];
        grapple["streakingNum"] = isWin == 1 ? (int)grapple["streakingNum"] + 1 : 0;
        int streakScore = (int)grapple["streakingNum"] > 1 ? (int)rules["streakScore"] : 0;
        grapple["score"] = (int)grapple["score"] + (isWin == 1 ? (int)rules["winScore"] + streakScore : -(int)rules["loseScore"]);
        grapple["battleTimes"] = (int)grapple["battleTimes"] - 1;
        ((JArray)grapple["fightingLogs"]).Add(new JObject
        {
            { "id", grapple["fightingLogs"].Count() + 1 }, { "bGpId", profile["gpId"] }, { "bN", profile["name"] },
            { "tGpId", target["enemyKey"] }, { "tN", target["name"] }, { "isWin", isWin }, { "createdAt", Now() },
        });
        answer["battleParams"] = new JArray { answer["battleParam"] };
        answer.Remove("battleParam");
        answer["isWinJa"] = new JArray { isWin };
        answer["rank"] = grapple["rank"];
        answer["battleTimes"] = grapple["battleTimes"];
        answer["winAddScore"] = rules["winScore"];
        answer["winAddScoreByStreaking"] = streakScore;
        answer["loseCostScore"] = rules["loseScore"];
        return answer;
    }

    // BattleOfHonorItem.OnReplay and BattleOfHonorRecordItem.OnPalyRecord: the logged fight's two
    // teams fought again as they fought.
    [Command(30005)]
    private JObject HonorReplay(JObject fields)
    {
        JToken log = Pvp()["honor"]["logs"][(string)fields["logId"]];
        if (log == null)
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "battleParam", Fight((JArray)log["attack"], (JArray)log["defend"]) } };
    }
}
