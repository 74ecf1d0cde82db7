/// <summary>
/// One hero level row: the cumulative exp a hero needs to reach the level.
/// </summary>
public class HeroLevelExpConfig
{
    private int id_;
    private int level_;
    private int exp_;

    public void Init(JsonValue json)
    {
        id_ = JsonUtility.GetInt(json, "heroId", 0);
        level_ = JsonUtility.GetInt(json, "level", 0);
        exp_ = JsonUtility.GetInt(json, "exp", 0);
    }

    public int GetId()
    {
        return id_;
    }

    public int GetLevel()
    {
        return level_;
    }

    public int GetExp()
    {
        return exp_;
    }
}
