/// <summary>
/// One fish kind of a fishing scene: its generation weight, score and material drop chance.
/// </summary>
public class FishConfig
{
    public int id_;
    public float genRate_;
    public int score_;
    public float treasureRate_;

    public void Init(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        genRate_ = json.Get("genRate").GetFloat();
        score_ = json.Get("score").GetInt();
        treasureRate_ = json.Get("treasureRate").GetFloat();
    }
}
