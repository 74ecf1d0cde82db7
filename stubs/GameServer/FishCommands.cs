// The stand-in server's fishing commands: starting a session (the free and bought plays), the
// material a caught fish drops and the end of a session, over "fish" of the player's state
// (data/fish.json); the role's play counts and its session are kept in its game profile.
using System;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int FISH_COUNT_NOT_ENOUGH = 8627;
    private const int FISH_STATE_RUNNING = 8628;
    private const int FISH_LOG_ID_ERROR = 8629;
    private const int COIN_ITEM = 1001;
    private const int MATERIAL_SCENE = 2;

    private JObject Fish()
    {
        return (JObject)state_["fish"];
    }

    private static int Count(JObject profile, string name)
    {
        return (int?)profile[name] ?? 0;
    }

    // Base.FishMainPanelController: a play is free while the role has used fewer than "freeCount";
    // past that it is bought with diamonds at the next of "countCostMoney" (the last repeats), up to
    // "maxBuyCount" a day. The session's id names it for the catches and the end.
    [Command(235)]
    private JObject FishStart(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject scene = (JObject)Fish()["scores"][(string)fields["sceneId"] ?? ""];
        if (profile == null || scene == null)
        {
            return Status(BAD_FIELDS);
        }
        if (profile["fishSession"] != null)
        {
            return Status(FISH_STATE_RUNNING);
        }
        JObject plays = (JObject)Fish()["plays"];
        int used = Count(profile, "usedFishGameCount");
        int bought = Count(profile, "boughtFishGameCount");
        JObject answer = new JObject();
        if (used >= (int)plays["freeCount"])
        {
            JArray costs = (JArray)plays["countCostMoney"];
            int cost = (int)costs[Math.Min(bought, costs.Count - 1)];
            if (bought >= (int)plays["maxBuyCount"])
            {
                return Status(FISH_COUNT_NOT_ENOUGH);
            }
            if (ItemNum(profile, DIAMOND_TYPE) < cost)
            {
                return Status(KNAPSACK_SHORT);
            }
            AddItem(profile, DIAMOND_TYPE, -cost);
            profile["boughtFishGameCount"] = ++bought;
            answer["costInfo"] = Items(DIAMOND_TYPE, cost);
        }
        profile["usedFishGameCount"] = ++used;
        int session = (int)Fish()["sessions"] + 1;
        Fish()["sessions"] = session;
        profile["fishSession"] = new JObject { { "id", "fish" + session }, { "sceneId", fields["sceneId"] } };
        answer["id"] = "fish" + session;
        answer["ids"] = new JArray();
        answer["usedFishGameCount"] = used;
        answer["boughtFishGameCount"] = bought;
        return answer;
    }

    // FishManager.FetchMaterial: in the material scene of the role's running session, the caught
    // fish's material ("materials" by fish id) goes into the role's knapsack.
    [Command(233)]
    private JObject FishMaterial(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject session = profile == null ? null : (JObject)profile["fishSession"];
        if (session == null || (int)session["sceneId"] != MATERIAL_SCENE || (int?)fields["sceneId"] != MATERIAL_SCENE)
        {
            return Status(FISH_LOG_ID_ERROR);
        }
        JToken material = Fish()["materials"][(string)fields["id"] ?? ""];
        if (material == null)
        {
            return Status(BAD_FIELDS);
        }
        AddItem(profile, (int)material, 1);
        return new JObject { { "rewardInfo", Items((int)material, 1) } };
    }

    // FishCommitHelper: ends the role's running session of that id. Its score is counted from the
    // fish caught, at the scene's scores; a coin scene pays it in coins.
    [Command(234)]
    private JObject FishCommit(JObject fields)
    {
        JObject profile = Profile(fields);
        JObject info = fields["fishInfo"] as JObject;
        JObject session = profile == null ? null : (JObject)profile["fishSession"];
        if (info == null || session == null || (string)info["id"] != (string)session["id"])
        {
            return Status(FISH_LOG_ID_ERROR);
        }
        profile.Remove("fishSession");
        JObject scores = (JObject)Fish()["scores"][(string)session["sceneId"]];
        int score = 0;
        foreach (JProperty count in ((JObject)info["fishCounts"] ?? new JObject()).Properties())
        {
            score += (int)count.Value * ((int?)scores[count.Name] ?? 0);
        }
        JArray reward = new JArray();
        if (score > 0 && (int)session["sceneId"] != MATERIAL_SCENE)
        {
            AddItem(profile, COIN_ITEM, score);
            reward = Items(COIN_ITEM, score);
        }
        return new JObject { { "score", score }, { "rewardInfo", reward } };
    }
}
