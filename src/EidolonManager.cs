using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Eidolon and artifact module: the eidolon and artifact config tables, the eidolons and artifacts
/// the player owns (from the player data and later server replies), each owned eidolon's tip
/// handler, and which artifact assists which eidolon.
/// </summary>
public class EidolonManager : IBaseManager
{
    private const string EIDOLON_CONFIG_PATH = "GameConfigEidolon";
    private const string EIDOLON_ADVANCE_STAR_PATH = "GameConfigEidolonAdvanceStar";
    private const string EIDOLON_GIFT_PROP_PATH = "GameConfigEidolonGiftProp";
    private const string EIDOLON_LEVEL_EXP_PATH = "GameConfigEidolonLevelExp";
    private const string EIDOLON_FATE_PATH = "GameConfigEidolonFate";
    private const string EIDOLON_RUNE_STEP_PATH = "GameConfigEidolonRuneStep";
    private const string ARTIFACT_CONFIG_PATH = "GameConfigArtifact";
    private const string ARTIFACT_STAR_PATH = "GameConfigArtifactStar";
    private const string ARTIFACT_STEP_PATH = "GameConfigArtifactStep";
    private const string ARTIFACT_LEVEL_PATH = "GameConfigArtifactLevel";

    private static EidolonManager instance_ = null;

    private Dictionary<int, EidolonConfig> mEidolonMap = new Dictionary<int, EidolonConfig>();
    private Dictionary<string, EidolonAdvanceStarConfig> mAdvanceStarMap = new Dictionary<string, EidolonAdvanceStarConfig>();
    private Dictionary<string, EidolonGiftPropConfig> mGiftPropMap = new Dictionary<string, EidolonGiftPropConfig>();
    private Dictionary<string, EidolonLevelExpConfig> mLevelExpMap = new Dictionary<string, EidolonLevelExpConfig>();
    private List<EidolonFateInfo> mFateList = new List<EidolonFateInfo>();
    private Dictionary<int, EidolonRuneStepConfig> mRuneStepMap = new Dictionary<int, EidolonRuneStepConfig>();
    private Dictionary<int, ArtifactConfig> mArtifactConfigMap = new Dictionary<int, ArtifactConfig>();
    private Dictionary<string, ArtifactStarConfig> mArtifactStarMap = new Dictionary<string, ArtifactStarConfig>();
    private Dictionary<string, ArtifactStepConfig> mArtifactStepMap = new Dictionary<string, ArtifactStepConfig>();
    private List<ArtifactStepConfig> mArtifactStepList = new List<ArtifactStepConfig>();
    private List<ArtifactLevelConfig> mArtifactLevelList = new List<ArtifactLevelConfig>();

    private Dictionary<int, EidolonInfo> mEidolonInfoMap = new Dictionary<int, EidolonInfo>();
    private Dictionary<int, EidolonInfoTipHandler> mTipHandlerMap = new Dictionary<int, EidolonInfoTipHandler>();
    private Dictionary<string, ArtifactInfo> mArtifactInfoMap = new Dictionary<string, ArtifactInfo>();
    /// <summary>
    /// Eidolon id to the uid of the artifact assisting it.
    /// </summary>
    private Dictionary<int, string> mAssistArtifactMap = new Dictionary<int, string>();

    public static EidolonManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new EidolonManager();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
        EidolonConfigInit();
        yield return 1;
        ArtifactConfigInit();
        yield return 1;
    }

    public void Clear()
    {
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", NetLoadInfo);
        ClearNetInfo();
    }

    private void ClearNetInfo()
    {
        mEidolonInfoMap.Clear();
        mTipHandlerMap.Clear();
        mArtifactInfoMap.Clear();
        mAssistArtifactMap.Clear();
    }

    /// <summary>
    /// The rows of a config table deserialized into its row class (through DorberioDataManager,
    /// which reads KnapsackItem cells); none when the table is missing.
    /// </summary>
    private static List<T> LoadRows<T>(string path)
    {
        List<T> rows = DorberioDataManager.GetInstance().LoadConfig<RootEntity<List<T>>>(path).root;
        return rows == null ? new List<T>() : rows;
    }

    private static string PairKey(int a, int b)
    {
        return a + "_" + b;
    }

    private void EidolonConfigInit()
    {
        mEidolonMap.Clear();
        foreach (EidolonConfig config in LoadRows<EidolonConfig>(EIDOLON_CONFIG_PATH))
        {
            config.Init();
            mEidolonMap[config.GetId()] = config;
        }
        mAdvanceStarMap.Clear();
        foreach (EidolonAdvanceStarConfig config in LoadRows<EidolonAdvanceStarConfig>(EIDOLON_ADVANCE_STAR_PATH))
        {
            config.Init();
            mAdvanceStarMap[config.GetKeyFormat()] = config;
        }
        mGiftPropMap.Clear();
        foreach (EidolonGiftPropConfig config in LoadRows<EidolonGiftPropConfig>(EIDOLON_GIFT_PROP_PATH))
        {
            config.Init();
            mGiftPropMap[PairKey(config.GetPropType(), config.GetLevel())] = config;
        }
        mLevelExpMap.Clear();
        foreach (EidolonLevelExpConfig config in LoadRows<EidolonLevelExpConfig>(EIDOLON_LEVEL_EXP_PATH))
        {
            mLevelExpMap[PairKey(config.GetInitStar(), config.GetLevel())] = config;
        }
        mFateList = LoadRows<EidolonFateInfo>(EIDOLON_FATE_PATH);
        foreach (EidolonFateInfo fate in mFateList)
        {
            fate.Init();
        }
        mRuneStepMap.Clear();
        JsonValue runeSteps = BJUtility.LoadJsonConfig(EIDOLON_RUNE_STEP_PATH).Get("root");
        for (int i = 0; i < runeSteps.GetLength(); i++)
        {
            EidolonRuneStepConfig config = new EidolonRuneStepConfig(runeSteps.Get(i));
            mRuneStepMap[config.id] = config;
        }
    }

    private void ArtifactConfigInit()
    {
        mArtifactConfigMap.Clear();
        foreach (ArtifactConfig config in LoadRows<ArtifactConfig>(ARTIFACT_CONFIG_PATH))
        {
            config.Init();
            mArtifactConfigMap[config.id] = config;
        }
        mArtifactStarMap.Clear();
        foreach (ArtifactStarConfig config in LoadRows<ArtifactStarConfig>(ARTIFACT_STAR_PATH))
        {
            config.Init();
            mArtifactStarMap[PairKey(config.id, config.star)] = config;
        }
        mArtifactStepMap.Clear();
        mArtifactStepList = LoadRows<ArtifactStepConfig>(ARTIFACT_STEP_PATH);
        foreach (ArtifactStepConfig config in mArtifactStepList)
        {
            config.Init();
            mArtifactStepMap[PairKey(config.id, config.step)] = config;
        }
        mArtifactLevelList = LoadRows<ArtifactLevelConfig>(ARTIFACT_LEVEL_PATH);
    }

    /// <summary>
    /// Replaces the owned eidolons and artifacts with those in the player data ("eidolonInfo" and
    /// "artifactInfo" arrays). A reply without "artifactInfo" keeps the artifacts.
    /// </summary>
    public void NetLoadInfo(JsonValue json)
    {
        mEidolonInfoMap.Clear();
        mTipHandlerMap.Clear();
        JsonValue eidolons = json.Get("eidolonInfo");
        for (int i = 0; i < eidolons.GetLength(); i++)
        {
            EidolonInfo info = new EidolonInfo();
            info.Init(eidolons.Get(i));
            AddEidolonInfo(info);
        }
        if (json.HasKey("artifactInfo"))
        {
            mArtifactInfoMap.Clear();
            mAssistArtifactMap.Clear();
            JsonValue artifacts = json.Get("artifactInfo");
            for (int i = 0; i < artifacts.GetLength(); i++)
            {
                AddOrUpdataArtifactInfo(artifacts.Get(i));
            }
        }
    }

    #region eidolon config

    /// <summary>
    /// Null for an id not in the table.
    /// </summary>
    public EidolonConfig GetEidolonConfig(int eidolonId)
    {
        EidolonConfig config;
        mEidolonMap.TryGetValue(eidolonId, out config);
        return config;
    }

    public Dictionary<int, EidolonConfig> GetEidolonMap()
    {
        return mEidolonMap;
    }

    /// <summary>
    /// The eidolon configs of one battle type and nature, in table order; 0 matches any.
    /// </summary>
    public List<EidolonConfig> GetEidolonArray(int battleType, int nature)
    {
        List<EidolonConfig> list = new List<EidolonConfig>();
        foreach (EidolonConfig config in mEidolonMap.Values)
        {
            if ((battleType == 0 || (int)config.GetBattleType() == battleType) && (nature == 0 || config.GetNature() == nature))
            {
                list.Add(config);
            }
        }
        return list;
    }

    /// <summary>
    /// key is "eidolonId_star"; null when there is no such step.
    /// </summary>
    public EidolonAdvanceStarConfig GetEidolonAdvanceStarConfig(string key)
    {
        EidolonAdvanceStarConfig config;
        mAdvanceStarMap.TryGetValue(key, out config);
        return config;
    }

    public EidolonGiftPropConfig GetEidolonGiftPropMapByKey(int propType, int level)
    {
        EidolonGiftPropConfig config;
        mGiftPropMap.TryGetValue(PairKey(propType, level), out config);
        return config;
    }

    /// <summary>
    /// Null for a rune id with no step.
    /// </summary>
    public EidolonRuneStepConfig GetEidolonRuneStepMapByKey(int runeId)
    {
        EidolonRuneStepConfig config;
        mRuneStepMap.TryGetValue(runeId, out config);
        return config;
    }

    public EidolonLevelExpConfig GetEidolonLevelExpMapByKey(int initStar, int level)
    {
        EidolonLevelExpConfig config;
        mLevelExpMap.TryGetValue(PairKey(initStar, level), out config);
        return config;
    }

    /// <summary>
    /// The bonds the eidolon takes part in, as their owner or as one of their targets.
    /// </summary>
    public List<EidolonFateInfo> GetEidolonFateListByEidolonIdForDoubleDir(int eidolonId)
    {
        return mFateList.FindAll(f => f.GetEidolonID() == eidolonId
            || (f.GetTEidolonIdArray() != null && f.GetTEidolonIdArray().Contains(eidolonId)));
    }

    /// <summary>
    /// The stone that summons an eidolon is the first item of its cost.
    /// </summary>
    private KnapsackItem GetStoneItem(int eidolonId)
    {
        EidolonConfig config = GetEidolonConfig(eidolonId);
        if (config == null || config.GetCostInfo().Count == 0)
        {
            return null;
        }
        return config.GetCostInfo()[0];
    }

    public int GetEidolonNeedStone(int eidolonId)
    {
        KnapsackItem stone = GetStoneItem(eidolonId);
        return stone == null ? 0 : stone.GetOffset();
    }

    public int GetEidolonHasStone(int eidolonId)
    {
        KnapsackItem stone = GetStoneItem(eidolonId);
        return stone == null ? 0 : KnapsackManager.GetInstance().GetItemNum(stone.GetItemType());
    }

    /// <summary>
    /// The eidolon summoned by a stone item, or 0.
    /// </summary>
    public int GetEidolonIdByStone(int itemId)
    {
        foreach (EidolonConfig config in mEidolonMap.Values)
        {
            KnapsackItem stone = GetStoneItem(config.GetId());
            if (stone != null && stone.GetItemType() == itemId)
            {
                return config.GetId();
            }
        }
        return 0;
    }

    #endregion

    #region owned eidolons

    public Dictionary<int, EidolonInfo> GetEidolonInfoMap()
    {
        return mEidolonInfoMap;
    }

    /// <summary>
    /// Null for an eidolon the player does not own.
    /// </summary>
    public EidolonInfo GetEidolonInfoMapByEidolonID(int eidolonId)
    {
        EidolonInfo info;
        mEidolonInfoMap.TryGetValue(eidolonId, out info);
        return info;
    }

    /// <summary>
    /// Adds the eidolon, or replaces the record of one already owned.
    /// </summary>
    public void AddEidolonInfo(EidolonInfo info)
    {
        mEidolonInfoMap[info.GetEidolonID()] = info;
        if (!mTipHandlerMap.ContainsKey(info.GetEidolonID()))
        {
            mTipHandlerMap[info.GetEidolonID()] = new EidolonInfoTipHandler(info);
        }
    }

    public void ChangeEidolonInfo(EidolonInfo info)
    {
        AddEidolonInfo(info);
    }

    /// <summary>
    /// Also drops its tip handler and any artifact link to it.
    /// </summary>
    public void RemoveEidolon(int eidolonId)
    {
        mEidolonInfoMap.Remove(eidolonId);
        mTipHandlerMap.Remove(eidolonId);
        mAssistArtifactMap.Remove(eidolonId);
        foreach (ArtifactInfo artifact in mArtifactInfoMap.Values)
        {
            if (artifact.assistId == eidolonId)
            {
                artifact.assistId = 0;
            }
        }
    }

    /// <summary>
    /// Null for an eidolon the player does not own.
    /// </summary>
    public EidolonInfoTipHandler GetTipHandler(int eidolonId)
    {
        EidolonInfoTipHandler handler;
        mTipHandlerMap.TryGetValue(eidolonId, out handler);
        return handler;
    }

    /// <summary>
    /// The eidolons of the map, strongest (highest battle combat) first.
    /// </summary>
    public EidolonInfo[] GetEidolonByBattleVal(Dictionary<int, EidolonInfo> eidolons)
    {
        List<EidolonInfo> list = new List<EidolonInfo>(eidolons.Values);
        list.Sort((a, b) => b.GetBattleCombat().CompareTo(a.GetBattleCombat()));
        return list.ToArray();
    }

    /// <summary>
    /// Exp at which the eidolon's current level (isCur) or next level begins; 0 for an eidolon
    /// not owned or a level not in the table.
    /// </summary>
    public int GetNeedEidolonExp(int eidolonId, bool isCur)
    {
        EidolonInfo info = GetEidolonInfoMapByEidolonID(eidolonId);
        if (info == null)
        {
            return 0;
        }
        EidolonLevelExpConfig config = GetEidolonLevelExpMapByKey(info.GetQuality(), isCur ? info.GetLevel() : info.GetLevel() + 1);
        return config == null ? 0 : config.GetExp();
    }

    #endregion

    #region artifacts

    public ArtifactConfig GetArtifactConfigById(int artifactId)
    {
        ArtifactConfig config;
        mArtifactConfigMap.TryGetValue(artifactId, out config);
        return config;
    }

    public ArtifactStarConfig GetArtifactStarConfig(int artifactId, int star)
    {
        ArtifactStarConfig config;
        mArtifactStarMap.TryGetValue(PairKey(artifactId, star), out config);
        return config;
    }

    public ArtifactStepConfig GetArtifactStepConfig(int artifactId, int step)
    {
        ArtifactStepConfig config;
        mArtifactStepMap.TryGetValue(PairKey(artifactId, step), out config);
        return config;
    }

    /// <summary>
    /// The highest level of the artifact's level-up type whose exp the artifact has reached; at
    /// least 1.
    /// </summary>
    public int GetArtifactLevel(int artifactId, int exp)
    {
        ArtifactConfig config = GetArtifactConfigById(artifactId);
        int level = 1;
        if (config == null)
        {
            return level;
        }
        foreach (ArtifactLevelConfig levelConfig in mArtifactLevelList)
        {
            if (levelConfig.type == config.levelUpType && levelConfig.needExp <= exp && levelConfig.level > level)
            {
                level = levelConfig.level;
            }
        }
        return level;
    }

    /// <summary>
    /// The highest step of the artifact whose exp the artifact has reached; 0 below the first.
    /// </summary>
    public int GetArtifactStep(int artifactId, int stepExp)
    {
        int step = 0;
        foreach (ArtifactStepConfig stepConfig in mArtifactStepList)
        {
            if (stepConfig.id == artifactId && stepConfig.needExp <= stepExp && stepConfig.step > step)
            {
                step = stepConfig.step;
            }
        }
        return step;
    }

    public Dictionary<string, ArtifactInfo> GetAllArtifactInfoDic()
    {
        return mArtifactInfoMap;
    }

    public List<ArtifactInfo> GetAllArtifactInfoList()
    {
        return new List<ArtifactInfo>(mArtifactInfoMap.Values);
    }

    /// <summary>
    /// Null for an empty or unknown uid.
    /// </summary>
    public ArtifactInfo GetArtifactInfo(string uid)
    {
        ArtifactInfo info = null;
        if (!string.IsNullOrEmpty(uid))
        {
            mArtifactInfoMap.TryGetValue(uid, out info);
        }
        return info;
    }

    /// <summary>
    /// Stores an artifact record from a reply and moves its assist link to the eidolon it now
    /// assists.
    /// </summary>
    public void AddOrUpdataArtifactInfo(JsonValue json)
    {
        ArtifactInfo info = new ArtifactInfo();
        info.Init(json);
        RemoveArtifactInfo(info.uid);
        mArtifactInfoMap[info.uid] = info;
        if (info.assistId != 0)
        {
            mAssistArtifactMap[info.assistId] = info.uid;
        }
    }

    public void RemoveArtifactInfo(string uid)
    {
        ArtifactInfo old = GetArtifactInfo(uid);
        if (old == null)
        {
            return;
        }
        mArtifactInfoMap.Remove(uid);
        if (GetAssistArtifactUid(old.assistId) == uid)
        {
            mAssistArtifactMap.Remove(old.assistId);
        }
    }

    /// <summary>
    /// string.Empty when no artifact assists the eidolon.
    /// </summary>
    public string GetAssistArtifactUid(int eidolonId)
    {
        string uid;
        if (mAssistArtifactMap.TryGetValue(eidolonId, out uid))
        {
            return uid;
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets the artifact the eidolon carries; string.Empty for none.
    /// </summary>
    public void SetAssistId(int eidolonId, string artifactUid)
    {
        if (string.IsNullOrEmpty(artifactUid))
        {
            mAssistArtifactMap.Remove(eidolonId);
        }
        else
        {
            mAssistArtifactMap[eidolonId] = artifactUid;
        }
    }

    /// <summary>
    /// Sets the eidolon id the artifact record points at.
    /// </summary>
    public void SetAssistId(string artifactUid, int eidolonId)
    {
        ArtifactInfo info = GetArtifactInfo(artifactUid);
        if (info != null)
        {
            info.assistId = eidolonId;
        }
    }

    #endregion
}
