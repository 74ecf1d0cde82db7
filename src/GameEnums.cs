/// <summary>
/// Declares shared enumerations and small plain-data structs: activity and reward states, battle
/// attributes and buffs, targeting, UI anchoring, build steps, chat channels and tuning parameter
/// bundles. Every enum member has an explicit number, and several enums share numbering with one
/// another, so the numbers tie related types together rather than names or declaration order. The
/// structs hold only public fields with no behavior, so assigning one copies all its fields, and an
/// unset instance has every field at zero.
/// </summary>
public enum ActRecStateType
{
    cantReceive_noReach = 0,
    canReceive = 1,
    cantReceive_received = 2,
    cantReceive_waitTime = 3,
    cantReceive_outTime = 4,
}

public enum ActivityStateType
{
    ready = 0,
    begin = 1,
    endEvent = 2,
    endReward = 3,
}

public enum ActivityType
{
    normal = 0,
    newPlayer = 1,
}

/// <summary>
/// Members 1 through 20 carry the same names and numbers as BattlePropEnum, so a cast through int
/// between the two lands on the same-named member. none (0) and doubleArmor (101) have no
/// counterpart there.
/// </summary>
public enum AgentAttributeType
{
    none = 0,
    attack = 1,
    hp = 2,
    armor = 3,
    magicArmor = 4,
    crit = 5,
    defyCrit = 6,
    hit = 7,
    dodge = 8,
    speed = 9,
    castHurtRate = 10,
    hurtRate = 11,
    PVPCastHurtRate = 12,
    PVPHurtRate = 13,
    attackRate = 14,
    hpRate = 15,
    armorRate = 16,
    magicArmorRate = 17,
    beCureRate = 18,
    holyHurt = 19,
    holyArmor = 20,
    doubleArmor = 101,
}

public enum AnchorType
{
    arrow = 1,
    screen = 2,
}

public enum ArrowPos
{
    left_up = 0,
    right_up = 1,
    left_down = 2,
    right_down = 3,
    up_arrow = 4,
    down_arrow = 5,
}

/// <summary>
/// Members are declared out of numeric order (hp is 2, armor is 3), so Enum.GetValues and any sort
/// yield attack, hp, armor, magicArmor. No member is 0, so the default value has no name.
/// </summary>
public enum AwakeType
{
    awake_attack = 1,
    awake_armor = 3,
    awake_hp = 2,
    awake_magicArmor = 4,
}

/// <summary>
/// removeAll is -1, below every other priority, so numeric comparisons put it first; the remaining
/// priorities run from 0 to 4.
/// </summary>
public enum BJABPriority
{
    removeAll = -1,
    common = 0,
    hero = 1,
    player = 2,
    scene = 3,
    normal = 4,
}

public enum BJModelType
{
    None = 0,
    UILabel = 1,
    UIButton = 2,
    UIInput = 3,
    GameObject = 4,
    UISprite = 5,
}

public enum BJPlatformBuildStep
{
    LSharpDLL = 0,
    ABPack = 1,
    AB2Zip = 2,
    ABUpload = 3,
}

public struct BattleCoef
{
    public float critCoef;
    public float blockCoef;
    public float dodgeCoef;
}

/// <summary>
/// Values rise in declaration order, so comparing two states with &lt; or &gt; follows the sequence
/// from preStart to gameEnd.
/// </summary>
public enum BattleCtrlState
{
    preStart = 0,
    start = 1,
    gameBeginLoop = 2,
    gameUpdateLoop = 3,
    gameEnd = 4,
}

public enum BattlePropEnum
{
    attack = 1,
    hp = 2,
    armor = 3,
    magicArmor = 4,
    crit = 5,
    defyCrit = 6,
    hit = 7,
    dodge = 8,
    speed = 9,
    castHurtRate = 10,
    hurtRate = 11,
    PVPCastHurtRate = 12,
    PVPHurtRate = 13,
    attackRate = 14,
    hpRate = 15,
    armorRate = 16,
    magicArmorRate = 17,
    beCureRate = 18,
    holyHurt = 19,
    holyArmor = 20,
}

public enum BattlePropType
{
    AttackLevel = 1,
    ArmorLevel = 2,
    HpLevel = 3,
    MagicAttackLevel = 4,
    MagicArmorLevel = 5,
}

public enum BattleType
{
    Attack = 1,
    Defense = 2,
    Support = 3,
    Balance = 4,
}

public enum BlockType
{
    block_and_mask = 0,
    no_mask = 1,
    no_block = 2,
}

public enum BuffCategory
{
    NONE = 0,
    BLIND = 1,
    SILENCE = 2,
    STUN = 3,
    ICE = 4,
    FIRE = 5,
    DEPRESSED = 6,
    MIASMA = 7,
    IMMUNE_DEBUFF = 8,
    IMMUNE_HURT = 9,
    IMMUNE_NORMALATTACK = 10,
    UNREVIVE = 11,
    SNEER = 12,
    COLLECT_FIRE = 13,
    FORCE_HURT = 14,
}

/// <summary>
/// SILENCE and STUN share numbers with BuffCategory, but SNEER is 18 here and 12 there, so casting
/// between the two types does not keep names for every member.
/// </summary>
public enum BuffID
{
    SILENCE = 2,
    STUN = 3,
    SNEER = 18,
    METEORITE = 90,
    NATUREPOWER = 91,
    DEATHATTACK = 92,
    DEMONBLOOD = 93,
}

/// <summary>
/// Numbering has gaps (6 to 8 and 20 to 89 are unnamed); casting such an int still yields a
/// BuffType, for which Enum.IsDefined returns false.
/// </summary>
public enum BuffType
{
    none = 0,
    state = 1,
    countState = 2,
    specialHurt = 3,
    changeHurt = 4,
    changeCure = 5,
    hpArmor = 9,
    reboundHurt = 10,
    vampire = 11,
    hurtConverseCure = 12,
    changeCastHurt = 13,
    revive = 14,
    autoAjustProp = 15,
    changeProp = 16,
    turnChangeProp = 17,
    armorShield = 18,
    magicArmorShield = 19,
    special = 90,
}

/// <summary>
/// ornament is 0, so a field of this type that is never assigned holds ornament, not normal.
/// </summary>
public enum BuildingType
{
    normal = 1,
    ornament = 0,
}

/// <summary>
/// Every field reads as zero until set, including the two int limits, since a struct starts zeroed.
/// </summary>
public struct CameraMoveParam
{
    public float minDistance;
    public float maxDistance;
    public float yMinLimit;
    public float yMaxLimit;
    public float zoomSpeed;
    public float pinchZoomSensitivity;
    public float xSpeed;
    public float dampSmoothTimeForRotation;
    public float dampSmoothTimeForZoom;
    public float dragSpeed;
    public float twistMinDot;
    public float twistMinRotation;
    public float pinchMinDot;
    public float pinchMinDistance;
    public float dragMoveTolerance;
    public int dragMaxSimultaneous;
    public float tapMoveTolerance;
    public float tapMaxDuration;
    public int tapMaxSimultaneous;
}

public enum CanBuildState
{
    normal = 0,
    VIPLock = 1,
    lvLimit = 2,
    builded = 3,
}

public enum CardType
{
    monthCard = 0,
    finalCard = 1,
}

public enum ChatType
{
    None = 0,
    World = 1,
    Society = 2,
    System = 3,
    PrivateChat = 4,
    Cross = 5,
}

public enum ConfigFileType
{
    json = 0,
    langJson = 1,
    assetBundle = 2,
}

/// <summary>
/// Backed by byte, so each value occupies one byte and must lie between 0 and 255.
/// </summary>
public enum DataSource : byte
{
    Local = 0,
    Remote = 1,
    Raw = 2,
}

public enum DialogPos
{
    left = 0,
    right = 1,
    center = 2,
}

/// <summary>
/// Numbering starts at 1, so the default value 0 has no name.
/// </summary>
public enum DotNetType
{
    StartUp = 1,
    BeforeLogin = 2,
    AfterLogin = 3,
    StartGame = 4,
    CreateRole = 5,
    CreateRoleSuccess = 6,
    InGame = 7,
    ShowUnitySplash = 8,
    CloseUnitySplash = 9,
    PlayCG = 10,
    EnterGamePage = 11,
    VersionCheck = 12,
    VersionCheckSuccess = 13,
    VersionCheckFail = 14,
    LoginServer = 15,
    LoginServerSuccess = 16,
    LoginServerFail = 17,
    PlayCGFail = 18,
    AccountLoginStateAction = 19,
}

[System.Serializable]
public enum EffectMountID
{
    null_key = 0,
    root = 1,
    head = 2,
    body = 3,
    leftHand = 4,
    rightHand = 5,
    bullet1 = 6,
    bullet2 = 7,
}

public enum EidolonBattleType
{
    all = 0,
    eidolon_attack_type = 1,
    eidolon_magic_type = 2,
    eidolon_defense_type = 3,
    eidolon_support_type = 4,
    eidolon_atk_total = 5,
}

/// <summary>
/// Values rise from quality_c to quality_ss, so a higher grade compares greater.
/// </summary>
public enum EidolonQuality
{
    quality_c = 1,
    quality_b = 2,
    quality_a = 3,
    quality_s = 4,
    quality_ss = 5,
}

/// <summary>
/// Numbers follow weapon 1, helmet 2, armor 3, shoe 4, glove 5, ornament 6, which is not the
/// declaration order.
/// </summary>
public enum EquipmentEnum
{
    weapon = 1,
    helmet = 2,
    glove = 5,
    armor = 3,
    ornament = 6,
    shoe = 4,
}

/// <summary>
/// Values 1 to 7 match BuffCategory's BLIND through MIASMA by name and number; 8 to 10 mean crit,
/// dead and debuff here, unlike BuffCategory's members with those numbers.
/// </summary>
public enum FilterType
{
    none = 0,
    blind = 1,
    silence = 2,
    stun = 3,
    ice = 4,
    fire = 5,
    depressed = 6,
    miasma = 7,
    crit = 8,
    dead = 9,
    debuff = 10,
}

public enum FindTargetType
{
    skillTarget = 0,
    self = 1,
    teammate = 2,
    teammateLowestHp = 3,
    enemyGobal = 4,
    enemyFront = 5,
    enemyBehind = 6,
    enemyFrontRow = 7,
    enemyBehindRow = 8,
    enemyLowestHp = 9,
    deadteamate = 10,
    teammateFrontRow = 11,
    teammateBehindRow = 12,
    teammateColumn = 13,
    teammate1 = 14,
    teammate2 = 15,
    teammate3 = 16,
    teammate4 = 17,
    teammate5 = 18,
    teammate6 = 19,
}

public enum FishSceneType
{
    Coin = 1,
    Material = 2,
}

public enum GetLineDataState
{
    normal = 0,
    start = 1,
    end = 2,
}

public enum GiftState
{
    open_talentMeet_CoinMeet = 0,
    open_talentDissatisfy_CoinMeet = 1,
    open_talentMeet_CoinDissatisfy = 2,
    open_talentDissatisfy_CoinDissatisfy = 3,
    open_allMeet = 4,
    open_intervalLvDissatisfy_CoinMeet = 5,
    open_intervalLvDissatisfy_CoinDissatisfy = 6,
    cannotOpen = 7,
    mayOpen_CoinMeet = 8,
    mayOpen_CoinDissatisfy = 9,
}

public struct GoldParam
{
    public int goldMineMaxAccumulateCoin;
    public int goldMineUnitSeconds;
}

/// <summary>
/// start_game is 0 while default_type is 100 and pre_start_game is 99, so the default value is
/// start_game and numeric order places the two pre-game members after finish_battle.
/// </summary>
public enum GuideBattleType
{
    default_type = 100,
    pre_start_game = 99,
    start_game = 0,
    end_game = 1,
    skill_can_cast = 2,
    skill_pre_cast = 3,
    skill_post_cast = 4,
    player_death = 5,
    finish_battle = 6,
}
