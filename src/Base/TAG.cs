namespace Base
{
    /// <summary>
    /// The lists of the private chat's contact column.
    /// </summary>
    public enum TAG
    {
        Friend_Contacts,
    }
}
