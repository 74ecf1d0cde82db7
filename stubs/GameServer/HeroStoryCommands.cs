// The stand-in server's hero story and hero star trial battle ends (client: HeroDungeonBattleSceneHandler,
// HeroImproveBattleSceneHandler), over the role's "heroStory" tries and clears, its hero and
// "heroAdvanceStarInfo", and the story rows of data/herostory.json.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // Chosen status code: no tries left for the story's menu.
    private const int HERO_STORY_NO_COUNT = 2121;

    // A played story battle is won when the hero's battle value reaches the story's; a win spends a
    // try, records the clear and gives the story's rewards. A quit or a loss changes nothing.
    [Command(21212)]
    private JObject HeroStoryBattleEnd(JObject fields)
    {
        JObject profile = Profile(fields);
        int menuId = (int?)fields["id"] ?? 0;
        int storyIndex = (int?)fields["storyIndex"] ?? 0;
        JToken menu = profile == null ? null : profile["heroStory"].FirstOrDefault(m => (int)m["id"] == menuId);
        JToken story = state_["heroStories"].FirstOrDefault(s => (int)s["menuId"] == menuId && (int)s["storyIndex"] == storyIndex);
        if (menu == null || story == null)
        {
            return Status(BAD_FIELDS);
        }
        if ((bool?)fields["battleResult"]["isQuit"] ?? false)
        {
            return new JObject();
        }
        if ((int)menu["count"] <= 0)
        {
            return Status(HERO_STORY_NO_COUNT);
        }
        if ((int)profile["hero"]["battleCombat"] < (int)story["combat"])
        {
            return new JObject();
        }
        menu["count"] = (int)menu["count"] - 1;
        if (!menu["clearStory"].Any(i => (int)i == storyIndex))
        {
            ((JArray)menu["clearStory"]).Add(storyIndex);
        }
        foreach (JToken item in story["rewardInfo"])
        {
            AddItem(profile, (int)item["type"], (int)item["num"]);
        }
        return new JObject { { "rewardInfo", story["rewardInfo"].DeepClone() } };
    }

    // The star trial's end, with the result the client played: a win raises the hero's star and
    // opens the trial again at once; a loss or a quit closes it for "waitSeconds".
    [Command(25004)]
    private JObject HeroImproveBattleEnd(JObject fields)
    {
        JObject profile = Profile(fields);
        if (profile == null)
        {
            return Status(BAD_FIELDS);
        }
        JObject summary = (JObject)fields["battleResult"];
        JObject info = (JObject)profile["heroAdvanceStarInfo"];
        if (!((bool?)summary["isQuit"] ?? false) && (int?)summary["result"] == 1)
        {
            profile["hero"]["star"] = (int)profile["hero"]["star"] + 1;
            info["nextOpenTime"] = 0;
            return new JObject { { "hero", profile["hero"].DeepClone() } };
        }
        info["nextOpenTime"] = Now() + (int)state_["heroImprove"]["waitSeconds"];
        return new JObject { { "nextOpenTime", info["nextOpenTime"] } };
    }
}
