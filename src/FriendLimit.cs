/// <summary>
/// Who may send the player a friend request: the rule ("addType") and the lowest level
/// ("addLevel") a sender needs.
/// </summary>
public class FriendLimit
{
    public int mAddType;

    public int mAddLevel;

    public FriendLimit(JsonValue json)
    {
        mAddType = JsonUtility.GetInt(json, "addType", 0);
        mAddLevel = JsonUtility.GetInt(json, "addLevel", 0);
    }
}
