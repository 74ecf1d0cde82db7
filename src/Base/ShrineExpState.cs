namespace Base
{
    /// <summary>
    /// The experience state of the shrine's dispatched eidolons.
    /// </summary>
    public enum ShrineExpState
    {
        noExp,
        expNotMax,
        expMax,
    }
}
