/// <summary>
/// Holds two time values read from JSON, passing 0 as the fallback to JsonUtility.GetLong. Callers
/// can read or overwrite both values through properties.
/// </summary>
public class HeroAdvanceStarInfo 
{
    private long mNextOpenTime;
    private long mWishEndTime;
    public HeroAdvanceStarInfo(JsonValue json)
    {
        mNextOpenTime = JsonUtility.GetLong(json, "nextOpenTime", 0);
        mWishEndTime = JsonUtility.GetLong(json, "wishEndTime", 0);
    }

    public long NextOpenTime
    {
        set
        {
            mNextOpenTime = value;
        }
        get
        {
            return mNextOpenTime;
        }
    }

    public long WishEndTime
    {
        set
        {
            mWishEndTime = value;
        }
        get
        {
            return mWishEndTime;
        }
    }
}
