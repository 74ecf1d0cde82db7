namespace Base
{
    /// <summary>
    /// The two content pages of the newcomer activity window.
    /// </summary>
    public enum NPContentType
    {
        day = 0,
        allReward = 1,
    }
}
