// The stand-in server's world map commands, over "world" of the player's state (data/world.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    // WorldMapManager._RequestOtherPlayerInfo: at most "count" of the other players to show.
    [Command(23030)]
    private JObject OtherPlayers(JObject fields)
    {
        int count = (int?)fields["count"] ?? 0;
        return new JObject { { "players", new JArray(((JArray)state_["world"]["otherPlayers"]).Take(count)) } };
    }
}
