/// <summary>
/// One buff row: its id and the text key of its description.
/// </summary>
public class BuffConfig
{
    private int id_;
    private string buffDesc_;

    public BuffConfig(JsonValue json)
    {
        id_ = JsonUtility.GetInt(json, "id", 0);
        buffDesc_ = JsonUtility.GetString(json, "desc", string.Empty);
    }

    public int GetId()
    {
        return id_;
    }

    public string GetBuffDesc()
    {
        return buffDesc_;
    }
}
