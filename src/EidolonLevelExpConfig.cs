/// <summary>
/// One config row pairing an eidolon's initial star and a level with its exp value, read through
/// getters.
/// </summary>
public class EidolonLevelExpConfig
{
    public int eidolonInitStar { get; set; }

    public int level { get; set; }

    public int exp { get; set; }

    public int GetInitStar()
    {
        return eidolonInitStar;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetExp()
    {
        return exp;
    }

}
