namespace Config
{
    /// <summary>
    /// Event ids of the 2015 summer economy activities; the ids match the summer act tabs.
    /// </summary>
    public enum ActivityEconomySummer2015
    {
        EID_18 = 18,
    }
}
