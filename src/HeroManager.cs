/*
 * Loads the hero, equipment, honor and eidolon config tables from JSON into lookup maps, and holds
 * the player's live hero and equipment state that network events fill. Init runs as a coroutine
 * that registers event listeners and then loads one table per frame. HeroSuitIconInit reads
 * heroEquipmentMap_, so HeroEquipmentInit must run before it. On "fetch_player_info", NetLoadInfo
 * rebuilds the bag, the temporary bag, the worn slots of the hero and each eidolon, honors and
 * advance-star info. Equipment moves such as PutOnEquipment keep four structures in step: the bag,
 * the per-role slot maps, the temporary bag, and totalEquipData_, which is the union used for
 * lookups by id.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using enums;

public class HeroManager : MonoBehaviour , IBaseManager
{
    /// <summary>
    /// Role id, then the level threshold of a row, then star. EidolonLevelInit replaces the whole
    /// map. GetEidolonLevelConfigByStar reads the middle level as a floor rather than an exact key.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<int, EidolonLevelConfig>>> mDicEidolonLevelConfigByIDAndStar;

    public const string HERO_EQUIPMENT_STAR_PROP_NUM = "heroEquipmentStarExtraPropNum";
    public const string HERO_EQUIPMENT_CATEGORY_TITLE = "hero_equipment_category_";
    /// <summary>
    /// Key passed to GlobalConfig.GetGameValueByKey in GetHeroMaxStar. The value stored under it
    /// must parse as an integer.
    /// </summary>
    public const string HERO_MAX_STAR = "heroMaxStar";
    /// <summary>
    /// Table names handed to BJUtility.LoadJsonConfig or DorberioDataManager.LoadConfig. Each init
    /// method reads the rows under "root" of one of them.
    /// </summary>
    private const string HERO_CONFIG_HONOR_PATH = "GameConfigHonor";
    private const string HERO_CONFIG_PATH = "GameConfigHero";
    private const string HERO_ADVANCESTRAR_CONFIG_PATH = "GameConfigHeroAdvanceStar";
    private const string HERO_EQUIPMENT_CONFIG_PATH = "GameConfigHeroEquipment";
    private const string HERO_EQUIPMENT_STAR_PATH = "GameConfigHeroEquipmentStar";
    private const string HERO_EQUIPMENT_STEP_CONFIG_PATH = "GameConfigHeroEquipmentStep";
    private const string HERO_EQUIPMENT_STEP_EXTRA_PATH = "GameConfigHeroEquipmentStepExtra";
    private const string HERO_LEVEL_EXP_PATH = "GameConfigHeroLevelExp";
    private const string HERO_SUIT_PATH = "GameConfigHeroSuit";
    private const string HERO_SUIT_INFO_PATH = "GameConfigHeroSuitInfo";
    private const string HERO_BAG_TYPE_MAPPING = "GameConfigHeroBagTypeMapping";
    private const string HERO_ADVANCE_GROWTH_PATH = "GameConfigHeroAdvanceGrowth";
    private const string HERO_ADVANCE_STRENGTHEN = "GameConfigHeroAdvanceStrengthen";

    private const string EQUIP_ENCHANT_PATH = "GameConfigHeroEquipmentEnchantLevel";
    private const string HERO_EQUIPMENT_UPGRADE_PATH = "GameConfigHeroEquipmentUpgrade";

    //偶像等级
    private const string HERO_LEVEL_CONFIG_PATH = "GameConfigHeroLevel";

    /// <summary>
    /// The same master table is loaded three times, by HeroStrengthenMasterConfigInit, EquipMixInit
    /// and HeroEnchantMasterConfigInit. Each pass keeps only the rows whose "type" is 1, 2 or 3
    /// respectively.
    /// </summary>
    private const string HERO_EQUIP_MASTER = "GameConfigHeroEquipmentMaster";
    public const int HERO_ADVANCE_COUNT = 5;
    private const int HERO_DEFFAULT_STAR = 0;

    public const int HERO_SUIT_COUNT = 6;
    /// <summary>
    /// Number of equipment slots per role. Every slot map built here has keys 1 through this value,
    /// preset to null.
    /// </summary>
    public const int HERO_EQUIPMENT_COUNT = 4;
    public const int HERO_MEDAL_COUNT = 2;
    public const int HERO_NONE_SUIT = 0;

    /// <summary>
    /// The three master tables are keyed by level. GetHeroAdvanceLevel and GetHeroEnchantLevel
    /// index them as 1..Count, so their levels must run contiguously from 1.
    /// </summary>
    private Dictionary<int, HeroEquipmentAdvanceConfig> strengthenMasterConfig = new Dictionary<int, HeroEquipmentAdvanceConfig>();
    private Dictionary<int, HeroEquipmentEnchantConfig> enchantMasterConfig = new Dictionary<int, HeroEquipmentEnchantConfig>();
    private Dictionary<int, HeroEquipmentPithyConfig> pithyMasterConfig = new Dictionary<int, HeroEquipmentPithyConfig>();

    /// <summary>
    /// Keyed by HeroConfig.GetId(). A later row with the same id overwrites an earlier one.
    /// </summary>
    private Dictionary<int, HeroConfig> heroMap_ = new Dictionary<int, HeroConfig>();        //宠物配置表
    /// <summary>
    /// Keyed by HeroAdvanceGrowthConfig.GetAdvGrowthKey(heroId, star). Each key holds every row
    /// with that hero and star, in file order.
    /// </summary>
    private Dictionary<string, List<HeroAdvanceGrowthConfig>> heroAdvanceGrowthMap_ = new Dictionary<string, List<HeroAdvanceGrowthConfig>>();
    /// <summary>
    /// Keyed by HeroAdvanceStarConfig.FormatKey(id, star), the same format GetNextKey and
    /// GetAdvanceStarConfigByKey build.
    /// </summary>
    private Dictionary<string, HeroAdvanceStarConfig> heroAdvanceStarMap_ = new Dictionary<string, HeroAdvanceStarConfig>();
    /// <summary>
    /// Keyed by equipment type. GetEquipmentStepByKey checks this map before it indexes the step
    /// map with the same type.
    /// </summary>
    private Dictionary<int, HeroEquipmentConfig> heroEquipmentMap_ = new Dictionary<int, HeroEquipmentConfig>();   //宠物装备基础数据
    /// <summary>
    /// Each array has GetHeroMaxLv()+1 slots indexed directly by step, so step 0 is valid. A
    /// missing step stays null.
    /// </summary>
    private Dictionary<int, HeroEquipmentStepConfig[]> heroEquipmentStepMap_ = new Dictionary<int, HeroEquipmentStepConfig[]>();   //宠物装备进阶飞升表
    /// <summary>
    /// Keyed by each mapping row's GetType() value; GetRealHeroEquipmentId reads it.
    /// </summary>
    private Dictionary<int, HeroBagTypeMappingConfig> heroBagMappingMap_ = new Dictionary<int, HeroBagTypeMappingConfig>();        //宠物装备数据
    /// <summary>
    /// Arrays of length GetHeroMaxLv() indexed by level-1, holding cumulative exp per level for one
    /// hero id.
    /// </summary>
    private Dictionary<int, HeroLevelExpConfig[]> heroLevelExpMap_ = new Dictionary<int, HeroLevelExpConfig[]>();    //宠物配置表
    private Dictionary<int, HeroSuitConfig> heroSuitMap_ = new Dictionary<int, HeroSuitConfig>();        //宠物套装部位表
    private Dictionary<int, HeroSuitInfoConfig> heroSuitInfoMap_ = new Dictionary<int, HeroSuitInfoConfig>();    //宠物套装部位配置表
    /// <summary>
    /// The same HeroSuitInfoConfig objects as heroSuitInfoMap_, indexed a second time by their suit
    /// info key.
    /// </summary>
    private Dictionary<string, HeroSuitInfoConfig> heroSuitInfoByKeyMap_ = new Dictionary<string, HeroSuitInfoConfig>();

    /// <summary>
    /// Suit id, then star, then the distinct equipment types of that suit and star, in the order
    /// heroEquipmentMap_ enumerates them.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<int>>> allSuitIconMap_ = new Dictionary<int, Dictionary<int, List<int>>>();

    private Dictionary<int, EquipUpgradeConfig> equipUpgradeMap = new Dictionary<int, EquipUpgradeConfig>();//装备等级数值表
    /// <summary>
    /// Keyed by the equipment id as a decimal string. Each list holds that piece's level rows,
    /// which GetUpgradeConfigByLvKey scans.
    /// </summary>
    private Dictionary<string, List<HeroEquipmentUpgradeConfig>> equipmentUpgradeMap_ = new Dictionary<string, List<HeroEquipmentUpgradeConfig>>();    //装备升级配置

    /// <summary>
    /// Category, then an array indexed by enchant level with EquipmentEnchantConfig entries; see
    /// EquipEnchantInit for its length.
    /// </summary>
    private Dictionary<int, EquipmentEnchantConfig[]> mEquipEnchantConfigMap = new Dictionary<int, EquipmentEnchantConfig[]>();

    /// <summary>
    /// Maps the item type of an equipment's first compose cost to that equipment type. If two
    /// equipments share that item type, the later row wins.
    /// </summary>
    private Dictionary<int, int> mEquipDebrisMap = new Dictionary<int, int>();

    // 荣耀配置
    private Dictionary<int, HeroHonorConfig> allHonorConfig = new Dictionary<int, HeroHonorConfig>();  //含有荣耀称号的配置表
    /// <summary>
    /// Filled only for honors unlocked by a bag item. Maps that item's id to the honor id that
    /// GetHonorId returns.
    /// </summary>
    private Dictionary<int, int> itemToHonorId = new Dictionary<int, int>();  //道具Id映射道具配置表

    /// <summary>
    /// Role id, then slot number (equipment category 1..HERO_EQUIPMENT_COUNT), then the worn piece
    /// or null. Every inner map is created with all slot keys present, so indexing by category
    /// returns null instead of throwing.
    /// </summary>
    private Dictionary<int, Dictionary<int, HeroEquipmentInfo>> roleEquipDataMap_ = new Dictionary<int, Dictionary<int, HeroEquipmentInfo>>();//客户端记录的装备，是脱掉+换上之后的数据
    /// <summary>
    /// Category, then the ids of bag pieces (equipmentData_ only) in that category.
    /// HeroInitEquipmentCategoryMap gives it one key per HeroEquipmentEnum value.
    /// </summary>
    private Dictionary<int, List<string>> equipmentCategory_ = new Dictionary<int, List<string>>();             //装备分类表
    private Dictionary<string, HeroEquipmentInfo> equipmentData_ = new Dictionary<string, HeroEquipmentInfo>();        //背包装备数据
    private Dictionary<string, HeroEquipmentInfo> mTempEquipmentData = new Dictionary<string, HeroEquipmentInfo>(); //临时背包装备数据
    /// <summary>
    /// Every piece the client knows by id, whether in the bag, worn or in the temporary bag.
    /// CostEquipment removes an entry only when the piece is consumed, not when it is put on.
    /// </summary>
    private Dictionary<string, HeroEquipmentInfo> totalEquipData_ = new Dictionary<string, HeroEquipmentInfo>();//装备集合[先填充服务器一次，客户端更改装备之后，之后不填充]

    /// <summary>
    /// Suit id, then equipment ids. Ids are appended by InitEquipmentData and AddEquipmentInBag.
    /// </summary>
    private Dictionary<int, List<string>> mEquipSuitMap = new Dictionary<int, List<string>>();//根据套装Id获取装备List

    /// <summary>
    /// Keyed by level from the level-exp table. Rows of different heroes with the same level
    /// overwrite each other, so the last row read wins.
    /// </summary>
    private Dictionary<int, int> upgradeAddPp_ = new Dictionary<int, int>();
    private Dictionary<int, int> upgradeAddMaxPp_ = new Dictionary<int, int>();

    /// <summary>
    /// Kept in file order; GetAdvanceStarConfigById reads it by list position, not by a config id.
    /// </summary>
    private List<HeroPromoteStartConfig> promoteStartConfigList_ = new List<HeroPromoteStartConfig>();

    //face2.0 套装合成
    private Dictionary<int, Dictionary<int, HeroEquipFusionConfig>> equipFusions = new Dictionary<int, Dictionary<int, HeroEquipFusionConfig>>();
    private string advanceFailToken = string.Empty;
    #region 星级数据
    /// <summary>
    /// Built from "heroAdvanceStarInfo" in NetLoadInfo; null until the first load.
    /// </summary>
    private HeroAdvanceStarInfo mAdvanceStarInfo;
    #endregion

    #region HeorHonor
    private int mUseHonorId;       //佩戴称号
    /// <summary>
    /// Honor ids the player has unlocked. NetLoadInfo replaces the list, and RefreshHonor only
    /// appends to it.
    /// </summary>
    private List<int> mOpenHonorIds = new List<int>();
    #endregion

    /// <summary>
    /// Returned by GetOldAdvHeroInfo. This class only reads it; callers assign it through the
    /// public field.
    /// </summary>
    public HeroInfo mOldAdvInfo;

    /// <summary>
    /// Null before NetLoadInfo and after Clear or ClearNetInfo. GetLevel returns 0 when it is null,
    /// but GetExp, GetLevelByExp, InitHeroEquipData, GetSuitEquipIds and the exp methods
    /// dereference it directly, so they need a loaded hero.
    /// </summary>
    private HeroInfo heroInfo_;
    /// <summary>
    /// The hero info in place before the last replacement. Right after NetLoadInfo it is the same
    /// object as heroInfo_.
    /// </summary>
    private HeroInfo mOldHeroInfo;

    /// <summary>
    /// Set by NetPlayerInfoUpdate on every accepted update: true only when the level rose.
    /// ResetUpgradeLevel clears it.
    /// </summary>
    private bool isUpgrade_ = false;
    private bool isStartBattleWin = false;
    private bool isStartAdvance = false;
    public DelegateDefines.VoidVoidDelegate upStarStateChange;
    private bool isDelay = false;
    /// <summary>
    /// Argument that ShowHeroEquitEffect passes to onHeroInfoChangeDelEffect.
    /// </summary>
    private bool isShowSixEffect = false;

    private int appShareCount = 0;
    private int appShareRewardRecvCount = 0;

    /// <summary>
    /// Invoked after heroInfo_ is replaced and after AddHeroExp. Clear drops it, but it leaves
    /// onHeroInfoChangeDelEffect in place.
    /// </summary>
    public SystemDelegate.VoidDelegate onHeroInfoChangeDel;
    public SystemDelegate.BoolDelegate onHeroInfoChangeDelEffect;
    /// <summary>
    /// Set by Awake and returned by GetInstance. It is null until the component has awoken.
    /// </summary>
    private static HeroManager instance_;

    #region unity lifecycle

    /// <summary>
    /// The most recently awoken instance wins: a second instance logs an error but still replaces
    /// the first. The check uses UnityEngine.Object's bool conversion, which is also false for a
    /// destroyed object.
    /// </summary>
    void Awake()
    {
        if (instance_)
        {
            Debug.LogError("Constructor twice!!!");
        }
        instance_ = this;
    }
    #endregion

    #region Interface methods

    /// <summary>
    /// Undoes Init: it leaves the monitor, removes the same four event handlers, empties most
    /// config tables and drops the change delegates and the hero. Bag and slot data are left for
    /// ClearNetInfo. Tables not emptied here, such as heroMap_ and the master tables, are
    /// overwritten key by key if Init runs again.
    /// </summary>
    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        // 荣耀配置清除--END
        this.allHonorConfig.Clear();
        this.itemToHonorId.Clear();

        // 配置清除
        this.heroAdvanceStarMap_.Clear();
        this.heroEquipmentMap_.Clear();
        this.heroLevelExpMap_.Clear();
        this.heroSuitMap_.Clear();
        this.heroSuitInfoMap_.Clear();
        this.heroEquipmentStepMap_.Clear();
        this.allSuitIconMap_.Clear();
        this.equipUpgradeMap.Clear();
        this.equipmentUpgradeMap_.Clear();
        this.mEquipEnchantConfigMap.Clear();
        // HeroAdvanceStartInit appends to this list rather than keying it, so it has to be emptied
        // for a later Init.
        this.promoteStartConfigList_.Clear();
        this.equipFusions.Clear();
        // 配置清除--END

        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", NetLoadInfo);
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("hero_honor_state_change", RefreshHonor);
        EventNotificationCenter.GetInstance().RemoveListener<int, JsonValue>("RESPONSE_EVENT", NetPlayerInfoUpdate);
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>(SceneEvent.ADD_NEW_EIDOLON, OnAddNewEidolon);

        upStarStateChange = null;
        onHeroInfoChangeDel = null;
        heroInfo_ = null;
    }

    // 当切换账号时，需要调用该方法。
    //所有网络协议数据清空
    public void ClearNetInfo()
    {
        // equipmentCategory_ is not emptied here; InitEquipmentData resets it through
        // HeroInitEquipmentCategoryMap. The honor ids and the advance-star info are replaced by
        // NetLoadInfo instead.
        roleEquipDataMap_.Clear();
        equipmentData_.Clear();
        totalEquipData_.Clear();
        mEquipSuitMap.Clear();
        mTempEquipmentData.Clear();
        heroInfo_ = null;
    }

    public static HeroManager GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// Listeners are added before any table is loaded, and each table load is followed by a
    /// one-frame yield. The tables are therefore complete only after this coroutine has run to its
    /// end. HeroEquipmentStepInit, HeroLevelExpInit and EquipEnchantInit size their arrays from
    /// GlobalConfig, so GlobalConfig must be ready first.
    /// </summary>
    public IEnumerator Init()
    {
        MonitorManager.GetInstance().Add(this);

        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("hero_honor_state_change", RefreshHonor);
        EventNotificationCenter.GetInstance().AddListener<int, JsonValue>("RESPONSE_EVENT", NetPlayerInfoUpdate);
        EventNotificationCenter.GetInstance().AddListener<JsonValue>(SceneEvent.ADD_NEW_EIDOLON, OnAddNewEidolon);

        HeroInit();
        yield return 1;
        HeroHonorInit();
        yield return 1;
        HeroAdvanceStarInit();
        yield return 1;
        HeroEquipmentInit();
        yield return 1;
        HeroEquipmentStepInit();
        yield return 1;
        HeroEquipmentStarInit();
        yield return 1;
        HeroLevelExpInit();
        yield return 1;
        HeroSuitInit();
        yield return 1;
        HeroSuitInfoInit();
        yield return 1;
        HeroSuitIconInit();
        yield return 1;
        HeroBagMappingInit();
        yield return 1;
        HeroAdvanceGrowthInit();
        yield return 1;
        HeroStrengthenMasterConfigInit();
        yield return 1;
        HeroEnchantMasterConfigInit();//初始化装备附魔
        yield return 1;
        EquipMixInit();//初始化装备精炼
        yield return 1;
        HeroAdvanceStartInit();
        yield return 1;
        EquipEnchantInit();
        yield return 1;
        EidolonLevelInit();
        yield return 1;
        HeroEquipmentUpgradeInit();
        yield return 1;
    }
    /// <summary>
    /// Appends each id in the "honors" array that is not already known. Ids are never removed.
    /// Example: known [3] and honors [3, 5] give [3, 5]. A missing or null "honors" leaves the list
    /// unchanged.
    /// </summary>
    private void RefreshHonor(JsonValue json)
    {
        JsonValue honor = json.Get("honors");
        if (honor.IsNull())
        {
            return;
        }
        for (int i = 0; i < honor.GetLength(); i++)
        {
            int id = honor.Get(i).GetInt();
            if (!(mOpenHonorIds.Contains(id)))
            {
                mOpenHonorIds.Add(id);
            }
        }
    }
    /// <summary>
    /// Returns the live list. NetLoadInfo swaps in a new list, so a reference kept across a reload
    /// no longer tracks the player.
    /// </summary>
    public List<int> GetOpenHonorIds()
    {
        return mOpenHonorIds;
    }
    /// <summary>
    /// Stores every honor by id. For honors whose first unlock type is HonorBagItem, it also maps
    /// the item id found under that key in GetHonorUnLockTypes() back to the honor id, which
    /// GetHonorId then resolves.
    /// </summary>
    private void HeroHonorInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_CONFIG_HONOR_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroHonorConfig heroHonorInfo = new HeroHonorConfig(value.Get(i));
            this.allHonorConfig[heroHonorInfo.GetId()] = heroHonorInfo;
            if (heroHonorInfo.MUnlockType1 == HonorLockType.HonorBagItem)
            {
                this.itemToHonorId[heroHonorInfo.GetHonorUnLockTypes()[HonorLockType.HonorBagItem]] = heroHonorInfo.GetId();
            }
        }
    }

    //loading 界面拉取玩家信息
    public void NetLoadInfo(JsonValue userJson)
    {
        ClearNetInfo();

        heroInfo_ = new HeroInfo(userJson);
        // A new list, rather than a cleared one, so honors from a previous account do not carry
        // over into the new one.
        mOpenHonorIds = new List<int>();
        RefreshHonor(userJson); // 初化荣誉 根据玩家信息来
        mUseHonorId = userJson.Get("honor_id_").GetInt();
        // Old and current point to the same object, so GetOldHeroInfo shows no change right after
        // a full load.
        mOldHeroInfo = heroInfo_;

        InitEquipmentData(userJson.Get("heroEquipments"));
        InitHeroEquipData(userJson.Get("hero").Get("suit"));
        InitEidolonEquipData(userJson.Get("eidolonInfo"));
        // Pieces in "tempBag" go to the temporary map and totalEquipData_, never to
        // equipmentData_.
        InitTempEquipmentData(userJson.Get("tempBag").Get("heroEquipments"));
        InitHeroAdvanceStarInfo(userJson.Get("heroAdvanceStarInfo"));
        appShareCount = userJson.Get("appShareCount").GetInt();
        appShareRewardRecvCount = userJson.Get("appRewardRecvCount").GetInt(); //将接收成功的数据存储起来

        if (onHeroInfoChangeDel != null)
            onHeroInfoChangeDel();
    }

    /// <summary>
    /// Handles every "RESPONSE_EVENT" and acts only on successful responses ("sc" equal to 0) that
    /// carry a "hero" field. The first such response only installs the hero. Later ones update
    /// maxPp, set isUpgrade_ by comparing levels, keep the previous hero in mOldHeroInfo and
    /// replace the current one. Example: level 9 to 10 sets isUpgrade_ and records RoleLevelUp; 10
    /// to 10 clears it.
    /// </summary>
    private void NetPlayerInfoUpdate(int code, JsonValue userJson)
    {
        int sc = userJson.Get("sc").GetInt();
        if (sc != 0)
        {
            return;
        }
        JsonValue hero = userJson.Get("hero");
        if (hero.IsNull())
        {
            return;
        }
        HeroInfo heroInfo = new HeroInfo(userJson);
        if (heroInfo_ == null)
        {
            SetHeroInfo(heroInfo);
            // Assigned after SetHeroInfo, so old and current are the same object when no earlier
            // hero existed.
            mOldHeroInfo = heroInfo_;
            return;
        }
        // maxPp is forwarded to KnapsackManager only when the field exists and is not JSON null.
        if (userJson.Get("maxPp") != null && !userJson.Get("maxPp").IsNull())
        {
            KnapsackManager.GetInstance().SetMaxPp(userJson.Get("maxPp").GetInt());
        }
        if (heroInfo_.GetLevel() < heroInfo.GetLevel())
        {
            isUpgrade_ = true;
        }
        else
        {
            isUpgrade_ = false;
        }
        // The previous hero must be saved before SetHeroInfo, because SetHeroInfo fires
        // onHeroInfoChangeDel and its listeners may read GetOldHeroInfo.
        mOldHeroInfo = heroInfo_;
        SetHeroInfo(heroInfo);

        if (isUpgrade_)
        {
            StatManager.GetInstance().OnStat(StatType.RoleLevelUp);
        }
    }
    /// <summary>
    /// Keeps only type 1 rows of the master table, keyed by their level. A later row with the same
    /// level overwrites an earlier one.
    /// </summary>
    private void HeroStrengthenMasterConfigInit()
    {
        JsonValue temp = BJUtility.LoadJsonConfig(HERO_EQUIP_MASTER).Get("root");
        if (temp == null)
        {
            return;
        }

        for (int i = 0; i < temp.GetLength(); i++)
        {
            // type1强化2精炼3附魔
            int type = temp.Get(i).Get("type").GetInt();
            if (type == 1)
            {
                HeroEquipmentAdvanceConfig config = new HeroEquipmentAdvanceConfig(temp.Get(i));
                this.strengthenMasterConfig[config.GetLevel()] = config;
            }
        }
    }

    /// <summary>
    /// Returns the live map, so changes made by callers show up for every other reader.
    /// </summary>
    public Dictionary<int, HeroEquipmentAdvanceConfig> GetSMConfig()
    {
        return this.strengthenMasterConfig;
    }

    /// <summary>
    /// Keeps only type 3 rows, keyed by level; GetHeroEnchantLevel and GetHeroEquipmentEnchant read
    /// them.
    /// </summary>
    private void HeroEnchantMasterConfigInit()
    {
        JsonValue temp = BJUtility.LoadJsonConfig(HERO_EQUIP_MASTER).Get("root");
        if (temp == null)
        {
            return;
        }

        for (int i = 0; i < temp.GetLength(); i++)
        {
            int type = temp.Get(i).Get("type").GetInt();
            //附魔
            if (type == 3)
            {
                HeroEquipmentEnchantConfig config = new HeroEquipmentEnchantConfig(temp.Get(i));
                this.enchantMasterConfig[config.GetLevel()] = config;
            }
        }
    }

    public Dictionary<int, HeroEquipmentEnchantConfig> GetEnchantMasterConfig()
    {
        return this.enchantMasterConfig;
    }

    /// <summary>
    /// Callers such as NetPlayerInfoUpdate and HeroInfoPropChange save mOldHeroInfo before calling
    /// this, since the delegate fires at once.
    /// </summary>
    private void SetHeroInfo(HeroInfo heroInfo)
    {
        heroInfo_ = heroInfo;
        if (onHeroInfoChangeDel != null)
            onHeroInfoChangeDel();
    }


    public void SetIsSixEffect(bool isSix)
    {
        this.isShowSixEffect = isSix;
    }

    /// <summary>
    /// Fires the effect delegate, if any, with the flag last set by SetIsSixEffect.
    /// </summary>
    public void ShowHeroEquitEffect()
    {
        if (onHeroInfoChangeDelEffect != null)
            onHeroInfoChangeDelEffect(isShowSixEffect);
    }
    //是否已经进阶升星
    public bool GetIsStarAdvance()
    {
        return isStartAdvance;
    }

    /// <summary>
    /// upStarStateChange is invoked on every call, even when the value does not change.
    /// </summary>
    public void SetStarAdvance(bool result)
    {
        isStartAdvance = result;
        if (upStarStateChange != null)
        {
            upStarStateChange();
        }
    }

    public bool GetIsStarBattleWin()
    {
        return isStartBattleWin;
    }

    public void SetStarBattleResult(bool result)
    {
        isStartBattleWin = result;
    }

    private void InitHeroAdvanceStarInfo(JsonValue advanceJson)
    {
        mAdvanceStarInfo = new HeroAdvanceStarInfo(advanceJson);
    }

    public HeroAdvanceStarInfo GetAdvanceStarInfo()
    {
        return mAdvanceStarInfo;
    }

    #endregion

    #region At same script files

    #region hero equipment

    /// <summary>
    /// Resets the category lists first, so ids from a previous load are dropped. Then each bag
    /// piece goes into equipmentData_, its category list, totalEquipData_ and the suit map. A piece
    /// whose category is not a HeroEquipmentEnum value makes the category indexer throw.
    /// </summary>
    private void InitEquipmentData(JsonValue equipmentData)
    {
        HeroInitEquipmentCategoryMap();
        for (int i = 0; i < equipmentData.GetLength(); i++)
        {
            HeroEquipmentInfo equipmentInfo = new HeroEquipmentInfo(equipmentData.Get(i));
            equipmentData_[equipmentInfo.GetId()] = equipmentInfo;
            equipmentCategory_[equipmentInfo.GetEquipmentCategroyInt()].Add(equipmentInfo.GetId());

            totalEquipData_[equipmentInfo.GetId()] = equipmentInfo;
            // The suit id here comes from the piece's suit config, while AddEquipmentInBag reads
            // it from the equipment config.
            InitEquipSuitMap(equipmentInfo.GetId(), equipmentInfo.GetSuitConfig().GetId());
        }
    }

    /// <summary>
    /// Appends to the suit's list, creating the list on first use. Adding the same id again makes a
    /// second entry.
    /// </summary>
    private void InitEquipSuitMap(string equipId, int suitId)
    {
        if (mEquipSuitMap.ContainsKey(suitId))
        {
            mEquipSuitMap[suitId].Add(equipId);
        }
        else
        {
            List<string> temp = new List<string>();
            temp.Add(equipId);
            mEquipSuitMap[suitId] = temp;
        }
    }

    /// <summary>
    /// An unknown suit gets a new empty list that is not stored, so adding to it changes nothing
    /// here.
    /// </summary>
    public List<string> GetEquipListBySuitId(int suitId)
    {
        if (mEquipSuitMap.ContainsKey(suitId))
        {
            return mEquipSuitMap[suitId];
        }
        return new List<string>();
    }

	/// <summary>
	/// For each eidolon entry, builds a full slot map with keys 1..HERO_EQUIPMENT_COUNT preset to
	/// null. Each piece under "suit" goes into the slot given by its category and is also
	/// registered in totalEquipData_. The map replaces any earlier one for that eidolonId. Example:
	/// one piece of category 2 gives {1:null, 2:piece, 3:null, 4:null}.
	/// </summary>
	public void InitEidolonEquipData(JsonValue equipData)
	{
        for (int i = 0; i < equipData.GetLength(); i++)
        {
            JsonValue equip = equipData.Get(i).Get("suit");

            Dictionary<int, HeroEquipmentInfo> suitData = new Dictionary<int, HeroEquipmentInfo>();
            for (int j = 0; j < HeroManager.HERO_EQUIPMENT_COUNT; j++)
            {
                // Presetting the keys is what allows later reads such as
                // roleEquipDataMap_[role][category] to return null for an empty slot.
                suitData[j + 1] = null;
            }

            // "suit" is read as a JSON object. Its key names are ignored, and the slot comes from
            // each piece's own category.
            for (int j = 0; j < equip.GetKeys().Length; j++)
            {
                HeroEquipmentInfo equipmentInfo = new HeroEquipmentInfo(equip.Get(equip.GetKeys()[j]));

                suitData[equipmentInfo.GetEquipmentCategroyInt()] = equipmentInfo;
                totalEquipData_[equipmentInfo.GetId()] = equipmentInfo;
            }

            this.roleEquipDataMap_[equipData.Get(i).Get("eidolonId").GetInt()] = suitData;
        }
	}

    /// <summary>
    /// Same slot rebuild as InitEidolonEquipData, for one eidolon from a single response. The
    /// eidolon's previous slot map is replaced whole.
    /// </summary>
    public void RefreshEidolonEquipData(JsonValue data)
    {
        JsonValue equip = data.Get("suit");

        Dictionary<int, HeroEquipmentInfo> suitData = new Dictionary<int, HeroEquipmentInfo>();
        for (int i = 0; i < HeroManager.HERO_EQUIPMENT_COUNT; i++)
        {
            suitData[i + 1] = null;
        }

        for (int i = 0; i < equip.GetKeys().Length; i++)
        {
            HeroEquipmentInfo equipmentInfo = new HeroEquipmentInfo(equip.Get(equip.GetKeys()[i]));

            suitData[equipmentInfo.GetEquipmentCategroyInt()] = equipmentInfo;
            totalEquipData_[equipmentInfo.GetId()] = equipmentInfo;
        }

        this.roleEquipDataMap_[data.Get("eidolonId").GetInt()] = suitData;
    }

    // A summoned eidolon gets its empty equipment slots.
    private void OnAddNewEidolon(JsonValue eidolon)
    {
        AddNewEidolonEquips(eidolon.Get("eidolonId").GetInt());
    }

    /// <summary>
    /// Has no effect when the eidolon already has a slot map, so equipped pieces are never wiped by
    /// a repeated add.
    /// </summary>
    public void AddNewEidolonEquips(int eidolonId)
    {
        if (!this.roleEquipDataMap_.ContainsKey(eidolonId))
        {
            Dictionary<int, HeroEquipmentInfo> suitData = new Dictionary<int, HeroEquipmentInfo>();
            for (int j = 0; j < HeroManager.HERO_EQUIPMENT_COUNT; j++)
            {
                suitData[j + 1] = null;
            }

            this.roleEquipDataMap_[eidolonId] = suitData;
        }
    }


    /// <summary>
    /// Builds the player's own hero slot map from the "suit" object, in the same way as the eidolon
    /// version. It is keyed by heroInfo_'s character id, so heroInfo_ must be set first.
    /// </summary>
    public void InitHeroEquipData(JsonValue suitData)
    {
        Dictionary<int, HeroEquipmentInfo> equipSuitData = new Dictionary<int, HeroEquipmentInfo>();
        for (int i = 0; i < HERO_EQUIPMENT_COUNT; i++)
        {
            equipSuitData[i + 1] = null;
        }
        // The length check only guards an empty loop; the preset null slots are stored either way.
        if (suitData.GetKeys().Length > 0)
        {
            for (int i = 0; i < suitData.GetKeys().Length; i++)
            {
                HeroEquipmentInfo equipmentInfo = new HeroEquipmentInfo(suitData.Get(suitData.GetKeys()[i]));

                equipSuitData[equipmentInfo.GetEquipmentCategroyInt()] = equipmentInfo;
                totalEquipData_[equipmentInfo.GetId()] = equipmentInfo;
            }
        }
        roleEquipDataMap_[heroInfo_.GetCharactorId()] = equipSuitData;
    }

    /// <summary>
    /// Each piece goes through AddToTempEquipmentData, which may broadcast a UI notification, and
    /// into totalEquipData_.
    /// </summary>
    private void InitTempEquipmentData(JsonValue tempData)
    {
        for (int i = 0; i < tempData.GetLength(); i++)
        {
            HeroEquipmentInfo equipmentInfo = new HeroEquipmentInfo(tempData.Get(i));
            AddToTempEquipmentData(equipmentInfo);
            totalEquipData_[equipmentInfo.GetId()] = equipmentInfo;
        }
    }

    /// <summary>
    /// A role without stored slots gets a new map with all four slots null. That map is not stored,
    /// so writing to it does not equip anything.
    /// </summary>
    public Dictionary<int, HeroEquipmentInfo> GetEquipmentInfoById(int roleId)
    {
        if (roleEquipDataMap_.ContainsKey(roleId))
        {
            return roleEquipDataMap_[roleId];
        }
        Dictionary<int, HeroEquipmentInfo> equipSuitData = new Dictionary<int, HeroEquipmentInfo>();
        for (int i = 0; i < HERO_EQUIPMENT_COUNT; i++)
        {
            equipSuitData[i + 1] = null;
        }
        return equipSuitData;
    }

    public Dictionary<int, Dictionary<int, HeroEquipmentInfo>> GetRoleEquipMap()
    {
        return roleEquipDataMap_;
    }

    public HeroInfo GetHeroInfo()
    {
        return heroInfo_;
    }

    public HeroInfo GetOldHeroInfo()
    {
        return mOldHeroInfo;
    }

    public Dictionary<string, HeroEquipmentInfo> GetTotalEquipInfo()
    {
        return totalEquipData_;
    }

    /// <summary>
    /// Despite its name, this looks up any equipment by id in totalEquipData_, covering bag, worn
    /// and temporary pieces. It returns null when the id is absent.
    /// </summary>
    public HeroEquipmentInfo GetHeroInfoById(string equipId)
    {
        if (totalEquipData_.ContainsKey(equipId))
        {
            return totalEquipData_[equipId];
        }
        return null;
    }

    /// <summary>
    /// Returns the live list of bag ids. It throws when the category is not a HeroEquipmentEnum key
    /// or before InitEquipmentData has run.
    /// </summary>
    public List<string> GetHeroEqeuipmentByCategroy(int category)
    {
        return equipmentCategory_[category];
    }

    /// <summary>
    /// Reads the bag only and throws KeyNotFoundException for ids that are worn, temporary or
    /// unknown.
    /// </summary>
    public HeroEquipmentInfo GetKnapsackEquipById(string equipId)
    {
        return equipmentData_[equipId];
    }

    public Dictionary<string, HeroEquipmentInfo> GetHeroEquipmentData()
    {
        return equipmentData_;
    }

    /// <summary>
    /// Copies the values into a new array and bubble-sorts it, leaving the input map untouched.
    /// IsSwopSortEquip returning true means the pair is swapped. The result is ordered by suit id,
    /// star and step descending, then category ascending, then level limit descending. Strict
    /// comparisons keep ties in the map's enumeration order. Example: suits [1, 3] become [3, 1].
    /// </summary>
    public HeroEquipmentInfo[] SortHeroEquipmentData(Dictionary<string, HeroEquipmentInfo> equipMap)
    {
        HeroEquipmentInfo tempInfo = null;
        HeroEquipmentInfo[] temp = new HeroEquipmentInfo[equipMap.Count];
        equipMap.Values.CopyTo(temp, 0);

        for (int j = 0; j < temp.Length - 1; j++)
        {
            for (int i = 0; i < temp.Length - 1 - j; i++)
            {
                if (IsSwopSortEquip(temp[i], temp[i + 1]))
                {
                    tempInfo = temp[i + 1];
                    temp[i + 1] = temp[i];
                    temp[i] = tempInfo;
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// Returns true when curInfo must come after nextInfo. Each key is compared in turn, and a tie
    /// on every key returns false, so equal pieces never move.
    /// </summary>
    private bool IsSwopSortEquip(HeroEquipmentInfo curInfo, HeroEquipmentInfo nextInfo)
    {
        if (curInfo.GetSuitId() < nextInfo.GetSuitId())//先按套装排序
        {
            return true;
        }
        if (curInfo.GetSuitId() > nextInfo.GetSuitId())
        {
            return false;
        }
        if (curInfo.GetStar() < nextInfo.GetStar())
        {
            return true;
        }
        if (curInfo.GetStar() > nextInfo.GetStar())
        {
            return false;
        }
        if (curInfo.GetStep() < nextInfo.GetStep())
        {
            return true;
        }
        if (curInfo.GetStep() > nextInfo.GetStep())
        {
            return false;
        }
        if (curInfo.GetEquipmentCategroyInt() > nextInfo.GetEquipmentCategroyInt())//先按装备位置排序
        {
            return true;
        }
        if (curInfo.GetEquipmentCategroyInt() < nextInfo.GetEquipmentCategroyInt())
        {
            return false;
        }
        if (curInfo.GetLimitLv() < nextInfo.GetLimitLv())
        {
            return true;
        }
        if (curInfo.GetLimitLv() > nextInfo.GetLimitLv())
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Reads the fashions of the loaded hero; heroInfo_ must be set.
    /// </summary>
    public List<int> GetSuitEquipIds()
    {
        return heroInfo_.GetFashions();
    }

    public Dictionary<string, HeroEquipmentInfo> GetSuitMap()
    {
        return null; ;
    }

    public HeroEquipmentInfo GetSuitInfoById(string equipId)
    {
        return null;
    }

    public bool JudgeEquipmentIsFull()
    {
        return false;
    }

    /// <summary>
    /// Stores the piece or overwrites it by id. The broadcast is skipped while
    /// BasePanelController.GetInstance() is null, so loading before the UI exists sends no
    /// notification.
    /// </summary>
    public void AddToTempEquipmentData(HeroEquipmentInfo info)
    {
        mTempEquipmentData[info.GetId()] = info;

        if (BasePanelController.GetInstance() != null)
        {
            //上增加红点刷新
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10017, true);
        }
    }

    /// <summary>
    /// Parses the reward and removes each listed equipment from the temporary map by id. This
    /// method does not put those pieces into equipmentData_.
    /// </summary>
    public void TempEquipmentMapMoveToKnapsackBag(JsonValue json)
    {
        RewardInfo rewardInfo = new RewardInfo(json);
        foreach (HeroEquipmentInfo info in rewardInfo.GetHeroEquipmentItems())
        {
            RemoveTempEquipmentData(info);
        }
    }

    public void RemoveTempEquipmentData(HeroEquipmentInfo info)
    {
        mTempEquipmentData.Remove(info.GetId());
    }

    public void ClearTempEquipmentData()
    {
        mTempEquipmentData.Clear();
    }

    public Dictionary<string, HeroEquipmentInfo> GetTempEquipmentMap()
    {
        return mTempEquipmentData;
    }

    /// <summary>
    /// Takes the piece out of the bag, together with its category list, or else out of the
    /// temporary bag. With isPutOn the piece stays in totalEquipData_ because it is now worn.
    /// Otherwise it is dropped from totalEquipData_ as consumed.
    /// </summary>
    public void CostEquipment(HeroEquipmentInfo info, bool isPutOn = false)
    {
        if (equipmentData_.ContainsKey(info.GetId()))
        {
            equipmentCategory_[info.GetEquipmentCategroyInt()].Remove(info.GetId());
            equipmentData_.Remove(info.GetId());
        }
        else if (mTempEquipmentData.ContainsKey(info.GetId()))
        {
            RemoveTempEquipmentData(info);
        }

        if (isPutOn)
        {
            return;
        }//穿上装备，战力会有临时值
        totalEquipData_.Remove(info.GetId());
    }

    /// <summary>
    /// Stores the piece in the bag, or in the temporary bag when JudgeEquipmentIsFull reports a
    /// full bag. In both cases it then indexes the piece by suit (from its equipment config), by
    /// category and in totalEquipData_.
    /// </summary>
    public void AddEquipmentInBag(HeroEquipmentInfo heroEquipmentInfo)
    {
        if (JudgeEquipmentIsFull())
        {
            AddToTempEquipmentData(heroEquipmentInfo);
        }
        else
        {
            equipmentData_[heroEquipmentInfo.GetId()] = heroEquipmentInfo;
        }

        if (mEquipSuitMap.ContainsKey(heroEquipmentInfo.GetEquipmentConfig().GetSuitId()))
        {
            mEquipSuitMap[heroEquipmentInfo.GetEquipmentConfig().GetSuitId()].Add(heroEquipmentInfo.GetId());
        }
        else
        {
            List<string> temp = new List<string>();
            temp.Add(heroEquipmentInfo.GetId());
            mEquipSuitMap[heroEquipmentInfo.GetEquipmentConfig().GetSuitId()] = temp;
        }

        equipmentCategory_[heroEquipmentInfo.GetEquipmentCategroyInt()].Add(heroEquipmentInfo.GetId());
        totalEquipData_[heroEquipmentInfo.GetId()] = heroEquipmentInfo;
    }
    #endregion

    #region hero_info

    /// <summary>
    /// Saves the current hero as old before replacing it, so listeners of the change delegate can
    /// compare the two.
    /// </summary>
    public void HeroInfoPropChange(HeroInfo heroInfo)
    {
        mOldHeroInfo = heroInfo_;
        SetHeroInfo(heroInfo);
    }

    #endregion

    #region honor_info

    public int MUseHonorId
    {
        get
        {
            return mUseHonorId;
        }

        set
        {
            mUseHonorId = value;
        }
    }

    /// <summary>
    /// Returns null for an unknown honor id.
    /// </summary>
    public HeroHonorConfig GetHonorConfigById(int honorid)
    {
        if (this.allHonorConfig.ContainsKey(honorid))
        {
            return this.allHonorConfig[honorid];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, HeroHonorConfig> GetAllHonorConfig()
    {
        return this.allHonorConfig;
    }

    /// <summary>
    /// Returns 0 when the item unlocks no honor.
    /// </summary>
    public int GetHonorId(int itemId)
    {
        if (this.itemToHonorId.ContainsKey(itemId))
        {
            return this.itemToHonorId[itemId];
        }
        return 0;
    }
    #endregion

    #region attr_calc

    public HeroInfo GetOldAdvHeroInfo()
    {
        return mOldAdvInfo;
    }

    /// <summary>
    /// The order of steps matters. First the piece comes off whoever wears it and goes back to the
    /// bag. Then the target's current piece in that slot goes to the bag. Then the slot is filled.
    /// CostEquipment comes last because the first step can put the piece back in the bag. Example:
    /// X worn by role 7, moved to role 9 that wears Y in that slot: X and Y go to the bag, role 9
    /// gets X, and X leaves the bag.
    /// </summary>
    public void PutOnEquipment(HeroEquipmentInfo heroEquipmentInfo, int roleId)
    {
        GetOffEquipByFrom(heroEquipmentInfo);
        GetOffByTo(heroEquipmentInfo, roleId);
        PutOnSuitToHero(heroEquipmentInfo, roleId);

        CostEquipment(heroEquipmentInfo, true);
    }

    /// <summary>
    /// Does nothing when the role has no slot map, though CostEquipment in PutOnEquipment still
    /// removes the piece from the bag.
    /// </summary>
    private void PutOnSuitToHero(HeroEquipmentInfo heroEquipmentInfo, int roleId)
    {
        if (roleEquipDataMap_.ContainsKey(roleId))
        {
            roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()] = heroEquipmentInfo;
        }
    }

    /// <summary>
    /// FindRoleByEquip returns 0 for a piece nobody wears. This relies on no role being stored
    /// under id 0. The piece's category must be a slot key 1..HERO_EQUIPMENT_COUNT, or the indexer
    /// throws.
    /// </summary>
    public void GetOffEquipByFrom(HeroEquipmentInfo heroEquipmentInfo)
    {
        int roleId = FindRoleByEquip(heroEquipmentInfo.GetId());
        if (roleEquipDataMap_.ContainsKey(roleId) && roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()] != null)
        {
            GetOffSuitEquipment(roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()], roleId);
        }
    }

    /// <summary>
    /// Unequips whatever the target role wears in the piece's category, which may be a different
    /// piece from the one passed in.
    /// </summary>
    public void GetOffByTo(HeroEquipmentInfo heroEquipmentInfo, int roleId)
    {
        if (roleEquipDataMap_.ContainsKey(roleId) && roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()] != null)
        {
            GetOffSuitEquipment(roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()], roleId);
        }
    }

    /// <summary>
    /// Clears the slot, then returns the piece to the bag through AddEquipmentInBag, which also
    /// re-indexes it by suit, category and in totalEquipData_.
    /// </summary>
    public void GetOffSuitEquipment(HeroEquipmentInfo heroEquipmentInfo, int roleId)
    {
        RemoveSuitEquipment(heroEquipmentInfo, roleId);
        AddEquipmentInBag(heroEquipmentInfo);
    }

    /// <summary>
    /// Nulls the slot for the piece's category without checking that the slot holds this piece.
    /// </summary>
    public void RemoveSuitEquipment(HeroEquipmentInfo heroEquipmentInfo, int roleId)
    {
        if (roleEquipDataMap_.ContainsKey(roleId))
        {
            roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()] = null;
        }
    }

    /// <summary>
    /// Replaces a piece's stored object after its properties change. Pieces found in the bag are
    /// replaced in the bag. Every other piece is treated as worn and replaced in its wearer's slot.
    /// Both paths also update totalEquipData_.
    /// </summary>
    public void ChangeEquipmentProp(HeroEquipmentInfo heroEquipmentInfo)
    {
        if (equipmentData_.ContainsKey(heroEquipmentInfo.GetId()))
        {
            ChangeEquipmentPropInBag(heroEquipmentInfo);
        }
        else
        {
            ChangeEquipmentPropInHero(heroEquipmentInfo);
        }
    }

    private void ChangeEquipmentPropInBag(HeroEquipmentInfo heroEquipmentInfo)
    {
        equipmentData_[heroEquipmentInfo.GetId()] = heroEquipmentInfo;
        totalEquipData_[heroEquipmentInfo.GetId()] = heroEquipmentInfo;
    }

    /// <summary>
    /// If no role wears the piece, FindRoleByEquip yields 0 and only totalEquipData_ is updated,
    /// unless a role with id 0 exists.
    /// </summary>
    public void ChangeEquipmentPropInHero(HeroEquipmentInfo heroEquipmentInfo)
    {
        int roleId = FindRoleByEquip(heroEquipmentInfo.GetId());
        if (roleEquipDataMap_.ContainsKey(roleId))
        {
            roleEquipDataMap_[roleId][heroEquipmentInfo.GetEquipmentCategroyInt()] = heroEquipmentInfo;
        }
        totalEquipData_[heroEquipmentInfo.GetId()] = heroEquipmentInfo;
    }
    #endregion

    #region hero_config

    /// <summary>
    /// Keys each hero row by id; later rows with the same id overwrite earlier ones.
    /// </summary>
    public void HeroInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_CONFIG_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroConfig heroConfig = new HeroConfig(value.Get(i));
            heroMap_[heroConfig.GetId()] = heroConfig;
        }
    }

    public Dictionary<int, HeroConfig> GetHeroMap()
    {
        return heroMap_;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id. GetMyHeroConfig also needs a loaded hero.
    /// </summary>
    public HeroConfig GetHeroConfigById(int id)
    {
        return heroMap_[id];
    }

    public HeroConfig GetMyHeroConfig()
    {
        return GetHeroConfigById(GetHeroInfo().GetCharactorId());
    }
    #endregion

    #region hero_star_config

    /// <summary>
    /// Each typed row gets Init() and is stored by GetKey(). When root is null the map stays as it
    /// was.
    /// </summary>
    public void HeroAdvanceStarInit()
    {
        RootEntity<List<HeroAdvanceStarConfig>> rootEntity = DorberioDataManager.GetInstance().LoadConfig<RootEntity<List<HeroAdvanceStarConfig>>>(HERO_ADVANCESTRAR_CONFIG_PATH);

        List<HeroAdvanceStarConfig> list = rootEntity.root;
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                HeroAdvanceStarConfig config = list[i];
                config.Init();
                heroAdvanceStarMap_[config.GetKey()] = config;
            }
        }
    }

    /// <summary>
    /// Returns null only when star is above GlobalConfig's hero max star. Any other missing key,
    /// such as an unconfigured hero, makes the indexer throw.
    /// </summary>
    public HeroAdvanceStarConfig GetAdvanceStarConfigByKey(int id, int star)
    {
        if (star > GlobalConfig.GetInstance().GetHeroMaxStar())
        {
            return null;
        }
        return heroAdvanceStarMap_[HeroAdvanceStarConfig.FormatKey(id, star)];
    }

    /// <summary>
    /// Returns null for an unknown key instead of throwing.
    /// </summary>
    public HeroAdvanceStarConfig GetAdvanceStarConfigByKey(string id_star)
    {
        if (!heroAdvanceStarMap_.ContainsKey(id_star))
        {
            return null;
        }
        return heroAdvanceStarMap_[id_star];
    }

    public HeroAdvanceStarConfig[] GetAdvanceConfigStepList(string key)
    {
        return null;
    }

    public HeroAdvanceStarConfig GetCurAdvanceConfig()
    {
        return GetAdvanceStarConfigByKey(heroInfo_.GetCharactorId(), heroInfo_.GetStar());
    }

    /// <summary>
    /// Returns null once the hero is at the maximum star, because star+1 fails the max-star check.
    /// </summary>
    public HeroAdvanceStarConfig GetNextStarAdvanceConfig()
    {
        return GetAdvanceStarConfigByKey(heroInfo_.GetCharactorId(), heroInfo_.GetStar() + 1);
    }

    /// <summary>
    /// Returns an empty string when the current hero and star have no config.
    /// </summary>
    public string GetCurAdvanceStarDesc()
    {
        if (GetCurAdvanceConfig() != null)
        {
            return GetCurAdvanceConfig().GetStarDesc();
        }
        else return string.Empty;
    }

    // 是否存在，不存在返回满阶的Key
    public string GetNextKey(int heroId, int star)
    {
        string curKey = HeroAdvanceStarConfig.FormatKey(heroId, star);
        string nextKey = HeroAdvanceStarConfig.FormatKey(heroId, star + 1);
        if (heroAdvanceStarMap_.ContainsKey(nextKey))
        {
            return nextKey;
        }
        else
        {
            return curKey;
        }
    }
    #endregion

    #region hero_equipment_bag_mapping_config

    /// <summary>
    /// Rows are keyed by the value of their own GetType() method; a repeated value keeps the last
    /// row.
    /// </summary>
    public void HeroBagMappingInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_BAG_TYPE_MAPPING).Get("root");
        for (int index = 0; index < value.GetLength(); index++)
        {
            HeroBagTypeMappingConfig config = new HeroBagTypeMappingConfig(value.Get(index));

            heroBagMappingMap_[config.GetType()] = config;
        }
    }

    public Dictionary<int, HeroBagTypeMappingConfig> GetHeroBagTypeMappingMap()
    {
        return heroBagMappingMap_;
    }

    public HeroBagTypeMappingConfig GetHeroBagTypeMappingByType(int type)
    {
        return heroBagMappingMap_[type];
    }

    /// <summary>
    /// Maps a generic equipment type to the loaded hero's own type through the mapping row. It
    /// returns the input unchanged when there is no row for the type or no hero has been loaded
    /// yet.
    /// </summary>
    public int GetRealHeroEquipmentId(int type)
    {
        if (heroBagMappingMap_.ContainsKey(type) && heroInfo_ != null)
        {
            return heroBagMappingMap_[type].GetHeroBagTypeByHeroId(heroInfo_.GetCharactorId());
        }
        return type;
    }
    #endregion

    #region hero_equipment_config

    /// <summary>
    /// Stores each equipment by type. When the equipment has compose costs, it also records the
    /// item type of the first cost item as that equipment's debris. Equipment without compose costs
    /// gets no debris entry.
    /// </summary>
    public void HeroEquipmentInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_EQUIPMENT_CONFIG_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroEquipmentConfig config = new HeroEquipmentConfig(value.Get(i));
            heroEquipmentMap_[config.GetEquipmentType()] = config;
            if (config.GetComposeCostInfo().GetCostItems().Count != 0)
            {
                mEquipDebrisMap[config.GetComposeCostInfo().GetCostItems()[0].GetItemType()] = config.GetEquipmentType();
            }
        }
    }
    /// <summary>
    /// Returns 0 for an item type that is no equipment's debris.
    /// </summary>
    public int GetEquiIdByDebrisType(int type)
    {
        if (mEquipDebrisMap.ContainsKey(type))
        {
            return mEquipDebrisMap[type];
        }
        return 0;
    }
    /// <summary>
    /// Returns the live map keyed by equipment type.
    /// </summary>
    public Dictionary<int, HeroEquipmentConfig> GetEquipmentMap()
    {
        return heroEquipmentMap_;
    }

    public HeroEquipmentConfig GetEquipmentByType(int type)
    {
        if (heroEquipmentMap_.ContainsKey(type))
        {
            return heroEquipmentMap_[type];
        }
        return null;
    }
    #endregion

    #region 
    /// <summary>
    /// Rebuilds equipFusions from scratch, grouped by equipment type and then star. A repeated type
    /// and star keeps the last row.
    /// </summary>
    public void HeroEquipmentStarInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_EQUIPMENT_STAR_PATH).Get("root");
        equipFusions = new Dictionary<int, Dictionary<int, HeroEquipFusionConfig>>();
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroEquipFusionConfig config = new HeroEquipFusionConfig(value.Get(i));
            if (!equipFusions.ContainsKey(config.GetEquipmentType()))
            {
                equipFusions[config.GetEquipmentType()] = new Dictionary<int, HeroEquipFusionConfig>();
            }
            equipFusions[config.GetEquipmentType()][config.GetStar()] = config;
        }
    }
    /// <summary>
    /// Returns null when either the equipment type or the star is missing, so callers need no key
    /// checks.
    /// </summary>
    public HeroEquipFusionConfig GetFusionConfig(int equipid, int star)
    {
        if (!equipFusions.ContainsKey(equipid) || !equipFusions[equipid].ContainsKey(star))
        {
            return null;
        }
        return equipFusions[equipid][star];
    }
    #endregion
    #region

    /// <summary>
    /// Groups rows by GetKey() into arrays of GetHeroMaxLv()+1 slots indexed by step. Example: a
    /// max level of 100 gives 101 slots, so steps 0..100 fit and a step of 101 throws
    /// IndexOutOfRangeException. Steps absent from the table stay null.
    /// </summary>
    public void HeroEquipmentStepInit()
    {
        HeroEquipmentStepConfig[] tempArray = new HeroEquipmentStepConfig[GlobalConfig.GetInstance().GetHeroMaxLv() + 1];

        RootEntity<List<HeroEquipmentStepConfig>> rootEntity = DorberioDataManager.GetInstance().LoadConfig<RootEntity<List<HeroEquipmentStepConfig>>>(HERO_EQUIPMENT_STEP_CONFIG_PATH);

        List<HeroEquipmentStepConfig> list = rootEntity.root;
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                HeroEquipmentStepConfig config = list[i];
                config.Init();
                if (!heroEquipmentStepMap_.ContainsKey(config.GetKey()))
                {
                    tempArray = new HeroEquipmentStepConfig[GlobalConfig.GetInstance().GetHeroMaxLv() + 1];
                    tempArray[config.GetStep()] = config;
                    heroEquipmentStepMap_[config.GetKey()] = tempArray;
                }
                else
                {
                    heroEquipmentStepMap_[config.GetKey()][config.GetStep()] = config;
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the equipment type is unknown. For a known type, the step map must hold an
    /// array under the same int, or the indexer throws. A step outside the array throws, and an
    /// unconfigured step returns null.
    /// </summary>
    public HeroEquipmentStepConfig GetEquipmentStepByKey(int type, int step)
    {
        HeroEquipmentConfig heroEquipmentConfig = GetEquipmentByType(type);
        if (heroEquipmentConfig == null)
        {
            return null;
        }
        return heroEquipmentStepMap_[type][step];
    }

    /// <summary>
    /// Joins the two ids with an underscore, so suit 3 and category 2 give "3_2".
    /// </summary>
    public static string GetEquipStepKey(int suitId, int category)
    {
        return suitId + "_" + category;
    }

    public Dictionary<int, HeroEquipmentStepConfig[]> GetEquipSetMap()
    {
        return heroEquipmentStepMap_;
    }

    /// <summary>
    /// The upgrade rows of each piece type, by its equipment id (the piece's level rows).
    /// </summary>
    private void HeroEquipmentUpgradeInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_EQUIPMENT_UPGRADE_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroEquipmentUpgradeConfig config = new HeroEquipmentUpgradeConfig(value.Get(i));
            if (!equipmentUpgradeMap_.ContainsKey(config.GetKey()))
            {
                equipmentUpgradeMap_[config.GetKey()] = new List<HeroEquipmentUpgradeConfig>();
            }
            equipmentUpgradeMap_[config.GetKey()].Add(config);
        }
    }

    /// <summary>
    /// Scans the piece's rows and returns the first whose level equals lv. Example: equipId 1001 is
    /// looked up under "1001". It returns null when the piece or the level is absent.
    /// </summary>
    public HeroEquipmentUpgradeConfig GetUpgradeConfigByLvKey(int equipId, int lv)
    {
        string key = equipId.ToString();
        if (equipmentUpgradeMap_.ContainsKey(key))
        {
            foreach (HeroEquipmentUpgradeConfig config in equipmentUpgradeMap_[key])
            {
                if (lv == config.GetLevel())
                {
                    return config;
                }
            }
        }
        return null;
    }

    #endregion

    #region hero_level_exp_config

    /// <summary>
    /// Each row also records addPp and addMaxPp under its level. Rows are then grouped per hero id
    /// into arrays of GetHeroMaxLv() slots indexed by level-1. Example: a max level of 60 puts
    /// level 60 at index 59. A level of 0 or above the max throws IndexOutOfRangeException.
    /// </summary>
    public void HeroLevelExpInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_LEVEL_EXP_PATH).Get("root");
        HeroLevelExpConfig[] tempArray = new HeroLevelExpConfig[GlobalConfig.GetInstance().GetHeroMaxLv()];

        for (int i = 0; i < value.GetLength(); i++)
        {
            upgradeAddPp_[value.Get(i).Get("level").GetInt()] = value.Get(i).Get("addPp").GetInt();
            upgradeAddMaxPp_[value.Get(i).Get("level").GetInt()] = value.Get(i).Get("addMaxPp").GetInt();
            HeroLevelExpConfig config = new HeroLevelExpConfig();
            config.Init(value.Get(i));
            if (!heroLevelExpMap_.ContainsKey(config.GetId()))
            {
                tempArray = new HeroLevelExpConfig[GlobalConfig.GetInstance().GetHeroMaxLv()];
                tempArray[config.GetLevel() - 1] = config;
                heroLevelExpMap_[config.GetId()] = tempArray;
            }
            else
            {
                heroLevelExpMap_[config.GetId()][config.GetLevel() - 1] = config;
            }
        }
    }

    public Dictionary<int, int> GetUpgradeAddPp()
    {
        return upgradeAddPp_;
    }

    public Dictionary<int, int> GetUpgradeAddMaxPp()
    {
        return upgradeAddMaxPp_;
    }

    public Dictionary<int, HeroLevelExpConfig[]> GetHeroLevelExpMap()
    {
        return heroLevelExpMap_;
    }

    /// <summary>
    /// No checks: it throws for an unknown hero or a level outside 1..max, and returns null for an
    /// unconfigured level.
    /// </summary>
    public HeroLevelExpConfig GetHeroLevelExpMapByKey(int heroId, int level)
    {
        return heroLevelExpMap_[heroId][level - 1];
    }

    /// <summary>
    /// Returns the cumulative exp of the hero's row for that level, or 0 when the hero has no rows.
    /// The level must lie in 1..GetHeroMaxLv(), and a missing row throws NullReferenceException.
    /// </summary>
    public int GetHeroLevelExp(int heroId, int level)
    {
        if (heroLevelExpMap_.ContainsKey(heroId))
        {
            return heroLevelExpMap_[heroId][level - 1].GetExp();
        }
        return 0;
    }
    #endregion

    #region hero_suit_config

    /// <summary>
    /// Stores suit rows by id; a repeated id keeps the last row.
    /// </summary>
    public void HeroSuitInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_SUIT_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroSuitConfig config = new HeroSuitConfig(value.Get(i));
            heroSuitMap_[config.GetId()] = config;
        }
    }

    public Dictionary<int, HeroSuitConfig> GetHeroSuitMap()
    {
        return heroSuitMap_;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown suit id.
    /// </summary>
    public HeroSuitConfig GetHeroSuitById(int id)
    {
        return heroSuitMap_[id];
    }
    #endregion

    #region suit_config

    /// <summary>
    /// Indexes every suit info row twice: by id and by its suit info key.
    /// </summary>
    public void HeroSuitInfoInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_SUIT_INFO_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroSuitInfoConfig config = new HeroSuitInfoConfig(value.Get(i));
            heroSuitInfoMap_[config.GetId()] = config;
            heroSuitInfoByKeyMap_[config.GetSuitInfoKey()] = config;
        }
    }

    public Dictionary<int, HeroSuitInfoConfig> GetHeroSuitInfoMap()
    {
        return heroSuitInfoMap_;
    }

    public Dictionary<string, HeroSuitInfoConfig> GetHeroSuitInfoByKeyMap()
    {
        return heroSuitInfoByKeyMap_;
    }

    /// <summary>
    /// Throws for an unknown id, unlike GetHeroSuitInfoByKey, which returns null.
    /// </summary>
    public HeroSuitInfoConfig GetHeroSuitInfoById(int id)
    {
        return heroSuitInfoMap_[id];
    }

    public HeroSuitInfoConfig GetHeroSuitInfoByKey(string key)
    {
        if (heroSuitInfoByKeyMap_.ContainsKey(key))
        {
            return heroSuitInfoByKeyMap_[key];
        }
        return null;
    }
    #endregion

    #region 

    /// <summary>
    /// Reads heroEquipmentMap_, so it has to run after HeroEquipmentInit. It groups each equipment
    /// type under its suit and star. A type that is already listed is not added again.
    /// </summary>
    private void HeroSuitIconInit()
    {
        List<int> iconList = new List<int>();
        foreach (HeroEquipmentConfig config in heroEquipmentMap_.Values)
        {
            int suitId = config.GetSuitId();
            int star = config.GetStar();
            int iconId = config.GetEquipmentType();
            if (!allSuitIconMap_.ContainsKey(suitId))
            {
                List<int> list = new List<int>();
                list.Add(iconId);
                Dictionary<int, List<int>> temp = new Dictionary<int, List<int>>();
                temp[star] = list;
                allSuitIconMap_[suitId] = temp;
            }
            else if (!allSuitIconMap_[suitId].ContainsKey(star))
            {
				List<int> list = new List<int>();
				list.Add(iconId);
				allSuitIconMap_[suitId][star] = list;
			}
            else if (!allSuitIconMap_[suitId][star].Contains(iconId))
            {
                allSuitIconMap_[suitId][star].Add(iconId);
            }
        }
    }
    //获取全套同等品阶的照片
    public List<int> GetAllSuitEquipIconBySuitId(int suitId)
    {
        // Returns the star-0 list of the suit. It throws when the suit, or star 0 within it, is
        // absent.
        return allSuitIconMap_[suitId][0];
    }
    #endregion

    #region equipment_category

    /// <summary>
    /// Every HeroEquipmentEnum value gets a new empty list, so lists returned earlier by
    /// GetHeroEqeuipmentByCategroy stop tracking the bag.
    /// </summary>
    public void HeroInitEquipmentCategoryMap()
    {
        equipmentCategory_.Clear();
        foreach (HeroEquipmentEnum val in Enum.GetValues(typeof(HeroEquipmentEnum)))
        {
            List<string> temp = new List<string>();
            equipmentCategory_[(int)val] = temp;
        }
    }
    #endregion

    #region exp
    /// <summary>
    /// Does nothing at or above the maximum level. Example: with cumulative totals 0, 100 and 250
    /// for levels 1 to 3, a level-2 hero whose GetExp() is 230 after AddExp has a total of 330.
    /// GetLevelByExp(330) gives 3, and SetLevel(3, 330-250) leaves 80.
    /// </summary>
    public void AddHeroExp(int exp)
    {
        if (GetLevel() >= GlobalConfig.GetInstance().GetHeroMaxLv())
        {
            return;
        }
        heroInfo_.AddExp(exp);
        // The hero's exp is the part within its level; the level rows hold the totals.
        int total = GetHeroLevelExp(heroInfo_.GetCharactorId(), GetLevel()) + GetExp();
        int level = GetLevelByExp(total);
        heroInfo_.SetLevel(level, total - GetHeroLevelExp(heroInfo_.GetCharactorId(), level));
        if (onHeroInfoChangeDel != null)
            onHeroInfoChangeDel();
    }

    public int GetExp()
    {
        return heroInfo_.GetExp();
    }

    public bool IsEnoughLevel(int level)
    {
        return GetLevel() >= level;
    }
    /// <summary>
    /// Returns 0 when no hero is loaded, so level checks such as IsEnoughLevel fail quietly instead
    /// of throwing.
    /// </summary>
    public int GetLevel()
    {
        if (heroInfo_ == null)
        {
            return 0;
        }
        return heroInfo_.GetLevel();
    }

    /// <summary>
    /// Walks the hero's rows in array order and keeps the level of the last row whose cumulative
    /// exp is at most exp, starting from 1. This gives the highest level only while totals rise
    /// with level. Example: totals 0, 100, 250 and exp 330 give 3. A null row in the array throws.
    /// </summary>
    public int GetLevelByExp(int exp)
    {
        int level = 1;
        foreach (HeroLevelExpConfig config in (GetHeroLevelExpMap())[heroInfo_.GetCharactorId()])
        {
            if (exp >= config.GetExp())
            {
                level = config.GetLevel();
            }
        }
        return level;
    }

    public float GetCurrentExpPercent()
    {
        return GetExpPercent(GetExp(), GetLevel());
    }

    /// <summary>
    /// Divides the exp inside the level by that level's span, the next level's total minus this
    /// level's. Example: level 2 with totals 100 and 250 and exp 80 gives 80/150, about 0.53. At or
    /// above the max level it returns 1.
    /// </summary>
    public float GetExpPercent(int exp, int level)
    {
        if (level >= GlobalConfig.GetInstance().GetHeroMaxLv())
        {
            return 1.0f;
        }
        int tempTotalExp = GetInstance().GetHeroLevelExp(heroInfo_.GetCharactorId(), level + 1) - GetInstance().GetHeroLevelExp(heroInfo_.GetCharactorId(), level);
        return (exp * 1.0f) / (tempTotalExp * 1.0f);
    }

    /// <summary>
    /// Returns the cumulative total of the next level. At or above the max level, level is first
    /// lowered to max-1 so that level+1 stays within the array. Example: max 60 and level 60 give
    /// the level-60 total.
    /// </summary>
    public int GetMaxExpWithLevel(int level)
    {
        if (level >= GlobalConfig.GetInstance().GetHeroMaxLv())
        {
            level = GlobalConfig.GetInstance().GetHeroMaxLv() - 1;
        }
        return GetHeroLevelExp(heroInfo_.GetCharactorId(), level + 1);
    }

    public int GetNeedExp()
    {
        return GetNeedExp(GetLevel());
    }

    /// <summary>
    /// Returns the exp span of the given level, for example 250-100=150 for level 2 with the totals
    /// above. It returns 0 at or above the max level.
    /// </summary>
    public int GetNeedExp(int level)
    {
        if (level >= GlobalConfig.GetInstance().GetHeroMaxLv())
        {
            return 0;
        }
        int curTotalExp = GetHeroLevelExp(heroInfo_.GetCharactorId(), level);
        int nextTotalExp = GetHeroLevelExp(heroInfo_.GetCharactorId(), level + 1);

        return nextTotalExp - curTotalExp;
    }
    #endregion

    #region suit_config
    public HeroSuitInfoConfig GetSuitInfoConfigById(int id)
    {
        return heroSuitInfoMap_[id];
    }
    #endregion

    public bool IsUpgradeLevel()
    {
        return isUpgrade_;
    }

    public void ResetUpgradeLevel()
    {
        isUpgrade_ = false;
    }

    /// <summary>
    /// int.Parse throws FormatException when the stored game value is not an integer.
    /// </summary>
    public int GetHeroMaxStar()
    {
        return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey(HERO_MAX_STAR));
    }

    /// <summary>
    /// A piece can be worn when its level limit does not exceed the hero's level; an equal level is
    /// allowed.
    /// </summary>
    public bool IsCanPutOn(HeroEquipmentInfo equipInfo)
    {
        if (equipInfo.GetLimitLv() > GetLevel())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Loads the model for the hero's character id and fashions under the given parent, then adapts
    /// the object for UI display.
    /// </summary>
    public HeroModel LoadHeroModel(GameObject parent)
    {
        HeroInfo heroInfo = GetHeroInfo();
        List<int> fashions = GetSuitEquipIds();
        HeroModel model = CharactorFactory.GetInstance().LoadHero(heroInfo.GetCharactorId(), heroInfo.GetFashions(), parent);
        CharactorFactory.GetInstance().AdaptToUIShow(model.gameObject, true);
        return model;
    }

    /// <summary>
    /// True while the hero is below targetLv. Example: level 9 against target 10 gives true.
    /// </summary>
    public bool IsLvLimit(int targetLv)
    {
        if (GetLevel() < targetLv)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the level limit of the first star-0 equipment type listed for the suit. It throws when
    /// the suit has no star-0 list, and GetEquipmentByType returns null for an unknown type.
    /// </summary>
    public int GetSuitLevel(int suitId)
    {
        return GetEquipmentByType(GetSuitOneEquipId(suitId)).GetLevelLimit();
    }

    /// <summary>
    /// Copies a JSON array of integers into a new list; a non-array or empty value gives an empty
    /// list.
    /// </summary>
    public List<int> GetHeroSuitEquipIds(JsonValue suitData)
    {
        List<int> temp = new List<int>();
        if (suitData.GetLength() > 0)
        {
            for (int i = 0; i < suitData.GetLength(); i++)
            {
                temp.Add(suitData.Get(i).GetInt());
            }
        }
        return temp;
    }

    public int GetSuitOneEquipId(int suitId)
    {
        return GetAllSuitEquipIconBySuitId(suitId)[0];
    }

    /// <summary>
    /// Copies the loaded hero's non-empty slots, keyed by category, into a new map. It throws if
    /// the hero has no slot map.
    /// </summary>
    public Dictionary<int, HeroEquipmentInfo> GetSuitCategory()
    {
        Dictionary<int, HeroEquipmentInfo> temp = new Dictionary<int, HeroEquipmentInfo>();
        foreach (KeyValuePair<int, HeroEquipmentInfo> equip in roleEquipDataMap_[heroInfo_.GetCharactorId()])
        {
            if (equip.Value != null)
            {
                temp[equip.Value.GetEquipmentCategroyInt()] = equip.Value;
            }
        }
        return temp;
    }

    public bool IsDelayUpgrade()
    {
        return isDelay;
    }

    public void SetIsDelayUpgrade(bool val)
    {
        isDelay = val;
    }

    //进阶产生成长值
    public void HeroAdvanceGrowthInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_ADVANCE_GROWTH_PATH).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroAdvanceGrowthConfig config = new HeroAdvanceGrowthConfig(value.Get(i));
            string key = HeroAdvanceGrowthConfig.GetAdvGrowthKey(config.GetHeroId(), config.GetStar());
            PushAdvanceGrowth(key, config);
        }
    }

    //进阶时候的概率
    private void HeroAdvanceStartInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(HERO_ADVANCE_STRENGTHEN).Get("root");
        for (int i = 0; i < value.GetLength(); i++)
        {
            HeroPromoteStartConfig advanceStarConfig = new HeroPromoteStartConfig(value.Get(i));

            promoteStartConfigList_.Add(advanceStarConfig);
        }
    }


    public List<HeroPromoteStartConfig> GetPromoteStartConfig()
    {
        return promoteStartConfigList_;
    }
    /// <summary>
    /// id is a list index, so it throws ArgumentOutOfRangeException beyond the row count.
    /// </summary>
    public HeroPromoteStartConfig GetAdvanceStarConfigById(int id)
    {
        return promoteStartConfigList_[id];
    }

    private void PushAdvanceGrowth(string key, HeroAdvanceGrowthConfig config)
    {
        if (!heroAdvanceGrowthMap_.ContainsKey(key))
        {
            List<HeroAdvanceGrowthConfig> tempList = new List<HeroAdvanceGrowthConfig>();
            tempList.Add(config);
            heroAdvanceGrowthMap_[key] = tempList;
        }
        else
        {
            heroAdvanceGrowthMap_[key].Add(config);
        }
    }

    /// <summary>
    /// An unknown key gets a new empty list that is not stored.
    /// </summary>
    public List<HeroAdvanceGrowthConfig> GetAdvList(string key)
    {
        if (heroAdvanceGrowthMap_.ContainsKey(key))
        {
            return heroAdvanceGrowthMap_[key];
        }
        return new List<HeroAdvanceGrowthConfig>();
    }

    /// <summary>
    /// Takes the first row, then moves to any later row whose level is strictly below lv. The
    /// result is the last such row in list order. Example: rows at levels 1, 10 and 20 with lv 15
    /// give the level-10 row. lv 10 gives the level-1 row. An unknown key gives null.
    /// </summary>
    public HeroAdvanceGrowthConfig GetAdvConfigByLvRange(string key, int lv)
    {
        List<HeroAdvanceGrowthConfig> list = GetAdvList(key);
        HeroAdvanceGrowthConfig result = null;
        foreach (HeroAdvanceGrowthConfig config in list)
        {
            if (result == null || lv > config.GetLevel())
            {
                result = config;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null for a suit with no entry.
    /// </summary>
    public EquipUpgradeConfig GetEquipUpgradeConfig(int suitId)
    {
        if (equipUpgradeMap.ContainsKey(suitId))
        {
            return equipUpgradeMap[suitId];
        }
        return null;
    }
    /// <summary>
    /// Rebuilds the nested map from scratch, grouping rows by role id, then level, then star. A
    /// repeated role, level and star keeps the last row.
    /// </summary>
    public void EidolonLevelInit()
    {
        mDicEidolonLevelConfigByIDAndStar = new Dictionary<int, Dictionary<int, Dictionary<int, EidolonLevelConfig>>>();
        RootEntity<List<EidolonLevelConfig>> rootEntity = DorberioDataManager.GetInstance().LoadConfig<RootEntity<List<EidolonLevelConfig>>>(HERO_LEVEL_CONFIG_PATH);
        List<EidolonLevelConfig> list = rootEntity.root;
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                EidolonLevelConfig config = list[i];
                var roleId = config.GetRoleID();
                var level = config.GetLevel();
                var star = config.GetStar();
                if (!mDicEidolonLevelConfigByIDAndStar.ContainsKey(roleId))
                {
                    mDicEidolonLevelConfigByIDAndStar[roleId] = new Dictionary<int, Dictionary<int, EidolonLevelConfig>>();
                }
                if (!mDicEidolonLevelConfigByIDAndStar[roleId].ContainsKey(level))
                {
                    mDicEidolonLevelConfigByIDAndStar[roleId][level] = new Dictionary<int, EidolonLevelConfig>();
                }
                mDicEidolonLevelConfigByIDAndStar[roleId][level][star] = config;
            }
        }
    }
    //获取当前星级的所有配置
    public Dictionary<int, EidolonLevelConfig> GetEidolonLevelConfigByStar(int eidolonID, int level)
    {
        int leaveLevel = 0;
        foreach (var temp in mDicEidolonLevelConfigByIDAndStar[eidolonID])
        {
            if ((level >= temp.Key) && (leaveLevel <= temp.Key))
                leaveLevel = temp.Key;
        }

        return mDicEidolonLevelConfigByIDAndStar[eidolonID][leaveLevel];
    }
    //获取某个星级的配置
    public EidolonLevelConfig GetLevel_StarConfig(int eidolonID, int level, int star)
    {
        Dictionary<int, EidolonLevelConfig> allStarConfig = GetEidolonLevelConfigByStar(eidolonID, level);
        if (!allStarConfig.ContainsKey(star))
        {
            return null;
        }
        return allStarConfig[star];
    }

    //星级生长-攻击力
    public int GetStarATKGrowth(int eidolonID, int level, int star)
    {
        var config2 = GetLevel_StarConfig(eidolonID, level, star + 1);
        var config1 = GetLevel_StarConfig(eidolonID, level, star);
        if (config2 == null)
        {
            return 0;
        }
        var outLLevel = level - config2.GetLevel();

        return GrowthFormula(config2.GetATK(), outLLevel, config2.GetATKGrowth()) - GrowthFormula(config1.GetATK(), outLLevel, config1.GetATKGrowth());
    }
    //星级生长-防御力
    public int GetStarDEFGrowth(int eidolonID, int level, int star)
    {
        var config2 = GetLevel_StarConfig(eidolonID, level, star + 1);
        var config1 = GetLevel_StarConfig(eidolonID, level, star);
        if (config2 == null)
        {
            return 0;
        }
        var outLLevel = level - config2.GetLevel();
        return GrowthFormula(config2.GetDEF(), outLLevel, config2.GetDEFGrowth()) - GrowthFormula(config1.GetDEF(), outLLevel, config1.GetDEFGrowth());
    }
    //星级生长-魔防
    public int GetStarMagDEFGrowth(int eidolonID, int level, int star)
    {
        var config2 = GetLevel_StarConfig(eidolonID, level, star + 1);
        var config1 = GetLevel_StarConfig(eidolonID, level, star);
        if (config2 == null)
        {
            return 0;
        }
        var outLLevel = level - config2.GetLevel();
        return GrowthFormula(config2.GetMagicDEF(), outLLevel, config2.GetMagicDEFGrowth()) - GrowthFormula(config1.GetMagicDEF(), outLLevel, config1.GetMagicDEFGrowth());
    }
    //星级生长-HP
    public int GetStarHPGrowth(int eidolonID, int level, int star)
    {
        var config2 = GetLevel_StarConfig(eidolonID, level, star + 1);
        var config1 = GetLevel_StarConfig(eidolonID, level, star);
        if (config2 == null)
        {
            return 0;
        }
        var outLLevel = level - config2.GetLevel();
        return GrowthFormula(config2.GetHP(), outLLevel, config2.GetHPGrowth()) - GrowthFormula(config1.GetHP(), outLLevel, config1.GetHPGrowth());
    }
    //星级生长-敏捷
    public int GetStarSpeedGrowth(int eidolonID, int level, int star)
    {
        var config2 = GetLevel_StarConfig(eidolonID, level, star + 1);
        var config1 = GetLevel_StarConfig(eidolonID, level, star);
        if (config2 == null)
        {
            return 0;
        }
        var outLLevel = level - config2.GetLevel();
        return (config2.GetSpeed()) - (config1.GetSpeed());
    }
    /// <summary>
    /// The cast truncates toward zero, so 5 levels at 2.5 growth add 12, not 12.5.
    /// </summary>
    private int GrowthFormula(int baseVal, int outLevel, float growthVal)
    {
        return baseVal + (int)(outLevel * growthVal);
    }
    /// <summary>
    /// Keeps only type 2 rows of the master table, keyed by level, for GetHeroEquipmentPithy and
    /// GetEquipPityDic.
    /// </summary>
    public void EquipMixInit()
    {
        JsonValue temp = BJUtility.LoadJsonConfig(HERO_EQUIP_MASTER).Get("root");
        if (temp == null)
        {
            return;
        }

        for (int i = 0; i < temp.GetLength(); i++)
        {
            int type = temp.Get(i).Get("type").GetInt();
            //精炼
            if (type == 2)
            {
                HeroEquipmentPithyConfig config = new HeroEquipmentPithyConfig(temp.Get(i));
                this.pithyMasterConfig[config.GetLevel()] = config;
            }
        }
    }

    public string GetAdvanceFailToken()
    {
        return advanceFailToken;
    }

    public void SetAdvanFailToken(string str)
    {
        advanceFailToken = str;
    }
    /// <summary>
    /// Scans every role's slots and returns the first role wearing the id, or 0 when nobody does.
    /// Null slots are skipped.
    /// </summary>
    public int FindRoleByEquip(string equipId)
    {
        foreach (KeyValuePair<int, Dictionary<int, HeroEquipmentInfo>> roleData in roleEquipDataMap_)
        {
            foreach (KeyValuePair<int, HeroEquipmentInfo> equipInfo in roleData.Value)
            {
                if (equipInfo.Value == null)
                {
                    continue;
                }
                if (equipInfo.Value.GetId() == equipId)
                {
                    return roleData.Key;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Gathers the bag pieces of the category plus the role's current piece in that slot. It then
    /// picks the one with the strictly highest combat value above 0. It returns null when that is
    /// the worn piece or when nothing beats 0. Example: worn 500 with bag pieces at 450 and 620
    /// gives the 620 piece; worn 700 gives null.
    /// </summary>
    public HeroEquipmentInfo GetBestEquipmentByCategory(int category, int roleId)
    {
        int curBattleValue = 0;
        HeroEquipmentInfo bestinfo = null;
        //提供比较的所装备
        Dictionary<string, HeroEquipmentInfo> temp = new Dictionary<string, HeroEquipmentInfo>();
        foreach (HeroEquipmentInfo equipInfo in equipmentData_.Values)
        {
            if (category == equipInfo.GetEquipmentCategroyInt())
            {
                temp[equipInfo.GetId()] = equipInfo;
            }
        }
        HeroEquipmentInfo selfEquip = null;
        //获取阵容中的装备
        if (roleEquipDataMap_.ContainsKey(roleId))
        {
            // Requires category to be a slot key 1..HERO_EQUIPMENT_COUNT; any other value throws
            // here.
            selfEquip = roleEquipDataMap_[roleId][category];
        }
        if (selfEquip != null)
        {
            temp[selfEquip.GetId()] = selfEquip;
        }
        foreach (HeroEquipmentInfo equipInfo in temp.Values)
        {
            if (equipInfo.GetEquipmentComBatValue() > curBattleValue)
            {
                bestinfo = equipInfo;
                curBattleValue = equipInfo.GetEquipmentComBatValue();
            }
        }
        if (bestinfo == selfEquip)
        {
            return null;
        }
        return bestinfo;
    }

    /// <summary>
    /// Asks each slot 1..HERO_EQUIPMENT_COUNT for a better piece and returns the distinct ids, in
    /// slot order.
    /// </summary>
    public List<string> GetBestEquips(int roleId)
    {
        List<string> result = new List<string>();
        for (int i = 1; i < HERO_EQUIPMENT_COUNT + 1; i++)
        {
            HeroEquipmentInfo info = GetBestEquipmentByCategory(i, roleId);
            if (info != null && !result.Contains(info.GetId()))
            {
                result.Add(info.GetId());
            }
        }
        return result;
    }

    /// <summary>
    /// The three getters return null for a level that their master table lacks.
    /// </summary>
    public HeroEquipmentEnchantConfig GetHeroEquipmentEnchant(int level)
    {
        if (this.enchantMasterConfig.ContainsKey(level))
        {
            return this.enchantMasterConfig[level];
        }
        return null;
    }

    public HeroEquipmentAdvanceConfig GetHeroEquipmentAdvance(int level)
    {
        if (this.strengthenMasterConfig.ContainsKey(level))
        {
            return this.strengthenMasterConfig[level];
        }
        return null;
    }
    public HeroEquipmentPithyConfig GetHeroEquipmentPithy(int level)
    {
        if (this.pithyMasterConfig.ContainsKey(level))
        {
            return this.pithyMasterConfig[level];
        }
        return null;
    }
    public Dictionary<int, HeroEquipmentPithyConfig> GetEquipPityDic()
    {
        return this.pithyMasterConfig;
    }
    /// <summary>
    /// Takes the lowest step across all slots and returns 0 if any slot is empty. It then walks
    /// strengthen master levels 1, 2 and so on, keeping the last level whose required step that
    /// minimum meets, and stops at the first it misses. Example: steps 5, 3, 7, 4 give a minimum of
    /// 3. Levels needing steps 2, 3 and 5 then give level 2.
    /// </summary>
    public int GetHeroAdvanceLevel(int roleId)
    {
        Dictionary<int, HeroEquipmentInfo> infoMap = GetEquipmentInfoById(roleId);
        int result = 0;
        for (int i = 1; i < infoMap.Count + 1; i++)
        {
            if (infoMap[i] == null)
            {
                return 0;
            }
            if (i == 1)
            {
                result = infoMap[i].GetStep();
            }
            else
            {
                result = infoMap[i].GetStep() < result ? infoMap[i].GetStep() : result;
            }
        }
        int localConfigLevel = 0;
        for (int i = 0; i < this.strengthenMasterConfig.Count; i++)
        {
            if (result >= this.strengthenMasterConfig[i + 1].GetStep())
            {
                localConfigLevel = this.strengthenMasterConfig[i + 1].GetLevel();
            }
            else
            {
                break;
            }
        }
        return localConfigLevel;
    }

    /// <summary>
    /// Returns the lowest star across all slots, or 0 if any slot is empty. Unlike the advance and
    /// enchant versions, the result is not mapped through a master table.
    /// </summary>
    public int GetHeroPithyLevel(int roleId)
    {
        Dictionary<int, HeroEquipmentInfo> infoMap = GetEquipmentInfoById(roleId);
        int result = 0;
        for (int i = 1; i < infoMap.Count + 1; i++)
        {
            if (infoMap[i] == null)
            {
                return 0;
            }

            if (i == 1)
            {
                result = infoMap[i].GetStar();
            }
            else
            {
                result = infoMap[i].GetStar() < result ? infoMap[i].GetStar() : result;
            }
        }



        return result;
    }

    /// <summary>
    /// Same as GetHeroAdvanceLevel but uses each piece's enchant level and the enchant master's
    /// required enchant level.
    /// </summary>
    public int GetHeroEnchantLevel(int roleId)
    {
        Dictionary<int, HeroEquipmentInfo> infoMap = GetEquipmentInfoById(roleId);
        int result = 0;
        for (int i = 1; i < infoMap.Count + 1; i++)
        {
            if (infoMap[i] == null)
            {
                return 0;
            }
            if (i == 1)
            {
                result = infoMap[i].GetEnchantLv();
            }
            else
            {
                result = infoMap[i].GetEnchantLv() < result ? infoMap[i].GetEnchantLv() : result;
            }
        }

        int localConfigLevel = 0;
        for (int i = 0; i < this.enchantMasterConfig.Count; i++)
        {
            if (result >= this.enchantMasterConfig[i + 1].GetEnchantLevel())
            {
                localConfigLevel = this.enchantMasterConfig[i + 1].GetLevel();
            }
            else
            {
                break;
            }
        }
        return localConfigLevel;
    }

    /// <summary>
    /// Reads maxLevel from GlobalConfig and skips rows above it. The other rows are grouped by
    /// category into arrays of maxLevel+1 slots indexed by enchant level. Example: a max of 50
    /// gives 51 slots, 0..50.
    /// </summary>
    private void EquipEnchantInit()
    {
        JsonValue value = BJUtility.LoadJsonConfig(EQUIP_ENCHANT_PATH).Get("root");
        int maxLevel = GlobalConfig.GetInstance().GetGameIntByKey("GetGameValueByKey", 50);
        for (int i = 0; i < value.GetLength(); i++)
        {
            EquipmentEnchantConfig enchantConfig = new EquipmentEnchantConfig(value.Get(i));

            if (enchantConfig.GetLv() > maxLevel)
            {
                continue;
            }

            if (!mEquipEnchantConfigMap.ContainsKey(enchantConfig.GetCategory()))
            {
                EquipmentEnchantConfig[] list = new EquipmentEnchantConfig[maxLevel + 1];
                list[enchantConfig.GetLv()] = enchantConfig;
                mEquipEnchantConfigMap[enchantConfig.GetCategory()] = list;
            }
            else
            {
                mEquipEnchantConfigMap[enchantConfig.GetCategory()][enchantConfig.GetLv()] = enchantConfig;
            }
        }
    }

    /// <summary>
    /// Returns null when the category is unknown, when lv is beyond the array, or when that level
    /// was not configured.
    /// </summary>
    public EquipmentEnchantConfig GetEquipEnchantConfig(int category, int lv)
    {
        if (mEquipEnchantConfigMap.ContainsKey(category) && lv < mEquipEnchantConfigMap[category].Length)
        {
            return mEquipEnchantConfigMap[category][lv];
        }
        return null;
    }

    /// <summary>
    /// An unknown category gets an empty array rather than null, so callers can loop without
    /// checks.
    /// </summary>
    public EquipmentEnchantConfig[] GetEquipEnchantConfigs(int category)
    {
        if (mEquipEnchantConfigMap.ContainsKey(category))
        {
            return mEquipEnchantConfigMap[category];
        }
        return new EquipmentEnchantConfig[0];
    }

    /// <summary>
    /// Sends the share command; CallOver runs when the response arrives.
    /// </summary>
    public void OnAppShare()
    {
        SocketNetCommand cmd = new SocketNetCommand(20025, CallOver);
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// The response body is ignored. The local count goes up by one and "app_share_over" is
    /// broadcast.
    /// </summary>
    public void CallOver(JsonValue json)
    {
        ++appShareCount;
        EventNotificationCenter.GetInstance().Broadcast("app_share_over");
    }

    public int GetAppShareCount()
    {
        return appShareCount;
    }

    public int GetAppShareRecvRewardCount()
    {
        return appShareRewardRecvCount;
    }

    public void AddAppShareRecvRewardCount()
    {
        ++appShareRewardRecvCount;
    }

    /// <summary>
    /// Counts every known piece, whether in the bag, worn or temporary, whose equipment id matches.
    /// It returns 0 for ids that are not configured equipment types.
    /// </summary>
    public int GetEquipNumByIntId(int id)
    {
        if (heroEquipmentMap_.ContainsKey(id))
        {
            int num = 0;
            foreach (var item in totalEquipData_.Values)
            {
                if (item.GetEquipmentId() == id)
                {
                    num++;
                }
            }
            return num;
        }
        return 0;
    }

    #endregion
}
