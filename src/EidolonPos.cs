/// <summary>
/// Where an eidolon stands in the home area: the land it walks on.
/// </summary>
public class EidolonPos
{
    private string mLandId;

    public EidolonPos(string landId)
    {
        mLandId = landId;
    }

    public string GetLandId()
    {
        return mLandId;
    }
}
