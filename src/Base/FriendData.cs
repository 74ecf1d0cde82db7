/*
 * Holds one chat contact's shown data, built from a server record or from a FriendInfo, and
 * reports field changes when a newer record arrives. Refresh parses the new record into a
 * temporary copy, copies over each field that differs and ORs that field's flag into a mask. It
 * then calls refreshCallback once with the mask, but only if something changed. ToFriendInfo goes
 * the other way, building a record with the same keys.
 */
namespace Data
{
    /// <summary>
    /// A chat contact: id, name, head icon and level, read from a player record. Refresh reports
    /// what changed to refreshCallback as a bit mask: 2 the name, 8 the icon, 16 the level.
    /// </summary>
    public class FriendData
    {
        public const int CHANGE_NAME = 2;
        public const int CHANGE_ICON = 8;
        public const int CHANGE_LEVEL = 16;

        public string gpId;
        public string name;
        public int icon;
        public int level;
        public SystemDelegate.IntDelegate refreshCallback;

        public FriendData(JsonValue json)
        {
            // Missing keys fall back to an empty string or zero, so a partial record still builds.
            gpId = JsonUtility.GetString(json, "gpId", string.Empty);
            name = JsonUtility.GetString(json, "name", string.Empty);
            icon = JsonUtility.GetInt(json, "icon", 0);
            level = JsonUtility.GetInt(json, "level", 0);
        }

        public FriendData(FriendInfo info)
        {
            // uid is turned into the string form gpId uses, so both constructors give the same
            // shape.
            gpId = info.uid.ToString();
            name = info.nickName;
            icon = info.iconId;
            level = info.level;
        }

        public void Refresh(JsonValue json)
        {
            FriendData now = new FriendData(json);
            // For example, a record with a new name and level but the same icon gives 2 | 16 = 18.
            // An unchanged record leaves 0 and no callback is made.
            int state = 0;
            if (now.name != name)
            {
                name = now.name;
                state |= CHANGE_NAME;
            }
            if (now.icon != icon)
            {
                icon = now.icon;
                state |= CHANGE_ICON;
            }
            if (now.level != level)
            {
                level = now.level;
                state |= CHANGE_LEVEL;
            }
            if (state != 0 && refreshCallback != null)
            {
                refreshCallback(state);
            }
        }

        public FriendInfo ToFriendInfo()
        {
            JsonValue json = JsonValue.Object();
            // gpId is parsed back to the int the record carries; int.Parse throws FormatException
            // for a non-numeric gpId.
            json.Add("gpId", int.Parse(gpId));
            json.Add("name", name);
            json.Add("icon", icon);
            json.Add("level", level);
            return new FriendInfo(json);
        }
    }
}
