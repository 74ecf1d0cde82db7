/// <summary>
/// A building the player has placed: its id, building type, the land and node it stands on, and
/// its extra information (what it holds, e.g. its dispatch state, with its own "name").
/// </summary>
public class UnitInfo
{
    private string mId;
    private string mUnitType;
    private string mLandType;
    private int mNodeId;
    private JsonValue mExtraJson;

    public UnitInfo(JsonValue json)
    {
        mId = json.Get("id").GetString();
        mUnitType = json.Get("buildingId").GetString();
        mLandType = json.Get("landId").GetString();
        mNodeId = json.Get("nodeId").GetInt();
        mExtraJson = json.Get("extraInfo");
    }

    public string GetId()
    {
        return mId;
    }

    public string GetUnitType()
    {
        return mUnitType;
    }

    public string GetLandType()
    {
        return mLandType;
    }

    public int GetNodeId()
    {
        return mNodeId;
    }

    public UnitConfig GetUnitConfig()
    {
        return UnitManager.GetInstance().GetUnitConfig(mUnitType);
    }

    public JsonValue GetExtraJson()
    {
        return mExtraJson;
    }

    public void SetExtraJson(JsonValue extraJson)
    {
        mExtraJson = extraJson;
    }

    /// <summary>
    /// The name the player gave the building, empty when none.
    /// </summary>
    public string GetExtraName()
    {
        if (mExtraJson == null || mExtraJson.Get("name").IsNull())
        {
            return string.Empty;
        }
        return mExtraJson.Get("name").GetString();
    }
}
