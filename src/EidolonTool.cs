/// <summary>
/// Helpers shared by the eidolon screens.
/// </summary>
public class EidolonTool
{
    /// <summary>
    /// The quality step a star count belongs to (the "step" of h_eidolon_star_quality keys).
    /// </summary>
    public static int GetStarQuality(int star)
    {
        return GlobalConfig.GetInstance().GetEidolonStarQuality(star);
    }
}
