using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game-wide settings table ("GameConfigGlobal": rows of "key" and "value" strings) and the
/// values and rules derived from it. A value that holds a list or map is JSON text.
/// </summary>
public class GlobalConfig : IBaseManager
{
    private const string GLOBAL_CONFIG_PATH = "GameConfigGlobal";
    private const string DEFAULT_QUALITY_COLOR = "ffffff";

    private static GlobalConfig instance_ = null;

    /// <summary>
    /// Check value of the fishing data last written, compared when it is read back.
    /// </summary>
    public static string fishDataRecheckValue_ = string.Empty;

    private Dictionary<string, string> mValueMap = new Dictionary<string, string>();

    public float battleCombatAttackCoef;
    public float battleCombatHpCoef;
    public float battleCombatArmorCoef;
    public float battleCombatMagicArmorCoef;
    public float artifactBattleCombatRate;
    public string bjWebUrlFormat = string.Empty;
    public string shopPriceSignFromat = "{0}";
    public string shopPriceSignIndofunFromat = "{0}";
    public string shopPriceSignThaiFormat = "{0}";
    public float newPlayerShopDiscount;
    public long newEidolonEventFreeTimeCd;
    public int interludeOtherPlayerMaxCount;
    // Read from the table: the session's first setup reads it before Init.
    public int mainPageOtherPlayerDefaultCount { get { return GetGameIntByKey("mainPageOtherPlayerDefaultCount", 0); } }
    public float[] mainSceneOtherPlayerRandomMoveSpaceTime = new float[2];
    public int isOpenMainSceneOtherPlayerFollower;
    public bool isShowNetPing;
    public int moreBtnOpenLevel;
    public int moreBtnAndroidOpen;

    public static GlobalConfig GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new GlobalConfig();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        LoadTable();
        battleCombatAttackCoef = GetGameFloatByKey("battleCombatAttackCoef", 0f);
        battleCombatHpCoef = GetGameFloatByKey("battleCombatHpCoef", 0f);
        battleCombatArmorCoef = GetGameFloatByKey("battleCombatArmorCoef", 0f);
        battleCombatMagicArmorCoef = GetGameFloatByKey("battleCombatMagicArmorCoef", 0f);
        artifactBattleCombatRate = GetGameFloatByKey("artifactBattleCombatRate", 0f);
        bjWebUrlFormat = GetGameStringByKey("bjWebUrlFormat", string.Empty);
        shopPriceSignFromat = GetGameStringByKey("shopPriceSignFromat", "{0}");
        shopPriceSignIndofunFromat = GetGameStringByKey("shopPriceSignIndofunFromat", "{0}");
        shopPriceSignThaiFormat = GetGameStringByKey("shopPriceSignThaiFormat", "{0}");
        newPlayerShopDiscount = GetGameFloatByKey("newPlayerShopDiscount", 1f);
        newEidolonEventFreeTimeCd = GetGameIntByKey("newEidolonEventFreeTimeCd", 0);
        interludeOtherPlayerMaxCount = GetGameIntByKey("interludeOtherPlayerMaxCount", 0);
        int[] moveSpaceTime = GetGameIntArrayByKey("mainSceneOtherPlayerRandomMoveSpaceTime");
        mainSceneOtherPlayerRandomMoveSpaceTime = new float[2];
        for (int i = 0; i < moveSpaceTime.Length && i < 2; i++)
        {
            mainSceneOtherPlayerRandomMoveSpaceTime[i] = moveSpaceTime[i];
        }
        isOpenMainSceneOtherPlayerFollower = GetGameIntByKey("isOpenMainSceneOtherPlayerFollower", 0);
        isShowNetPing = GetGameIntByKey("isShowNetPing", 0) == 1;
        moreBtnOpenLevel = GetGameIntByKey("moreBtnOpenLevel", 0);
        moreBtnAndroidOpen = GetGameIntByKey("moreBtnAndroidOpen", 0);
        yield return 0;
    }

    // Managers inited before this one read the table too, so a read before Init loads it.
    private void LoadTable()
    {
        mValueMap.Clear();
        JsonValue config = BJUtility.LoadJsonConfig(GLOBAL_CONFIG_PATH);
        if (config != null)
        {
            JsonValue rows = config.Get("root");
            for (int i = 0; i < rows.GetLength(); i++)
            {
                mValueMap[rows.Get(i).Get("key").GetString()] = rows.Get(i).Get("value").GetString();
            }
        }
    }

    public void Clear()
    {
    }

    /// <summary>
    /// Null when the table has no such key.
    /// </summary>
    public string GetGameValueByKey(string key)
    {
        string value;
        if (mValueMap.Count == 0)
        {
            LoadTable();
        }
        mValueMap.TryGetValue(key, out value);
        return value;
    }

    public int GetGameIntByKey(string key, int defaultValue)
    {
        int value;
        if (int.TryParse(GetGameValueByKey(key), out value))
        {
            return value;
        }
        return defaultValue;
    }

    private float GetGameFloatByKey(string key, float defaultValue)
    {
        float value;
        if (float.TryParse(GetGameValueByKey(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    private string GetGameStringByKey(string key, string defaultValue)
    {
        string value = GetGameValueByKey(key);
        return value == null ? defaultValue : value;
    }

    /// <summary>
    /// A JSON value parsed from the table, or an empty array when the key is missing.
    /// </summary>
    private JsonValue GetGameJsonByKey(string key)
    {
        string value = GetGameValueByKey(key);
        if (string.IsNullOrEmpty(value))
        {
            return JsonValue.Array();
        }
        return JsonUtility.ToObjectFromJS(value);
    }

    /// <summary>
    /// An empty array when the key is missing.
    /// </summary>
    public int[] GetGameIntArrayByKey(string key)
    {
        JsonValue json = GetGameJsonByKey(key);
        int[] values = new int[json.GetLength()];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = json.Get(i).GetInt();
        }
        return values;
    }

    private int GetGameIntArrayItem(string key, int index)
    {
        int[] values = GetGameIntArrayByKey(key);
        if (index < 0 || index >= values.Length)
        {
            return 0;
        }
        return values[index];
    }

    public JsonValue GetBaseFunctionBtns()
    {
        return GetGameJsonByKey("baseFunctionBtns");
    }

    public JsonValue GetLeftBaseFunctionBtns()
    {
        return GetGameJsonByKey("leftBaseFunctionBtns");
    }

    public JsonValue GetRightBaseFunctionBtns()
    {
        return GetGameJsonByKey("rightBaseFunctionBtns");
    }

    public JsonValue GetTopRightFunctionBtns()
    {
        return GetGameJsonByKey("topRightFunctionBtns");
    }

    /// <summary>
    /// Rows of "charactorId" and the fashion suit ids a new character of that class starts with.
    /// </summary>
    public JsonValue GetCreateCharaterEquipsSuitId()
    {
        return GetGameJsonByKey("createCharaterEquipsSuitId");
    }

    /// <summary>
    /// Rows of "action" and its "rate" weight.
    /// </summary>
    public JsonValue GetEidolonAIRate()
    {
        return GetGameJsonByKey("eidolonAIRate");
    }

    /// <summary>
    /// The sum of the action weights, the range a random roll is drawn from.
    /// </summary>
    public int GetEidolonAIRateCount()
    {
        JsonValue rates = GetEidolonAIRate();
        int count = 0;
        for (int i = 0; i < rates.GetLength(); i++)
        {
            count += rates.Get(i).Get("rate").GetInt();
        }
        return count;
    }

    /// <summary>
    /// "trialsIcon" maps a trial icon id to the list of item icons shown on that trial card.
    /// </summary>
    public int GetTrialsIconCount(int iconId)
    {
        return GetGameJsonByKey("trialsIcon").Get(iconId.ToString()).GetLength();
    }

    public int GetTrialsIcon(int iconId, int index)
    {
        return GetGameJsonByKey("trialsIcon").Get(iconId.ToString()).Get(index).GetInt();
    }

    /// <summary>
    /// "dragonNatureType" maps a dragon id to its nature type; 0 for a dragon not listed.
    /// </summary>
    public int GetNatureTypeByDragonId(int dragonId)
    {
        JsonValue json = GetGameJsonByKey("dragonNatureType").Get(dragonId.ToString());
        return json.IsNull() ? 0 : json.GetInt();
    }

    public int GetHeroMaxLv()
    {
        return GetGameIntByKey("heroMaxLevel", 0);
    }

    public int GetHeroMaxStar()
    {
        return GetGameIntByKey("heroMaxStar", 0);
    }

    public int GetEidolonMaxLevel()
    {
        return GetGameIntByKey("eidolonMaxLevel", 0);
    }

    public int GetEidolonMaxStar()
    {
        return GetGameIntByKey("eidolonMaxStar", 0);
    }

    /// <summary>
    /// Stars per quality step; never 0, as callers divide by it.
    /// </summary>
    public int GetEidolonStarUpgrade()
    {
        return Math.Max(1, GetGameIntByKey("eidolonStarUpgrade", 1));
    }

    /// <summary>
    /// A flat star count as quality and step, both from 1: with 5 stars per upgrade, star 7 is
    /// quality 2 step 2.
    /// </summary>
    public int GetEidolonStarQuality(int star)
    {
        return Math.Max(0, star - 1) / GetEidolonStarUpgrade() + 1;
    }

    public int GetEidolonStarStep(int star)
    {
        return Math.Max(0, star - 1) % GetEidolonStarUpgrade() + 1;
    }

    /// <summary>
    /// Level at which talent slot index opens; 0 past the configured slots.
    /// </summary>
    public int GetTalentOpenLv(int index)
    {
        return GetGameIntArrayItem("talentOpenLevel", index);
    }

    public int GetGiftPropIntervalLv(int index)
    {
        return GetGameIntArrayItem("giftPropIntervalLevel", index);
    }

    /// <summary>
    /// Hex colour ("rrggbb") of an item quality from "qualityColor", indexed by quality; white
    /// for a quality not listed.
    /// </summary>
    public string GetQualityColorString(int quality)
    {
        JsonValue colors = GetGameJsonByKey("qualityColor");
        if (quality < 0 || quality >= colors.GetLength())
        {
            return DEFAULT_QUALITY_COLOR;
        }
        string color = colors.Get(quality).GetString();
        return string.IsNullOrEmpty(color) || color.Length < 6 ? DEFAULT_QUALITY_COLOR : color;
    }

    public Color GetQualityColor(int quality)
    {
        string hex = GetQualityColorString(quality);
        return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f,
            Convert.ToInt32(hex.Substring(2, 2), 16) / 255f,
            Convert.ToInt32(hex.Substring(4, 2), 16) / 255f);
    }

    /// <summary>
    /// The eidolon's name (an eidolon id is also its item id) in the colour of the quality its
    /// rune level has reached.
    /// </summary>
    public string GetEidolonNameByRuneQuality(int eidolonId, int runeLv)
    {
        string name = GetKnapsackName(eidolonId);
        return "[c][" + GetQualityColorString(GetEidolonStarQuality(runeLv)) + "]" + name + "[-][/c]";
    }

    /// <summary>
    /// Sprite name of a nature type.
    /// </summary>
    public string GetNature(int nature)
    {
        return Enum.GetName(typeof(NatureType), nature);
    }

    /// <summary>
    /// Attack and defence types deal physical damage, magic and support types magic damage.
    /// </summary>
    public string GetDamageTypeDesc(int battleType)
    {
        EidolonBattleType type = (EidolonBattleType)battleType;
        if (type == EidolonBattleType.eidolon_attack_type || type == EidolonBattleType.eidolon_defense_type)
        {
            return LanguageManager.GetInstance().GetText("ad_label");
        }
        if (type == EidolonBattleType.eidolon_magic_type || type == EidolonBattleType.eidolon_support_type)
        {
            return LanguageManager.GetInstance().GetText("ap_label");
        }
        return string.Empty;
    }

    public bool IsEquipmentById(int itemId)
    {
        return KnapsackManager.GetInstance().IsEquipmentKnapsack(itemId);
    }

    /// <summary>
    /// Unix seconds as a local date.
    /// </summary>
    public DateTime ConvertUnixTimeToDateTime(long unixTime)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime).ToLocalTime();
    }

    /// <summary>
    /// A countdown after one frame, not below zero.
    /// </summary>
    public float DecTime(float deltaTime, float time)
    {
        return Math.Max(0f, time - deltaTime);
    }

    public static string GetKnapsackName(int type)
    {
        return KnapsackManager.GetInstance().GetItemName(type);
    }

    public static string GetKnapsackDesc(int type)
    {
        return LanguageManager.GetInstance().GetText("knapsack_item_" + type + "_desc");
    }

    /// <summary>
    /// The "not enough" tip of an item. isLinkJump tells whether the tip may lead on to where the
    /// item is got; the text is the same either way.
    /// </summary>
    public static string GetKnapsackNotEnoughTip(int type, bool isLinkJump)
    {
        return LanguageManager.GetInstance().GetText("knapsack_item_" + type + "_not_enough_tip");
    }

    /// <summary>
    /// File name, under the writable folder, of a player's fishing log for one scene.
    /// </summary>
    public static string GetFishLogPath(string userId, int sceneId)
    {
        return "FishLog_" + userId + "_" + sceneId;
    }

    public static string GetMaterialLogPath(string gpId)
    {
        return "MaterialLog_" + gpId;
    }
}
