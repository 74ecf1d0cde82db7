// The stand-in game server's guild commands (client: Base.GuildManager, Base.GuildNetCommand and the
// guild panels), answered from the "guilds" of the player's state; "gid" is the player's gpId.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // Guild status codes, as Base.GuildNetCommand and GuildManager read them.
    private const int NOT_IN_GUILD = 3010;
    private const int GUILD_HAS_OTHER_MEMBERS = 3012;

    private JArray Guilds()
    {
        return (JArray)state_["guilds"];
    }

    private JObject GuildOf(JObject fields)
    {
        string gid = (string)fields["gid"];
        return Guilds().Children<JObject>().FirstOrDefault(g => g["members"].Any(m => (string)m["gpId"] == gid));
    }

    // The guild's details and members; no "societyDetailInfo" when the player is in no guild.
    [Command(23304)]
    private JObject GuildInfo(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return new JObject();
        }
        JObject detail = (JObject)guild.DeepClone();
        detail.Remove("members");
        detail.Remove("applicants");
        detail.Remove("logs");
        detail.Remove("tasks");
        detail.Remove("landTeams");
        detail["memberCount"] = guild["members"].Count();
        return new JObject { { "societyDetailInfo", detail }, { "members", guild["members"] } };
    }

    [Command(23314)]
    private JObject GuildApplicants(JObject fields)
    {
        JObject guild = GuildOf(fields);
        return guild == null ? Status(NOT_IN_GUILD) : new JObject { { "members", guild["applicants"] } };
    }

    [Command(22605)]
    private JObject GuildTasks(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JObject profile = Profile(fields);
        return new JObject { { "societyDailyTaskInfo", new JArray(guild["tasks"].Select(t => MemberTask(profile, (int)t["taskId"]))) },
            { "societyReceivedInfo", profile["societyTasksReceived"] } };
    }

    // The member's own progress on a guild task, made at 0 the first time it is asked for.
    private JObject MemberTask(JObject profile, int taskId)
    {
        JArray tasks = (JArray)profile["societyTasks"];
        JObject task = tasks.Children<JObject>().FirstOrDefault(t => (int)t["taskId"] == taskId);
        if (task == null)
        {
            task = new JObject { { "taskId", taskId }, { "dtv", 0 } };
            tasks.Add(task);
        }
        return task;
    }

    // An action that the guild's tasks count ("counts" of their config) moves the member's progress.
    private void CountGuildTasks(JObject guild, JObject profile, string action)
    {
        foreach (JToken config in state_["guildTaskConfigs"].Where(c => (string)c["counts"] == action && guild["tasks"].Any(t => (int)t["taskId"] == (int)c["taskId"])))
        {
            JObject task = MemberTask(profile, (int)config["taskId"]);
            task["dtv"] = (int)task["dtv"] + 1;
        }
    }

    // Leaving: the president may leave only as the last member, which ends the guild. The member
    // leaves the land teams too, and the guild's log tells it (type 6, log_quit).
    [Command(23309)]
    private JObject GuildQuit(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JArray members = (JArray)guild["members"];
        if ((string)guild["lordGpId"] == (string)fields["gid"] && members.Count > 1)
        {
            return Status(GUILD_HAS_OTHER_MEMBERS);
        }
        members.Children<JObject>().First(m => (string)m["gpId"] == (string)fields["gid"]).Remove();
        guild.SelectTokens("landTeams.*[*]").Where(m => (string)m["gpId"] == (string)fields["gid"]).ToList().ForEach(m => m.Remove());
        JObject profile = Profile(fields);
        profile.Remove("societyId");
        AddGuildLog(guild, 6, profile["name"]);
        if (members.Count == 0)
        {
            guild.Remove();
        }
        return new JObject();
    }

    // A line of the guild's log: its type (the place of its text among GuildLogInfo's keys), by the
    // member named.
    private static void AddGuildLog(JObject guild, int type, JToken name, int devoteId = 0)
    {
        ((JArray)guild["logs"]).Add(new JObject { { "type", type }, { "createAt", Now() }, { "name", name }, { "devoteId", devoteId }, { "args", new JArray(name) } });
    }
    private const int DONATE_NO_COUNT = 3063;
    private const int BOX_NOT_REACHED = 3064;

    // A donation: the cost taken from the knapsack, the gains to the guild's wealth and activity,
    // and a devote entry in the guild's log.
    [Command(23322)]
    private JObject GuildDonate(JObject fields)
    {
        JObject guild = GuildOf(fields);
        JObject profile = Profile(fields);
        JObject devote = (JObject)state_["guildDevotes"].FirstOrDefault(d => (int)d["id"] == (int)fields["devoteId"]);
        if (guild == null || devote == null)
        {
            return Status(guild == null ? NOT_IN_GUILD : BAD_FIELDS);
        }
        int costType = (int)devote["cost"]["type"];
        int costNum = (int)devote["cost"]["num"];
        if ((int)profile["societyDevoteAvailableCount"] <= 0)
        {
            return Status(DONATE_NO_COUNT);
        }
        if (ItemNum(profile, costType) < costNum)
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, costType, -costNum);
        profile["societyDevoteAvailableCount"] = (int)profile["societyDevoteAvailableCount"] - 1;
        guild["societyWealth"] = (int)guild["societyWealth"] + (int)devote["societyWealth"];
        guild["treasureScore"] = (int)guild["treasureScore"] + (int)devote["treasureScore"];
        CountGuildTasks(guild, profile, "donate");
        AddGuildLog(guild, 7, profile["name"], (int)devote["id"]);
        return new JObject { { "costInfo", Items(costType, costNum) }, { "treasureScore", guild["treasureScore"] } };
    }

    // The guild's log entries newer than lastLogTime, at most "count" of the newest, newest first.
    [Command(23313)]
    private JObject GuildLog(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JToken[] logs = guild["logs"].Where(l => (long)l["createAt"] > (long)fields["lastLogTime"]).ToArray();
        return new JObject { { "logs", new JArray(logs.Reverse().Take((int)fields["count"])) } };
    }

    // An activity box: once the guild's activity reaches its score, each member claims it once.
    [Command(23348)]
    private JObject GuildActiveBox(JObject fields)
    {
        JObject guild = GuildOf(fields);
        JObject profile = Profile(fields);
        JObject box = (JObject)state_["guildTreasures"].FirstOrDefault(b => (int)b["id"] == (int)fields["id"]);
        JArray fetched = (JArray)profile["societyTreasureFetchInfo"];
        if (guild == null || box == null || fetched.Any(id => (int)id == (int)box["id"]))
        {
            return Status(guild == null ? NOT_IN_GUILD : BAD_FIELDS);
        }
        if ((int)guild["treasureScore"] < (int)box["score"])
        {
            return Status(BOX_NOT_REACHED);
        }
        fetched.Add(box["id"]);
        AddItem(profile, (int)box["reward"]["type"], (int)box["reward"]["num"]);
        return new JObject { { "rewardInfo", new JArray(box["reward"].DeepClone()) } };
    }
    private const int TASK_NOT_DONE = 3065;
    private const int WORSHIP_NO_COUNT = 3066;

    // A daily task's reward, once its progress reached the target and not claimed yet today.
    [Command(22606)]
    private JObject GuildTaskReward(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        int taskId = (int)fields["taskId"];
        JObject profile = Profile(fields);
        JToken config = state_["guildTaskConfigs"].FirstOrDefault(c => (int)c["taskId"] == taskId);
        JArray received = (JArray)profile["societyTasksReceived"];
        if (!guild["tasks"].Any(t => (int)t["taskId"] == taskId) || config == null || (int)MemberTask(profile, taskId)["dtv"] < (int)config["target"]
            || received.Any(id => (int)id == taskId))
        {
            return Status(TASK_NOT_DONE);
        }
        received.Add(taskId);
        AddItem(profile, (int)config["reward"]["type"], (int)config["reward"]["num"]);
        return new JObject { { "rewardInfo", new JArray(config["reward"].DeepClone()) } };
    }

    // The day's worship and cheer: the count left and the members already worshipped or cheered.
    [Command(23324)]
    private JObject GuildWorshipInfo(JObject fields)
    {
        JObject worship = (JObject)Profile(fields)["societyWorship"];
        return new JObject { { "availableCount", worship["availableCount"] }, { "worshippedGpIds", worship["worshipped"] }, { "encouragedGpIds", worship["encouraged"] } };
    }

    [Command(23325)]
    private JObject GuildWorship(JObject fields)
    {
        return WorshipOrCheer(fields, "worshipped", "worshipReward");
    }

    [Command(23326)]
    private JObject GuildCheer(JObject fields)
    {
        return WorshipOrCheer(fields, "encouraged", "cheerReward");
    }

    // A fellow member is worshipped (higher level) or cheered (not higher) once a day, while the
    // day's count lasts.
    private JObject WorshipOrCheer(JObject fields, string list, string rewardName)
    {
        JObject guild = GuildOf(fields);
        JObject profile = Profile(fields);
        JObject worship = (JObject)profile["societyWorship"];
        string target = (string)fields["targetGpId"];
        if (guild == null || !guild["members"].Any(m => (string)m["gpId"] == target) || target == (string)fields["gid"]
            || worship["worshipped"].Concat(worship["encouraged"]).Any(id => (string)id == target))
        {
            return Status(guild == null ? NOT_IN_GUILD : BAD_FIELDS);
        }
        if ((int)worship["availableCount"] <= 0)
        {
            return Status(WORSHIP_NO_COUNT);
        }
        worship["availableCount"] = (int)worship["availableCount"] - 1;
        ((JArray)worship[list]).Add(target);
        JToken reward = state_[rewardName];
        AddItem(profile, (int)reward["type"], (int)reward["num"]);
        return new JObject { { "rewardInfo", new JArray(reward.DeepClone()) } };
    }

    // The guild's lock-demon (seal) event: the members who joined, in joining order.
    private const int LOCK_DEMON_FULL = 3067;
    private const int CALL_TOO_OFTEN = 3068;

    [Command(23360)]
    private JObject LockDemonInfo(JObject fields)
    {
        JObject guild = GuildOf(fields);
        return guild == null ? Status(NOT_IN_GUILD) : new JObject { { "memberInfo", guild["lockDemon"] } };
    }

    [Command(23361)]
    private JObject LockDemonJoin(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JArray joined = (JArray)guild["lockDemon"];
        if (joined.Count >= 3)
        {
            return Status(LOCK_DEMON_FULL);
        }
        if (!joined.Any(m => (string)m["gpId"] == (string)fields["gid"]))
        {
            joined.Add(new JObject { { "gpId", fields["gid"] } });
        }
        return new JObject { { "memberInfo", joined } };
    }

    // Calling the members posts a message to the guild's chat with the link that opens the seal,
    // at most once per chatSpaceTime (the client's limit too), while the seal is not full.
    [Command(23362)]
    private JObject LockDemonCallMembers(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JArray chats = (JArray)(guild["chats"] ?? (guild["chats"] = new JArray()));
        JToken last = chats.LastOrDefault(c => (string)c["fromGpId"] == (string)fields["gid"]);
        if (((JArray)guild["lockDemon"]).Count >= 3)
        {
            return Status(LOCK_DEMON_FULL);
        }
        if (last != null && Now() - (long)last["time"] < (int)state_["chatSpaceTime"])
        {
            return Status(CALL_TOO_OFTEN);
        }
        JObject profile = Profile(fields);
        JObject chat = new JObject { { "id", System.Guid.NewGuid().ToString("N") }, { "fromGpId", fields["gid"] }, { "fromName", profile["name"] },
            { "fromLevel", profile["hero"]["level"] }, { "fromIcon", profile["icon"] }, { "type", 2 }, { "time", Now() },
            { "content", "[url=OpenLockDemonUI]" + state_["lockDemonCallText"] + "[/url]" } };
        chats.Add(chat);
        return new JObject { { "chatInfo", chat } };
    }

    // The guild-battle badge ranking: the guilds in the battle, most badges first.
    [Command(23371)]
    private JObject GuildBadgeRank(JObject fields)
    {
        var guilds = Guilds().Children<JObject>().Where(g => g["battle"] != null)
            .OrderByDescending(g => (int?)g["badgeNum"] ?? 0).ToList();
        return new JObject { { "ranks", new JArray(guilds.Select((g, i) => new JObject {
            { "rank", i + 1 }, { "logoId", g["logoId"] }, { "name", g["name"] }, { "badgeNum", (int?)g["badgeNum"] ?? 0 } })) } };
    }

    // A new logo for the player's guild.
    [Command(23315)]
    private JObject GuildChangeLogo(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        guild["logoId"] = fields["logo"];
        return new JObject();
    }

    // The lands of the chapters and who holds them, and whether occupying is open now.
    [Command(23380)]
    private JObject GuildLandOccupyInfo(JObject fields)
    {
        return (JObject)state_["landOccupy"].DeepClone();
    }

    // A chapter's team of the player's guild, in its order: each member's icon, level, name and power.
    private const int LAND_TEAM_FULL = 3070;

    private JArray LandTeam(JObject guild, JObject fields)
    {
        JObject teams = (JObject)(guild["landTeams"] ?? (guild["landTeams"] = new JObject()));
        string chapter = (string)fields["chapterId"];
        return (JArray)(teams[chapter] ?? (teams[chapter] = new JArray()));
    }

    [Command(23381)]
    private JObject GuildLandTeam(JObject fields)
    {
        JObject guild = GuildOf(fields);
        return guild == null ? Status(NOT_IN_GUILD) : new JObject { { "members", LandTeam(guild, fields) } };
    }

    // The player puts himself in the chapter's team, while it has a free place.
    [Command(23382)]
    private JObject GuildLandTeamJoin(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JArray team = LandTeam(guild, fields);
        if (!team.Any(m => (string)m["gpId"] == (string)fields["gid"]))
        {
            if (team.Count >= (int)state_["landTeamSize"])
            {
                return Status(LAND_TEAM_FULL);
            }
            JObject profile = Profile(fields);
            team.Add(new JObject { { "gpId", fields["gid"] }, { "icon", profile["icon"] }, { "level", profile["hero"]["level"] },
                { "name", profile["name"] }, { "battleCombat", profile["battleVal"] } });
        }
        return new JObject { { "members", team } };
    }

    // A drag swaps the members of two places (numbered from 1).
    [Command(23383)]
    private JObject GuildLandTeamOrder(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JArray team = LandTeam(guild, fields);
        int from = (int)fields["from"] - 1;
        int to = (int)fields["to"] - 1;
        if (from < 0 || to < 0 || from >= team.Count || to >= team.Count)
        {
            return Status(BAD_FIELDS);
        }
        JToken moved = team[from];
        team[from] = team[to].DeepClone();
        team[to] = moved.DeepClone();
        return new JObject { { "members", team } };
    }

    // The guild list for a player in no guild, each with whether the player's application waits.
    [Command(23301)]
    private JObject GuildList(JObject fields)
    {
        return new JObject { { "societys", new JArray(Guilds().Children<JObject>().Select(g => new JObject {
            { "id", g["id"] }, { "name", g["name"] }, { "guildLevel", g["guildLevel"] }, { "logoId", g["logoId"] },
            { "announcement", g["announcement"] }, { "memberCount", g["members"].Count() }, { "maxMemberCount", g["maxMemberCount"] },
            { "hasApply", g["applicants"].Any(a => (string)a["gpId"] == (string)fields["gid"]) } })) } };
    }

    private const int ALREADY_IN_GUILD = 3003;
    private const int NO_APPLICATION = 3015;

    // Applying: a guild open to all (applyLimitType 0) takes in a player of the power it asks at
    // once while it has room, the others keep the application for the president. Joining changes
    // the player's guild info, which the answer's notice (3015) tells the client.
    [Command(23305)]
    private JObject GuildApply(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject guild = Guilds().Children<JObject>().FirstOrDefault(g => (string)g["id"] == (string)fields["societyId"]);
        if (GuildOf(fields) != null)
        {
            return Status(ALREADY_IN_GUILD);
        }
        if (guild == null || guild["applicants"].Any(a => (string)a["gpId"] == (string)fields["gid"]))
        {
            return Status(BAD_FIELDS);
        }
        JObject member = new JObject { { "gpId", fields["gid"] }, { "name", profile["name"] }, { "icon", profile["icon"] }, { "level", profile["hero"]["level"] } };
        if ((int)guild["applyLimitType"] != 0 || (int)profile["battleVal"] < (int)guild["applyLimitCombat"] || guild["members"].Count() >= (int)guild["maxMemberCount"])
        {
            ((JArray)guild["applicants"]).Add(member);
            return new JObject();
        }
        member["duty"] = 2;
        ((JArray)guild["members"]).Add(member);
        profile["societyId"] = guild["id"];
        AddGuildLog(guild, 4, profile["name"]);
        return new JObject { { "msgs", new JArray(new JObject { { "msgId", System.Guid.NewGuid().ToString("N") }, { "type", 3015 }, { "content", "" },
            { "createTime", Now() }, { "vaildEndTime", Now() + 86400 } }) } };
    }

    // The president or the vice president takes an applicant in as a member (its guild at its next
    // guild info) or refuses it (it may apply again).
    [Command(23306)]
    private JObject GuildAgreeApply(JObject fields)
    {
        JObject guild = GuildOf(fields);
        JToken applicant = Applicant(guild, fields);
        if (applicant == null)
        {
            return Status(guild == null ? NOT_IN_GUILD : NO_APPLICATION);
        }
        JObject member = (JObject)applicant.DeepClone();
        member["duty"] = 2;
        applicant.Remove();
        ((JArray)guild["members"]).Add(member);
        JObject profile = Profile(new JObject { { "gid", member["gpId"] } });
        if (profile != null)
        {
            profile["societyId"] = guild["id"];
        }
        AddGuildLog(guild, 4, member["name"]);
        return new JObject();
    }

    [Command(23307)]
    private JObject GuildRefuseApply(JObject fields)
    {
        JObject guild = GuildOf(fields);
        JToken applicant = Applicant(guild, fields);
        if (applicant == null)
        {
            return Status(guild == null ? NOT_IN_GUILD : NO_APPLICATION);
        }
        applicant.Remove();
        return new JObject();
    }

    // The application of applyGpId to the player's guild, when the player is its president or vice.
    private JToken Applicant(JObject guild, JObject fields)
    {
        JToken me = guild == null ? null : guild["members"].FirstOrDefault(m => (string)m["gpId"] == (string)fields["gid"]);
        if (me == null || (int)me["duty"] > 1)
        {
            return null;
        }
        return guild["applicants"].FirstOrDefault(a => (string)a["gpId"] == (string)fields["applyGpId"]);
    }

    [Command(23308)]
    private JObject GuildCancelApply(JObject fields)
    {
        JToken applicant = Guilds().Children<JObject>().Where(g => (string)g["id"] == (string)fields["societyId"])
            .SelectMany(g => g["applicants"]).FirstOrDefault(a => (string)a["gpId"] == (string)fields["gid"]);
        if (applicant == null)
        {
            return Status(NO_APPLICATION);
        }
        applicant.Remove();
        return new JObject();
    }

    // The guild's skills: the levels the player learned and the highest each skill may reach.
    [Command(23349)]
    private JObject GuildSkills(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        return new JObject { { "memberSkillInfo", Profile(fields)["societySkills"] ?? new JArray() }, { "societySkillInfo", guild["skills"] } };
    }

    private const int SKILL_AT_GUILD_LIMIT = 3069;

    // A member learns a skill's next level, up to the guild's highest, for that level's cost (the
    // client's GameConfigSocietySkillLevel).
    [Command(23350)]
    private JObject GuildSkillLearn(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        JObject profile = Profile(fields);
        int skillId = (int)fields["skillId"];
        JObject skill = SkillOf((JArray)profile["societySkills"], skillId, "level");
        int next = (int)skill["level"] + 1;
        if (next > (int)SkillOf((JArray)guild["skills"], skillId, "maxLevel")["maxLevel"])
        {
            return Status(SKILL_AT_GUILD_LIMIT);
        }
        JToken row = Config("GameConfigSocietySkillLevel").First(r => (int)r["id"] == skillId && (int)r["level"] == next);
        return PaySkillLevel(profile, row, skill, "level", "memberSkillInfo");
    }

    // The president raises a skill's highest level in the guild for its cost (the client's
    // GameConfigSocietySkillUpperLevel, by the new highest level).
    [Command(23351)]
    private JObject GuildSkillRaise(JObject fields)
    {
        JObject guild = GuildOf(fields);
        if (guild == null)
        {
            return Status(NOT_IN_GUILD);
        }
        int skillId = (int)fields["skillId"];
        JObject skill = SkillOf((JArray)guild["skills"], skillId, "maxLevel");
        JToken row = Config("GameConfigSocietySkillUpperLevel").FirstOrDefault(r => (int)r["id"] == skillId && (int)r["maxLevel"] == (int)skill["maxLevel"] + 1);
        if ((string)guild["lordGpId"] != (string)fields["gid"] || row == null)
        {
            return Status(BAD_FIELDS);
        }
        return PaySkillLevel(Profile(fields), row, skill, "maxLevel", "societySkillInfo");
    }

    // A skill's entry in a list of levels, at 0 the first time.
    private static JObject SkillOf(JArray skills, int skillId, string level)
    {
        JObject skill = skills.Children<JObject>().FirstOrDefault(s => (int)s["skillId"] == skillId);
        if (skill == null)
        {
            skill = new JObject { { "skillId", skillId }, { level, 0 } };
            skills.Add(skill);
        }
        return skill;
    }

    // The row's cost taken, the skill's level (or highest level) one up, answered under answerName.
    private JObject PaySkillLevel(JObject profile, JToken row, JObject skill, string level, string answerName)
    {
        JObject answer = Pay(profile, new JObject { { "costInfo", row["costInfo"] }, { "rewardInfo", new JArray() } }, () => skill[level] = (int)skill[level] + 1);
        if (answer["sc"] == null)
        {
            answer[answerName] = skill;
        }
        return answer;
    }

    // What a change of the player's guild changes: the hero and the guild's skills.
    [Command(23352)]
    private JObject GuildSystemInfo(JObject fields)
    {
        JObject answer = GuildSkills(new JObject { { "gid", fields["gpId"] } });
        answer["hero"] = Profile(new JObject { { "gid", fields["gpId"] } })["hero"];
        return answer;
    }

    // A city's log in the guild alliance battle (the city is its guild).
    [Command(23370)]
    private JObject GuildCityBattleLog(JObject fields)
    {
        JObject guild = Guilds().Children<JObject>().FirstOrDefault(g => (string)g["id"] == (string)fields["cityId"]);
        return guild == null ? Status(BAD_FIELDS) : new JObject { { "logs", guild["attackLogs"] ?? new JArray() } };
    }
}
