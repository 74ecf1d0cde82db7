/// <summary>
/// A seeded random sequence that is the same on every device for the same seed (a 64-bit linear
/// congruential generator), e.g. to pick the same daily showcase for every player.
/// </summary>
public class BJRandom
{
    private ulong mState;

    public BJRandom(ulong seed)
    {
        mState = seed;
    }

    /// <summary>
    /// The next number from 0 up to, not including, max (0 when max is not positive).
    /// </summary>
    public int NextInt(int max)
    {
        mState = mState * 6364136223846793005UL + 1442695040888963407UL;
        if (max <= 0)
        {
            return 0;
        }
        return (int)((mState >> 33) % (ulong)max);
    }
}
