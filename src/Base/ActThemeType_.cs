namespace Base
{
    /// <summary>
    /// The themed activity groups ("holidayType" of the event requests, "otherActType" of the
    /// activity panel). The summer group is holiday type 1, as the spending ranking asks it.
    /// </summary>
    public enum ActThemeType_
    {
        summerAct = 1,
    }
}
