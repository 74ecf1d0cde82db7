// The stand-in server's commands on the role's own profile: the head panel's rename
// (Base.ModifyNameController).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int NAME_EMPTY = 1105;
    private const int NAME_TAKEN = 1106;

    // A name is kept when it is not empty and no other role, friend, blocked player or player on the
    // map has it.
    [Command(20031)]
    private JObject ModifyName(JObject fields)
    {
        JObject profile = Profile(fields);
        string name = ((string)fields["name"] ?? string.Empty).Trim();
        if (profile == null || name == string.Empty)
        {
            return Status(NAME_EMPTY);
        }
        bool taken = Roles().Any(r => r["gameProfile"] != profile && (string)r["gameProfile"]["name"] == name)
            || Social()["friends"].Concat(Social()["blacklist"]).Concat(state_["world"]["otherPlayers"]).Any(p => (string)p["name"] == name);
        if (taken)
        {
            return Status(NAME_TAKEN);
        }
        profile["name"] = name;
        return new JObject { { "name", name } };
    }
}
