namespace Base
{
    /// <summary>
    /// Player head icons.
    /// </summary>
    public class Icon
    {
        /// <summary>
        /// How a head icon is unlocked ("unlockType" of its config row): from the start, by owning
        /// the eidolon's card, or by paying items.
        /// </summary>
        public enum UnlockType
        {
            UNLOCK_TYPE_INIT = 1,
            UNLOCK_TYPE_CARD = 2,
            UNLOCK_TYPE_ITEM = 3,
        }
    }
}
