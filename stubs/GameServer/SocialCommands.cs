// The stand-in server's friend, chat and mail commands, over "social" of the player's state
// (data/social.json): the friends, the black list, the chat level limits and the mails.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int IS_FRIEND = 2000;
    private const int NOT_FRIEND = 2002;
    private const int NO_MAIL = 2201;

    private JObject Social()
    {
        return (JObject)state_["social"];
    }

    private static JToken FindByGpId(JArray list, int gpId)
    {
        return list.FirstOrDefault(p => (int)p["gpId"] == gpId);
    }

    // FriendManager.SendGetFriendRequest (GameProtocol.Protocol.PLAYER_FRIEND_OBTAIN_REQUEST)
    [Command(22001)]
    private JObject FriendList(JObject fields)
    {
        return new JObject { { "friends", Social()["friends"] }, { "requestFriends", Social()["requestFriends"] }, { "recePpNum", 0 } };
    }

    // FriendAddPanelController.OnSend: the player asked becomes a friend, with the card that the
    // server holds of them; one already a friend is refused.
    [Command(22002)]
    private JObject AddFriend(JObject fields)
    {
        JArray friends = (JArray)Social()["friends"];
        JToken card = PlayerCard((string)fields["targetGpId"]);
        if (card == null)
        {
            return Status(NO_ZONE);
        }
        if (FindByGpId(friends, (int)card["gpId"]) != null)
        {
            return Status(IS_FRIEND);
        }
        friends.Add(card.DeepClone());
        return new JObject();
    }

    // FriendChatFriendObjRightController.DeleteFriend
    [Command(22006)]
    private JObject DeleteFriend(JObject fields)
    {
        JToken friend = FindByGpId((JArray)Social()["friends"], (int?)fields["id"] ?? 0);
        if (friend == null)
        {
            return Status(NOT_FRIEND);
        }
        friend.Remove();
        return new JObject();
    }

    // FriendManager.SendGetFriendBackListRequest, FriendChatOptionObjController (PLAYER_BLACKLIST_OBTAIN_REQUEST)
    [Command(22014)]
    private JObject BlackList(JObject fields)
    {
        return new JObject { { "blacklistInfo", Social()["blacklist"] } };
    }

    // FriendManager.SendAddBlackList (PLAYER_ADD_BLACKLIST): a friend put on the black list stops being one.
    [Command(22015)]
    private JObject AddBlackList(JObject fields)
    {
        int target = (int?)fields["targetGpId"] ?? 0;
        JArray black = (JArray)Social()["blacklist"];
        if (FindByGpId(black, target) == null)
        {
            JToken friend = FindByGpId((JArray)Social()["friends"], target);
            black.Add(friend != null ? friend.DeepClone() : new JObject { { "gpId", target } });
            if (friend != null)
            {
                friend.Remove();
            }
        }
        return new JObject();
    }

    // FriendChatBlackItemController.OnRemove (PLAYER_REMOVE_BLACKLIST)
    [Command(22016)]
    private JObject RemoveBlackList(JObject fields)
    {
        JToken entry = FindByGpId((JArray)Social()["blacklist"], (int?)fields["targetGpId"] ?? 0);
        if (entry != null)
        {
            entry.Remove();
        }
        return new JObject();
    }

    // FriendChatOptionObjController.UpDataToServer: the levels needed to message or befriend the player.
    [Command(22017)]
    private JObject ChatLimits(JObject fields)
    {
        Social()["msgLimitLevel"] = fields["msgLevel"];
        Social()["requestLimitLevel"] = fields["level"];
        return new JObject();
    }

    // FriendChatFriendObjRightController.OnMessageSend: a private message is taken by the server.
    [Command(23201)]
    private JObject PrivateChat(JObject fields)
    {
        JObject chat = fields["chat"] as JObject;
        if (chat == null || string.IsNullOrEmpty((string)chat["content"]))
        {
            return Status(BAD_FIELDS);
        }
        return new JObject { { "id", System.Guid.NewGuid().ToString("N") } };
    }

    // MailManager.SendGetMailDataRequest: the mails created after "lastTime" (0: all of them).
    [Command(22101)]
    private JObject MailList(JObject fields)
    {
        long lastTime = (long?)fields["lastTime"] ?? 0;
        return new JObject { { "msgs", new JArray(Social()["mails"].Where(m => (long)m["createTime"] > lastTime)) } };
    }

    private JToken FindMail(JObject fields)
    {
        return ((JArray)Social()["mails"]).FirstOrDefault(m => (string)m["msgId"] == (string)fields["msgId"]);
    }

    // Base.MailPanelController: a mail's attachments are given once.
    [Command(22104)]
    private JObject TakeMailAttachment(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken mail = FindMail(fields);
        if (profile == null || mail == null || mail["rewardInfo"] == null || (bool?)mail["isRecv"] == true)
        {
            return Status(NO_MAIL);
        }
        mail["isRead"] = true;
        mail["isRecv"] = true;
        return Pay(profile, new JObject { { "costInfo", new JArray() }, { "rewardInfo", mail["rewardInfo"] } }, () => { });
    }

    // Base.MailPanelController
    [Command(22102)]
    private JObject DeleteMail(JObject fields)
    {
        JToken mail = FindMail(fields);
        if (mail == null)
        {
            return Status(NO_MAIL);
        }
        mail.Remove();
        return new JObject();
    }

    // MailManager.SendReadMailRequest
    [Command(22103)]
    private JObject ReadMail(JObject fields)
    {
        JToken mail = FindMail(fields);
        if (mail == null)
        {
            return Status(NO_MAIL);
        }
        mail["isRead"] = true;
        return new JObject();
    }

    private const int ICON_LOCKED = 2301;
    private const int NO_ZONE = 2302;

    // Base.ModifyHeadIconController.LoadIcon: the icons the player has unlocked.
    [Command(20004)]
    private JObject UnlockedIcons(JObject fields)
    {
        return new JObject { { "unlockIcons", Social()["unlockIcons"] } };
    }

    // Base.HeadIconItemController.confirmBtn: an icon bought with the price of "iconPrices".
    [Command(20005)]
    private JObject UnlockIcon(JObject fields)
    {
        JObject profile = Profile(fields);
        JToken price = Social()["iconPrices"][(string)fields["icon"]];
        if (profile == null || price == null)
        {
            return Status(ICON_LOCKED);
        }
        if (ItemNum(profile, (int)price["type"]) < (int)price["num"])
        {
            return Status(KNAPSACK_SHORT);
        }
        AddItem(profile, (int)price["type"], -(int)price["num"]);
        ((JArray)Social()["unlockIcons"]).Add((int)fields["icon"]);
        return new JObject { { "costInfo", Items((int)price["type"], (int)price["num"]) } };
    }

    // Base.ModifyHeadIconController.ModifyHeadAndExit: only an unlocked icon can be worn.
    [Command(20006)]
    private JObject WearIcon(JObject fields)
    {
        JObject profile = Profile(fields);
        int icon = (int?)fields["icon"] ?? 0;
        if (profile == null || !Social()["unlockIcons"].Any(i => (int)i == icon))
        {
            return Status(ICON_LOCKED);
        }
        profile["icon"] = icon;
        return new JObject();
    }

    // Base.MainZonePanelCtr.Refresh, Base.ZonePlayerItemCtr: a player's card, popularity and zone log
    // (the first mbPageSize entries of "zones"); the player's own card comes from the profile.
    [Command(28106)]
    private JObject ZoneInfo(JObject fields)
    {
        string target = (string)fields["targetGpId"];
        JObject zone = Social()["zones"][target] as JObject;
        JObject profile = Roles().Children<JObject>().Select(r => (JObject)r["gameProfile"]).FirstOrDefault(g => (string)g["gpId"] == target);
        if (zone == null && profile != null)
        {
            // A role's zone starts empty, with no popularity.
            zone = new JObject { { "targetInfo", new JObject { { "gpId", target }, { "level", profile["hero"]["level"] }, { "heroId", profile["hero"]["heroId"] } } },
                { "popularity", 0 }, { "showPlayers", new JArray() } };
            Social()["zones"][target] = zone;
        }
        if (zone == null)
        {
            return Status(NO_ZONE);
        }
        JObject card = (JObject)zone["targetInfo"].DeepClone();
        if (profile != null)
        {
            card["name"] = profile["name"];
            card["icon"] = profile["icon"];
        }
        int size = (int?)fields["mbPageSize"] ?? 0;
        return new JObject
        {
            { "targetInfo", card },
            { "popularity", zone["popularity"] },
            { "showPlayers", new JArray(zone["showPlayers"].Skip((int?)fields["mbIndex"] ?? 0).Take(size)) },
        };
    }

    // Base.MainZonePanelCtr.SendFlower: a flower of "flowerActions" costs its costInfo and adds its
    // popularity to the target's zone, whose log gets the gift.
    [Command(28107)]
    private JObject SendFlower(JObject fields)
    {
        JObject profile = Profile(fields);
        string target = (string)fields["targetGpId"];
        JObject zone = Social()["zones"][target ?? ""] as JObject;
        JToken action = Social()["flowerActions"][(string)fields["actionId"] ?? ""];
        if (profile == null || zone == null || action == null || target == (string)profile["gpId"])
        {
            return Status(NO_ZONE);
        }
        return Pay(profile, new JObject { { "costInfo", action["costInfo"] }, { "rewardInfo", new JArray() } }, () =>
        {
            zone["popularity"] = (int)zone["popularity"] + (int)action["flower"];
            ((JArray)zone["showPlayers"]).Insert(0, new JObject { { "id", System.Guid.NewGuid().ToString("N") }, { "fromGpId", profile["gpId"] },
                { "fromName", profile["name"] }, { "fromIcon", profile["icon"] }, { "fromLevel", profile["hero"]["level"] }, { "actionType", 1 },
                { "actionId", fields["actionId"] }, { "num", 1 }, { "createdAt", Now() } });
        });
    }

    // Another player's card, from the friend record or else the zone that the server holds.
    private JToken PlayerCard(string gpId)
    {
        int uid;
        JToken friend = int.TryParse(gpId, out uid) ? FindByGpId((JArray)Social()["friends"], uid) : null;
        JToken zone = Social()["zones"][gpId ?? ""];
        return friend ?? (zone == null ? null : zone["targetInfo"]);
    }

    // Base.MarriedPanelCtr.SendGetTeamInfo: the card of the player asked for.
    [Command(20011)]
    private JObject TargetInfo(JObject fields)
    {
        JToken card = PlayerCard((string)fields["targetGpId"]);
        return card == null ? Status(NO_ZONE) : new JObject { { "targetInfo", card } };
    }
}
