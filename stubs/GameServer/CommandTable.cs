// The stand-in game server's answers: a table from command code to handler, over the player's
// state (player.json, kept in memory). Each handler gets the request's fields and returns the
// answer's fields; sc 0 is success. A code not in the table is answered with UNKNOWN_COMMAND.
// Each area's commands stand in a file of their own (a part of this class), as methods marked with
// [Command(code)].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

[AttributeUsage(AttributeTargets.Method)]
public class CommandAttribute : Attribute
{
    public readonly int Code;

    public CommandAttribute(int code)
    {
        Code = code;
    }
}

public partial class CommandTable
{
    // Status codes: -1 the client's generic error, 1060.. those of the account server.
    private const int OK = 0;
    private const int UNKNOWN_COMMAND = -1;
    private const int BAD_FIELDS = -1;
    private const int NO_ACCOUNT = 1060;
    private const int WRONG_PASSWORD = 1061;
    private const int ACCOUNT_EXISTS = 1062;
    private const int BAD_ACCOUNT = 1063;
    private const int BAD_PASSWORD = 1064;
    private const int ROLE_EXISTS = 1104;

    // Command codes, as the client's login flow sends them.
    private const int VERSION_CHECK = 200;        // VersionCheckStateAction
    private const int ACCOUNT_LOGIN = 401;        // NetCmdType.FOUR_LOGIN_REQ
    private const int GUEST_LOGIN = 402;          // NetCmdType.FOUR_GUEST_REQ
    private const int REGISTER = 403;             // RegisterController
    private const int MODIFY_PASSWORD = 460;      // ModifyPassworldController
    private const int SERVER_LIST = 701;          // NetCmdType.SEVEN_GET_SERVER_LIST
    private const int ROLE_CREATED = 702;         // NetCmd.CREATE_ROLE
    private const int PLAYER_LOGIN = 20002;       // PlayerLoginStateAction, ProfileCreateController
    private const int PROFILE_CREATE = 20003;     // ProfileCreateController

    private readonly JObject state_;
    private readonly Dictionary<int, Func<JObject, JObject>> handlers_;

    public CommandTable(JObject state)
    {
        state_ = state;
        handlers_ = new Dictionary<int, Func<JObject, JObject>>
        {
            { VERSION_CHECK, VersionCheck },
            { ACCOUNT_LOGIN, AccountLogin },
            { GUEST_LOGIN, GuestLogin },
            { REGISTER, Register },
            { MODIFY_PASSWORD, ModifyPassword },
            { SERVER_LIST, ServerList },
            { ROLE_CREATED, RoleCreated },
            { PLAYER_LOGIN, PlayerLogin },
            { PROFILE_CREATE, ProfileCreate },
        };
        foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            CommandAttribute command = method.GetCustomAttribute<CommandAttribute>();
            if (command != null)
            {
                handlers_.Add(command.Code, (Func<JObject, JObject>)method.CreateDelegate(typeof(Func<JObject, JObject>), this));
            }
        }
    }

    public JObject Answer(int code, JObject fields)
    {
        JObject answer;
        lock (state_)
        {
            Func<JObject, JObject> handler;
            answer = handlers_.TryGetValue(code, out handler) ? handler(fields) : Status(UNKNOWN_COMMAND);
        }
        if (answer["sc"] == null)
        {
            answer["sc"] = OK;
        }
        answer["tc"] = Now();
        return answer;
    }

    private JObject VersionCheck(JObject fields)
    {
        return new JObject
        {
            { "configVersion", state_["configVersion"] },
            { "isQA", 0 },
            { "isMaintain", 0 },
        };
    }

    private JObject AccountLogin(JObject fields)
    {
        JObject account = FindAccount((string)fields["account"]);
        if (account == null)
        {
            return Status(NO_ACCOUNT);
        }
        if ((string)account["password"] != (string)fields["password"])
        {
            return Status(WRONG_PASSWORD);
        }
        return new JObject { { "uin", account["uin"] } };
    }

    // A new account gets the next uin; with "visitorId" (binding) the guest's roles become its own.
    private JObject Register(JObject fields)
    {
        string name = (string)fields["account"];
        string password = (string)fields["password"];
        if (string.IsNullOrEmpty(name))
        {
            return Status(BAD_ACCOUNT);
        }
        if (string.IsNullOrEmpty(password))
        {
            return Status(BAD_PASSWORD);
        }
        if (FindAccount(name) != null)
        {
            return Status(ACCOUNT_EXISTS);
        }
        JArray accounts = (JArray)state_["accounts"];
        string uin = (accounts.Children<JObject>().Select(a => long.Parse((string)a["uin"])).DefaultIfEmpty(10000).Max() + 1).ToString();
        accounts.Add(new JObject { { "account", name }, { "password", password }, { "uin", uin } });

        string visitorId = (string)fields["visitorId"];
        foreach (JObject role in Roles().Children<JObject>().Where(r => visitorId != null && (string)r["loginId"] == visitorId))
        {
            role["loginId"] = uin;
        }
        return new JObject { { "uin", uin } };
    }

    private JObject ModifyPassword(JObject fields)
    {
        JObject account = FindAccount((string)fields["account"]);
        if (account == null)
        {
            return Status(NO_ACCOUNT);
        }
        if ((string)account["password"] != (string)fields["password"])
        {
            return Status(WRONG_PASSWORD);
        }
        string newPassword = (string)fields["newPassword"];
        if (string.IsNullOrEmpty(newPassword) || newPassword != (string)fields["confirmPassword"])
        {
            return Status(BAD_PASSWORD);
        }
        account["password"] = newPassword;
        return new JObject { { "uin", account["uin"] } };
    }

    // A guest is known by the device id it sends; its login id is made from it.
    private JObject GuestLogin(JObject fields)
    {
        string device = (string)fields["account"];
        if (string.IsNullOrEmpty(device))
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "uid", "guest_" + device } };
    }

    private JObject ServerList(JObject fields)
    {
        JArray recent = new JArray();
        foreach (JObject role in Roles().Where(r => (string)r["loginId"] == (string)fields["loginId"]))
        {
            JObject area = Area((int)role["areaId"]);
            if (area != null)
            {
                JObject entry = (JObject)area.DeepClone();
                entry["areaId"] = area["id"];
                recent.Add(entry);
            }
        }
        return new JObject
        {
            { "areaList", state_["areas"] },
            { "recentLoginJa", recent },
            { "noticeJa", state_["notices"] },
        };
    }

    // The login server's record that a role was made; the role itself is already kept.
    private JObject RoleCreated(JObject fields)
    {
        return new JObject();
    }

    // exist 1 with the role's profile when the account has a role in that area, else exist 0.
    private JObject PlayerLogin(JObject fields)
    {
        JObject role = FindRole((string)fields["loginId"], (int?)fields["areaId"] ?? 0);
        if (role == null)
        {
            return new JObject { { "exist", 0 } };
        }
        return new JObject
        {
            { "exist", 1 },
            { "createdAt", role["createdAt"] },
            { "gameProfile", role["gameProfile"] },
        };
    }

    // Makes the role from the "newRole" profile of player.json, with the chosen name and hero.
    private JObject ProfileCreate(JObject fields)
    {
        string loginId = (string)fields["loginId"];
        int areaId = (int?)fields["areaId"] ?? 0;
        string name = (string)fields["name"];
        if (string.IsNullOrEmpty(loginId) || string.IsNullOrEmpty(name) || Area(areaId) == null)
        {
            return Status(BAD_FIELDS);
        }
        if (FindRole(loginId, areaId) != null)
        {
            return Status(ROLE_EXISTS);
        }

        JObject profile = (JObject)state_["newRole"].DeepClone();
        profile["gpId"] = loginId + "_" + areaId;
        profile["name"] = name;
        profile["icon"] = fields["icon"];
        profile["hero"]["heroId"] = fields["heroId"];
        // The new hero stands alone in the first attack team.
        profile["attackTeams"] = new JArray { new JArray((int)fields["heroId"], 0, 0, 0, 0, 0) };
        JObject role = new JObject
        {
            { "loginId", loginId },
            { "areaId", areaId },
            { "createdAt", Now() },
            { "gameProfile", profile },
        };
        Roles().Add(role);
        return new JObject
        {
            { "exist", 1 },
            { "createdAt", role["createdAt"] },
            { "gameProfile", profile },
        };
    }

    private JObject FindAccount(string name)
    {
        return ((JArray)state_["accounts"]).Children<JObject>().FirstOrDefault(a => (string)a["account"] == name);
    }

    private JArray Roles()
    {
        return (JArray)state_["roles"];
    }

    private JObject FindRole(string loginId, int areaId)
    {
        return Roles().Children<JObject>().FirstOrDefault(r => (string)r["loginId"] == loginId && (int)r["areaId"] == areaId);
    }

    private JObject Area(int id)
    {
        return ((JArray)state_["areas"]).Children<JObject>().FirstOrDefault(a => (int)a["id"] == id);
    }

    private static JObject Status(int sc)
    {
        return new JObject { { "sc", sc } };
    }

    private static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
