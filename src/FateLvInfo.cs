/// <summary>
/// The level an eidolon has reached in one bond ("fates" entry of its record).
/// </summary>
public class FateLvInfo
{
    public string fateId;

    public int level;

    public FateLvInfo(string fateId, int level)
    {
        this.fateId = fateId;
        this.level = level;
    }
}
