// The stand-in server's hero story and hero star trial battles (client: Base.HeroStoryController,
// Base.EidolonTrialsController, HeroDungeonBattleSceneHandler, HeroImproveBattleSceneHandler), over
// the role's "heroStory" tries and clears, its hero and "heroAdvanceStarInfo", and the story rows
// and trial enemies of data/herostory.json. A start computes the battle (CommandTable.Fight) and
// keeps its result as the role's "pendingBattle"; the end applies that result, whatever the client
// reports. Start codes chosen: 21211 (the story's end is 21212) and 25003 (the trial's end 25004).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // Chosen status codes: no tries left for the story's menu; the star trial is closed for now.
    private const int HERO_STORY_NO_COUNT = 2121;
    private const int HERO_TRIAL_CLOSED = 2501;

    private JToken HeroStory(JObject fields, out JToken menu)
    {
        JObject profile = Profile(fields);
        int menuId = (int?)fields["id"] ?? 0;
        int storyIndex = (int?)fields["storyIndex"] ?? 0;
        menu = profile == null ? null : profile["heroStory"].FirstOrDefault(m => (int)m["id"] == menuId);
        return state_["heroStories"].FirstOrDefault(s => (int)s["menuId"] == menuId && (int)s["storyIndex"] == storyIndex);
    }

    // The player's default attack team against the story's enemies, while the menu has tries.
    [Command(21211)]
    private JObject HeroStoryBattle(JObject fields)
    {
        JToken menu;
        JToken story = HeroStory(fields, out menu);
        if (menu == null || story == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((int)menu["count"] <= 0)
        {
            return Status(HERO_STORY_NO_COUNT);
        }
        JObject profile = Profile(fields);
        JObject battle = Fight(Team(profile, profile["attackTeams"][(int)profile["defaultAttackTeam"]].Select(t => (int)t)), (JArray)story["enemies"]);
        profile["pendingBattle"] = new JObject { { "story", story }, { "result", battle["lastResult"] } };
        return new JObject { { "battleParam", battle } };
    }

    // A won story spends a try, records the clear and gives the story's rewards and hero exp. A quit or a loss
    // changes nothing.
    [Command(21212)]
    private JObject HeroStoryBattleEnd(JObject fields)
    {
        JToken menu;
        JToken story = HeroStory(fields, out menu);
        JObject profile = Profile(fields);
        JToken pending = profile == null ? null : profile["pendingBattle"];
        if (menu == null || story == null || pending == null || !JToken.DeepEquals(pending["story"], story))
        {
            return Status(BAD_FIELDS);
        }
        profile.Remove("pendingBattle");
        if ((bool?)fields["battleResult"]["isQuit"] == true || (int)pending["result"] != 1)
        {
            return new JObject();
        }
        menu["count"] = (int)menu["count"] - 1;
        if (!menu["clearStory"].Any(i => (int)i == (int)story["storyIndex"]))
        {
            ((JArray)menu["clearStory"]).Add(story["storyIndex"]);
        }
        foreach (JToken item in story["rewardInfo"])
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
        }
        return AddHeroExp(profile, (int?)story["heroExp"] ?? 0, new JObject { { "rewardInfo", story["rewardInfo"].DeepClone() } });
    }

    // The hero alone against the enemies of its next star, while the trial is open.
    [Command(25003)]
    private JObject HeroImproveBattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken enemies = profile == null ? null : state_["heroImprove"]["enemies"][((int)profile["hero"]["star"] + 1).ToString()];
        if (enemies == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((long)profile["heroAdvanceStarInfo"]["nextOpenTime"] > Now())
        {
            return Status(HERO_TRIAL_CLOSED);
        }
        JObject battle = Fight(Team(profile, new[] { (int)profile["hero"]["heroId"] }), (JArray)enemies);
        profile["pendingBattle"] = new JObject { { "trial", profile["hero"]["star"] }, { "result", battle["lastResult"] } };
        return new JObject { { "battleParam", battle } };
    }

    // A won trial raises the hero's star and opens the trial again at once; a loss or a quit
    // closes it for "waitSeconds".
    [Command(25004)]
    private JObject HeroImproveBattleEnd(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken pending = profile == null ? null : profile["pendingBattle"];
        if (pending == null || (int?)pending["trial"] != (int)profile["hero"]["star"])
        {
            return Status(BAD_FIELDS);
        }
        profile.Remove("pendingBattle");
        JObject info = (JObject)profile["heroAdvanceStarInfo"];
        if ((bool?)fields["battleResult"]["isQuit"] != true && (int)pending["result"] == 1)
        {
            profile["hero"]["star"] = (int)profile["hero"]["star"] + 1;
            info["nextOpenTime"] = 0;
            return new JObject { { "hero", profile["hero"].DeepClone() } };
        }
        info["nextOpenTime"] = Now() + (int)state_["heroImprove"]["waitSeconds"];
        return new JObject { { "nextOpenTime", info["nextOpenTime"] } };
    }
}
