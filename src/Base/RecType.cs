namespace Base
{
    /// <summary>
    /// Receive types of the timed events beside ActivityReceiveType's 0..2: the discount events
    /// are grouped under one tab.
    /// </summary>
    public enum RecType
    {
        DiscountAct = 3,
    }
}
