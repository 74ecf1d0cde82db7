using System.Collections.Generic;
using enums;

/// <summary>
/// One honor title row: its id, the text key of its name (also the name of its title view) and
/// its unlock conditions, "unlockType1"/"unlockValue1", "unlockType2"/"unlockValue2" and so on.
/// </summary>
public class HeroHonorConfig
{
    private int mId;

    private string mNameKey;

    private HonorLockType mUnlockType1;

    private Dictionary<HonorLockType, int> mHonorUnLockTypes = new Dictionary<HonorLockType, int>();

    public HeroHonorConfig(JsonValue json)
    {
        mId = JsonUtility.GetInt(json, "id", 0);
        mNameKey = JsonUtility.GetString(json, "nameKey", string.Empty);
        mUnlockType1 = (HonorLockType)JsonUtility.GetInt(json, "unlockType1", 0);
        for (int i = 1; json.HasKey("unlockType" + i); i++)
        {
            HonorLockType type = (HonorLockType)json.Get("unlockType" + i).GetInt();
            mHonorUnLockTypes[type] = JsonUtility.GetInt(json, "unlockValue" + i, 0);
        }
    }

    public int GetId()
    {
        return mId;
    }

    public string GetNameKey()
    {
        return mNameKey;
    }

    public HonorLockType MUnlockType1
    {
        get
        {
            return mUnlockType1;
        }
    }

    /// <summary>
    /// Unlock type to its value, e.g. HonorBagItem to the item id.
    /// </summary>
    public Dictionary<HonorLockType, int> GetHonorUnLockTypes()
    {
        return mHonorUnLockTypes;
    }
}
