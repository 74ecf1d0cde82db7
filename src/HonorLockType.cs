namespace enums
{
    /// <summary>
    /// How an honor title is unlocked; the config value that goes with it is keyed by it.
    /// </summary>
    public enum HonorLockType
    {
        HonorBagItem = 1,
    }
}
