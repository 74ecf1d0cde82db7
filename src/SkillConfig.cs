using System.Collections.Generic;

/// <summary>
/// One skill row: its text keys, the star range it has, its buff, and the original values that
/// fill the {n} placeholders of its detail text (the indices in "rateIndexs" are per-thousand rates).
/// </summary>
public class SkillConfig
{
    private int id_;
    private string name_;
    private string desc_;
    private string detailDesc_;
    private List<string> starDescs_ = new List<string>();
    private bool isMain_;
    private bool isAttached_;
    private bool haveLvUp_;
    private int startStar_;
    private int unlockStar_;
    private int buffId_;
    private int buffFindTargetType_;
    private int[] originalValues_;
    private List<int> rateIndexs_ = new List<int>();

    public SkillConfig(JsonValue json)
    {
        id_ = JsonUtility.GetInt(json, "id", 0);
        name_ = JsonUtility.GetString(json, "name", string.Empty);
        desc_ = JsonUtility.GetString(json, "desc", string.Empty);
        detailDesc_ = JsonUtility.GetString(json, "detailDesc", string.Empty);
        JsonValue starDescs = json.Get("starDescs");
        for (int i = 0; i < starDescs.GetLength(); i++)
        {
            starDescs_.Add(starDescs.Get(i).GetString());
        }
        isMain_ = JsonUtility.GetBoolean(json, "isMain", false);
        isAttached_ = JsonUtility.GetBoolean(json, "isAttached", false);
        haveLvUp_ = JsonUtility.GetBoolean(json, "haveLvUp", false);
        startStar_ = JsonUtility.GetInt(json, "startStar", 0);
        unlockStar_ = JsonUtility.GetInt(json, "unlockStar", 0);
        buffId_ = JsonUtility.GetInt(json, "buffId", 0);
        buffFindTargetType_ = JsonUtility.GetInt(json, "buffFindTargetType", -1);
        List<int> values = new List<int>();
        JsonUtility.CopyJsonToIntList(json.Get("originalValues"), values);
        originalValues_ = values.ToArray();
        JsonUtility.CopyJsonToIntList(json.Get("rateIndexs"), rateIndexs_);
    }

    public int GetID()
    {
        return id_;
    }

    public string GetName()
    {
        return name_;
    }

    public string GetDesc()
    {
        return desc_;
    }

    public string GetDetailDesc()
    {
        return detailDesc_;
    }

    /// <summary>
    /// The text of the detail at the star (1 is the first entry); empty when the row has none.
    /// </summary>
    public string GetDetailDescByStar(int star)
    {
        if (star < 1 || star > starDescs_.Count)
        {
            return string.Empty;
        }
        return LanguageManager.GetInstance().GetText(starDescs_[star - 1]);
    }

    public bool IsMain()
    {
        return isMain_;
    }

    public bool IsAttached()
    {
        return isAttached_;
    }

    public bool GetHaveLvUp()
    {
        return haveLvUp_;
    }

    public int GetStartStar()
    {
        return startStar_;
    }

    public int GetUnlockStar()
    {
        return unlockStar_;
    }

    public int GetBuffId()
    {
        return buffId_;
    }

    /// <summary>
    /// The FindTargetType of the skill's buff; -1 when it has none.
    /// </summary>
    public int GetBuffFindTargetType()
    {
        return buffFindTargetType_;
    }

    public int[] GetOriginalValues()
    {
        return originalValues_;
    }

    public bool IsRateIndex(int index)
    {
        return rateIndexs_.Contains(index);
    }
}
