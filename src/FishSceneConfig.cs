/// <summary>
/// A fishing scene's row: entry cost, play time and bullets, how often groups come and how fast
/// they swim, and the damp factor that lowers the catch rate as the score grows.
/// </summary>
public class FishSceneConfig
{
    public int sceneId_;
    public int costCoin_;
    public float gameTime_;
    public int bulletCount_;
    public float generateTime_ = 1f;
    public float sceneSpeedRate_ = 1f;
    public float sceneDampFactor_;

    public void Init(JsonValue json)
    {
        sceneId_ = json.Get("sceneId").GetInt();
        costCoin_ = json.Get("costCoin").GetInt();
        gameTime_ = json.Get("gameTime").GetFloat();
        bulletCount_ = json.Get("bulletCount").GetInt();
        generateTime_ = json.Get("generateTime").GetFloat();
        sceneSpeedRate_ = json.Get("sceneSpeedRate").GetFloat();
        sceneDampFactor_ = json.Get("sceneDampFactor").GetFloat();
    }
}
