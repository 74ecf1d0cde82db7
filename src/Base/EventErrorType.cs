namespace Base
{
    /// <summary>
    /// Status codes ("sc") of the activity event commands (numbers chosen here).
    /// </summary>
    public enum EventErrorType
    {
        IS_ENOUTH = 2301,
    }
}
