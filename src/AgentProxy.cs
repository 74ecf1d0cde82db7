/// <summary>
/// One fighter's battle data: id, side, grid slot (0-2 front row, 3-5 back row), HP and kind.
/// </summary>
public class AgentProxy
{
    // Slots per row.
    private const int ROW_SIZE = 3;

    private int id_;
    private bool isAttack_;
    private int posIndex_;
    private int hp_;
    private bool isBoss_;

    public bool IsArtifact { get; private set; }

    public AgentProxy(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        isAttack_ = json.Get("isAttack").GetBoolean();
        posIndex_ = json.Get("pos").GetInt();
        hp_ = json.Get("hp").GetInt();
        isBoss_ = json.Get("isBoss").GetBoolean();
        IsArtifact = json.Get("isArtifact").GetBoolean();
    }

    public int GetId()
    {
        return id_;
    }

    public bool IsAttack()
    {
        return isAttack_;
    }

    public int GetAgentPosIndex()
    {
        return posIndex_;
    }

    /// <summary>
    /// Slot 4 gives column 1, row 1.
    /// </summary>
    public Vector2i GetAgentPos()
    {
        return new Vector2i(posIndex_ % ROW_SIZE, posIndex_ / ROW_SIZE);
    }

    public int GetHp()
    {
        return hp_;
    }

    public void AddHp(int offset)
    {
        hp_ += offset;
    }

    public bool IsDead()
    {
        return hp_ <= 0;
    }

    public bool IsBoss()
    {
        return isBoss_;
    }
}
