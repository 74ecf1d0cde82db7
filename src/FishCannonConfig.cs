/// <summary>
/// A fishing scene's cannon: the net's catch rate and its size.
/// </summary>
public class FishCannonConfig
{
    public float caughtRate_;
    public float netScale_ = 1f;

    public void Init(JsonValue json)
    {
        caughtRate_ = json.Get("caughtRate").GetFloat();
        netScale_ = json.Get("netScale").GetFloat();
    }
}
