// The stand-in game server's artifact commands (client: Base.ArtifactLevelCtr,
// Base.ArtifactRebirthController): the role's "artifactInfo" list and the rules of "artifactRules"
// (data/artifact.json): the exp each exp item gives, the dismantle cost and the sell price, the cost
// of each star and the step exp of each step exp item. Assist and lineup: Base.ArtifactAssistCtr,
// EidolonHandBookItemController (30104) and Base.LineupPanelController (30105).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int ARTIFACT_LEVEL_UP = 30101;  // Base.ArtifactLevelCtr
    private const int ARTIFACT_STAR_UP = 30102;   // Base.ArtifactStarCtr
    private const int ARTIFACT_STEP_UP = 30103;   // Base.ArtifactStepCtr
    private const int ARTIFACT_ASSIST = 30104;    // Base.ArtifactAssistCtr
    private const int ARTIFACT_LINEUP = 30105;    // Base.LineupPanelController
    private const int ARTIFACT_REBORN = 30107;    // Base.ArtifactRebirthController, dismantle
    private const int ARTIFACT_SELL = 30108;      // Base.ArtifactRebirthController, sell
    private const int NO_ARTIFACT = 1301;
    private const int ARTIFACT_ITEMS_SHORT = 1201;
    private const int ARTIFACT_STAR_MAX = 1302;
    private const int ARTIFACT_IN_LINEUP = 1303;

    private JObject Artifact(JObject profile, string uid)
    {
        return profile == null ? null : profile["artifactInfo"].Children<JObject>().FirstOrDefault(a => (string)a["id"] == uid);
    }

    // Feeds num exp items to the artifact: the items go, their exp adds to the artifact's.
    [Command(ARTIFACT_LEVEL_UP)]
    private JObject ArtifactLevelUp(JObject fields)
    {
        return FeedArtifact(fields, "expItems", "exp");
    }

    // The next star costs what "starCosts" lists under its number; without an entry the artifact
    // has all its stars.
    [Command(ARTIFACT_STAR_UP)]
    private JObject ArtifactStarUp(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject artifact = Artifact(profile, (string)fields["id"]);
        if (artifact == null)
        {
            return Status(NO_ARTIFACT);
        }
        JArray costs = (JArray)state_["artifactRules"]["starCosts"][((int)artifact["star"] + 1).ToString()];
        if (costs == null)
        {
            return Status(ARTIFACT_STAR_MAX);
        }
        if (costs.Any(c => ItemNum(profile, (int)c["type"]) < (int)c["num"]))
        {
            return Status(ARTIFACT_ITEMS_SHORT);
        }
        foreach (JToken cost in costs)
        {
            AddItem(profile, (int)cost["type"], -(int)cost["num"]);
        }
        artifact["star"] = (int)artifact["star"] + 1;
        return new JObject { { "costInfo", costs.DeepClone() }, { "artifact", artifact.DeepClone() } };
    }

    // Feeds num step exp items to the artifact, as ArtifactLevelUp does for exp.
    [Command(ARTIFACT_STEP_UP)]
    private JObject ArtifactStepUp(JObject fields)
    {
        return FeedArtifact(fields, "stepExpItems", "stepExp");
    }

    // The items named by the rule list itemsRule go, the exp each gives adds to the artifact's expKey.
    private JObject FeedArtifact(JObject fields, string itemsRule, string expKey)
    {
        JObject profile = Profile(fields);
        JObject artifact = Artifact(profile, (string)fields["id"]);
        JToken exp = state_["artifactRules"][itemsRule][(string)fields["itemId"]];
        int num = (int?)fields["num"] ?? 0;
        if (artifact == null || exp == null || num <= 0)
        {
            return Status(NO_ARTIFACT);
        }
        int type = (int)fields["itemId"];
        if (ItemNum(profile, type) < num)
        {
            return Status(ARTIFACT_ITEMS_SHORT);
        }
        AddItem(profile, type, -num);
        artifact[expKey] = (int)artifact[expKey] + (int)exp * num;
        return new JObject { { "costInfo", Items(type, num) }, { "artifact", artifact.DeepClone() } };
    }

    // One artifact assists one target (assistId; 0 takes it off): the one that assisted the target
    // before is taken off and comes back as oldArtifact. The lineup artifact assists nobody.
    [Command(ARTIFACT_ASSIST)]
    private JObject ArtifactAssist(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject artifact = Artifact(profile, (string)fields["id"]);
        int target = (int?)fields["assistId"] ?? 0;
        if (artifact == null)
        {
            return Status(NO_ARTIFACT);
        }
        if ((string)profile["lineupArtifact"] == (string)artifact["id"])
        {
            return Status(ARTIFACT_IN_LINEUP);
        }
        JObject answer = new JObject();
        JObject old = target == 0 ? null : profile["artifactInfo"].Children<JObject>().FirstOrDefault(a => (int)a["assistId"] == target && a != artifact);
        if (old != null)
        {
            old["assistId"] = 0;
            answer["oldArtifact"] = old.DeepClone();
        }
        artifact["assistId"] = target;
        answer["artifact"] = artifact.DeepClone();
        return answer;
    }

    [Command(ARTIFACT_LINEUP)]
    private JObject ArtifactLineup(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject artifact = Artifact(profile, (string)fields["id"]);
        if (artifact == null)
        {
            return Status(NO_ARTIFACT);
        }
        profile["lineupArtifact"] = artifact["id"];
        return new JObject { { "artifact", artifact.DeepClone() } };
    }

    [Command(ARTIFACT_REBORN)]
    private JObject ArtifactReborn(JObject fields)
    {
        return ArtifactRecycle(fields, true);
    }

    [Command(ARTIFACT_SELL)]
    private JObject ArtifactSell(JObject fields)
    {
        return ArtifactRecycle(fields, false);
    }

    // Dismantling pays the cost for each artifact and gives back its exp and step exp as the largest
    // exp items and the costs of its stars; selling gives
    // the sell price for each. Either way the artifacts go.
    private JObject ArtifactRecycle(JObject fields, bool reborn)
    {
        JObject profile = Profile(fields);
        JObject rules = (JObject)state_["artifactRules"];
        JObject[] artifacts = ((JArray)fields["ids"] ?? new JArray()).Select(id => Artifact(profile, (string)id)).ToArray();
        if (artifacts.Length == 0 || artifacts.Any(a => a == null || (int)a["assistId"] != 0))
        {
            return Status(NO_ARTIFACT);
        }
        JArray rewards = new JArray();
        JArray costs = new JArray();
        if (reborn)
        {
            int costType = (int)rules["rebornCost"]["type"];
            int cost = (int)rules["rebornCost"]["num"] * artifacts.Length;
            if (ItemNum(profile, costType) < cost)
            {
                return Status(ARTIFACT_ITEMS_SHORT);
            }
            AddItem(profile, costType, -cost);
            costs = Items(costType, cost);
            foreach (JObject artifact in artifacts)
            {
                rewards.Merge(ExpBack((int)artifact["exp"], (JObject)rules["expItems"]));
                rewards.Merge(ExpBack((int)artifact["stepExp"], (JObject)rules["stepExpItems"]));
                for (int star = 2; star <= (int)artifact["star"]; star++)
                {
                    rewards.Merge(rules["starCosts"][star.ToString()]);
                }
            }
            foreach (JObject reward in rewards)
            {
                AddItem(profile, (int)reward["type"], (int)reward["num"]);
            }
        }
        else
        {
            int price = (int)rules["sellReward"]["num"] * artifacts.Length;
            AddItem(profile, (int)rules["sellReward"]["type"], price);
            rewards = Items((int)rules["sellReward"]["type"], price);
        }
        foreach (JObject artifact in artifacts)
        {
            artifact.Remove();
        }
        return new JObject { { "rewardInfo", rewards }, { "costInfo", costs } };
    }

    private static JArray ExpBack(int exp, JObject items)
    {
        JArray back = new JArray();
        foreach (JProperty item in items.Properties().OrderByDescending(p => (int)p.Value))
        {
            if (exp / (int)item.Value > 0)
            {
                back.Add(new JObject { { "type", int.Parse(item.Name) }, { "num", exp / (int)item.Value } });
                exp %= (int)item.Value;
            }
        }
        return back;
    }
}
