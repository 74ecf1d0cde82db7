/*
 * One instance, made on first use, holds building configs by type and placed buildings by id.
 * Configs load lazily on the first GetUnitConfig or GetUnitConfigs call. The placed map is filled
 * by the "fetch_player_info" handler that the constructor registers, so it fills only if
 * GetInstance ran before that broadcast; SetUnitInfo changes single entries.
 */
using System.Collections.Generic;

/// <summary>
/// The building configs (by building type, read from the config table on first use) and the
/// buildings the player has placed (by id, from the player data's "buildingInfo" and later
/// replies).
/// </summary>
public class UnitManager
{
    private const string UNIT_CONFIG_PATH = "GameConfigBuilding";

    private static UnitManager instance_;
    private Dictionary<string, UnitConfig> mConfigMap;
    private Dictionary<string, UnitInfo> mUnitInfoMap = new Dictionary<string, UnitInfo>();

    public static UnitManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new UnitManager();
        }
        return instance_;
    }

    private UnitManager()
    {
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
    }

    private void NetLoadInfo(JsonValue json)
    {
        JsonValue buildings = json.Get("buildingInfo");
        // A payload without "buildingInfo" keeps the old map, while an empty array clears it.
        if (buildings.IsNull())
        {
            return;
        }
        mUnitInfoMap.Clear();
        for (int i = 0; i < buildings.GetLength(); i++)
        {
            SetUnitInfo(new UnitInfo(buildings.Get(i)));
        }
    }

    private void LoadConfig()
    {
        // The map exists before the text is read, so a missing or empty table leaves it empty for
        // good: LoadConfig isn't tried again, and every lookup gives null.
        mConfigMap = new Dictionary<string, UnitConfig>();
        string text = ConfigFileManager.GetInstance().GetConfigText(UNIT_CONFIG_PATH);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        JsonValue rows = JsonUtility.ToObject(text).Get("root");
        for (int i = 0; i < rows.GetLength(); i++)
        {
            UnitConfig config = new UnitConfig(rows.Get(i));
            // A type listed twice keeps its last row.
            mConfigMap[config.GetUnitType()] = config;
        }
    }

    /// <summary>
    /// Null for a type not in the table.
    /// </summary>
    public UnitConfig GetUnitConfig(string unitType)
    {
        if (mConfigMap == null)
        {
            LoadConfig();
        }
        UnitConfig config;
        mConfigMap.TryGetValue(unitType, out config);
        return config;
    }

    public ICollection<UnitConfig> GetUnitConfigs()
    {
        if (mConfigMap == null)
        {
            LoadConfig();
        }
        return mConfigMap.Values;
    }

    public UnitInfo GetUnitInfo(string unitId)
    {
        UnitInfo info;
        mUnitInfoMap.TryGetValue(unitId, out info);
        return info;
    }

    public Dictionary<string, UnitInfo> GetUnitInfos()
    {
        // This is the live map, not a copy; changes made by callers change this state.
        return mUnitInfoMap;
    }

    public void SetUnitInfo(UnitInfo info)
    {
        // An id already present is replaced, so two entries with one id keep the later one.
        mUnitInfoMap[info.GetId()] = info;
    }
}
