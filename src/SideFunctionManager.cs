/// <summary>
/// The side function list of the main screen; its entries are lit through "notif_ui" by their
/// function id.
/// </summary>
public class SideFunctionManager
{
    public enum HDLIST
    {
        FRIENDS = 10005,
    }
}
