// The stand-in server's fishing commands: material drops of a caught fish and the end of a session,
// over "fish" of the player's state (data/fish.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int FISH_LOG_ID_ERROR = 8629;
    private const int COIN_ITEM = 1001;

    private JObject Fish()
    {
        return (JObject)state_["fish"];
    }

    // FishManager.FetchMaterial: a caught fish of a scene with materials drops the next one in turn.
    [Command(233)]
    private JObject FishMaterial(JObject fields)
    {
        JArray materials = (JArray)Fish()["materials"][(string)fields["sceneId"] ?? ""];
        if (materials == null || materials.Count == 0)
        {
            return Status(BAD_FIELDS);
        }
        int drops = (int)Fish()["drops"];
        Fish()["drops"] = drops + 1;
        return new JObject { { "rewardInfo", new JArray(new JObject { { "type", materials[drops % materials.Count] }, { "num", 1 } }) } };
    }

    // FishCommitHelper: the score is counted from the fish caught, at the scene's scores, and paid
    // in coins to the role of "gpId".
    [Command(234)]
    private JObject FishCommit(JObject fields)
    {
        JObject info = fields["fishInfo"] as JObject;
        if (info == null || string.IsNullOrEmpty((string)info["id"]))
        {
            return Status(FISH_LOG_ID_ERROR);
        }
        JObject scores = (JObject)Fish()["scores"][(string)info["sceneId"] ?? ""];
        int score = 0;
        foreach (JProperty count in ((JObject)info["fishCounts"] ?? new JObject()).Properties())
        {
            score += (int)count.Value * (scores == null ? 0 : (int?)scores[count.Name] ?? 0);
        }
        string gpId = (string)fields["gpId"];
        JObject role = Roles().Children<JObject>().FirstOrDefault(r => (string)r["gameProfile"]["gpId"] == gpId);
        if (role != null)
        {
            role["gameProfile"]["coin"] = (int)role["gameProfile"]["coin"] + score;
        }
        JArray reward = new JArray();
        if (score > 0)
        {
            reward.Add(new JObject { { "type", COIN_ITEM }, { "num", score } });
        }
        return new JObject { { "score", score }, { "rewardInfo", reward } };
    }
}
