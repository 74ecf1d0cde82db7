namespace Base
{
    /// <summary>
    /// The friend panel's tab for looking players up by name or id.
    /// </summary>
    public class FriendSearchTabController
    {
    }
}
