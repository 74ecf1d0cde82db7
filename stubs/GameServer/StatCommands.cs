// The stand-in game server's statistics: the client reports its steps (StatManager.OnSDKEvent),
// and the server keeps them in the player's state.
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    [Command(311)]
    private JObject SdkEvent(JObject fields)
    {
        JArray events = state_["sdkEvents"] as JArray;
        if (events == null)
        {
            events = new JArray();
            state_["sdkEvents"] = events;
        }
        events.Add(fields);
        return new JObject();
    }
}
