/// <summary>
/// The loot one character drops in one round.
/// </summary>
public class BattleDrop
{
    protected int charactorId;

    protected JsonValue dropData;

    public BattleDrop(int charactorId, JsonValue dropData)
    {
        this.charactorId = charactorId;
        this.dropData = dropData;
    }
}
