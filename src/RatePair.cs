/// <summary>
/// A fish id with its cumulative generation weight.
/// </summary>
public class RatePair
{
    public int id_;
    public float rate_;

    public RatePair(int id, float rate)
    {
        id_ = id;
        rate_ = rate;
    }
}
