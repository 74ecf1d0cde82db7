/// <summary>
/// One game area (server) from the server list. Order is its place in the list, publish time the
/// Unix time it opened; an audited area (isAudit 1) is only for review builds.
/// </summary>
public class AreaServerInfo
{
    private int id_;
    private string name_ = string.Empty;
    private int order_;
    private int isAudit_;
    private int isSuggest_;
    private long publishTime_;
    private bool isDeleted_;
    private bool isMaintain_;

    /// <summary>
    /// Reads an entry of "areaList".
    /// </summary>
    public void Init(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        ReadState(json);
    }

    /// <summary>
    /// Reads an entry of "recentLoginJa", which names its area by "areaId".
    /// </summary>
    public void RecentInit(JsonValue json)
    {
        id_ = json.Get("areaId").GetInt();
        ReadState(json);
    }

    private void ReadState(JsonValue json)
    {
        name_ = json.Get("name").GetString();
        order_ = json.Get("order").GetInt();
        isAudit_ = json.Get("isAudit").GetInt();
        isSuggest_ = json.Get("isSuggest").GetInt();
        publishTime_ = json.Get("publishTime").GetLong();
        isDeleted_ = json.Get("isDeleted").GetBoolean();
        isMaintain_ = json.Get("isMaintain").GetBoolean();
    }

    public int GetID()
    {
        return id_;
    }

    public string GetName()
    {
        return name_;
    }

    public int GetOrder()
    {
        return order_;
    }

    public int GetIsAudit()
    {
        return isAudit_;
    }

    public int GetIsSuggest()
    {
        return isSuggest_;
    }

    public long GetPublishTime()
    {
        return publishTime_;
    }

    public bool IsDeleted()
    {
        return isDeleted_;
    }

    public bool IsMaintain()
    {
        return isMaintain_;
    }
}
