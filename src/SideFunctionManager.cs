/// <summary>
/// The side function list of the main screen; its entries are lit through "notif_ui" by their
/// function id (the friends one as the new friend request notice lights it).
/// </summary>
public class SideFunctionManager
{
    public enum HDLIST
    {
        FRIENDS = 10006,
    }
}
