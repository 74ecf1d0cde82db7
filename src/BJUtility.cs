using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: local JSON files under the writable folder, config tables, time conversion,
/// star strings and child object clean-up.
/// </summary>
public static class BJUtility
{
    private const string BATTLE_LOG_FOLDER = "BattleLog/";
    private const string STAR = "★";
    private const string MINI_STAR = "☆";

    #region 文件

    /// <summary>
    /// The path of a file or folder under the writable data folder.
    /// </summary>
    public static string GetWritablePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    /// <summary>
    /// The JSON saved under name, or null when there is no such file.
    /// </summary>
    public static JsonValue ReadJsonFromFile(string name)
    {
        string path = GetWritablePath(name);
        if (!File.Exists(path))
        {
            return null;
        }
        return JsonUtility.ToObject(File.ReadAllText(path));
    }

    /// <summary>
    /// Replaces the file under name with the JSON text, making its folder when needed.
    /// </summary>
    public static void WriteJsonToFile(JsonValue json, string name)
    {
        string path = GetWritablePath(name);
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllText(path, JsonUtility.ToString(json));
    }

    public static JsonValue LoadBattleLog(string key)
    {
        return ReadJsonFromFile(BATTLE_LOG_FOLDER + key);
    }

    public static void SaveBattleLog(string key, JsonValue json)
    {
        WriteJsonToFile(json, BATTLE_LOG_FOLDER + key);
    }

    public static void RemoveBattleLog(string key)
    {
        string path = GetWritablePath(BATTLE_LOG_FOLDER + key);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// A config table by name, such as "GameConfigHero"; JsonNull when the table is missing.
    /// </summary>
    public static JsonValue LoadJsonConfig(string name)
    {
        return JsonUtility.ToObject(ConfigFileManager.GetInstance().GetConfigText(name));
    }

    /// <summary>
    /// Drops the config tables loaded so far, so the next loads read them again.
    /// </summary>
    public static void OnRemoveConfig()
    {
        ConfigFileManager.GetInstance().ClearConfigs();
    }

    public static JsonValue ToJsonValue(string text)
    {
        return JsonUtility.ToObject(text);
    }

    public static string EncodeBase64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// The number in the text, or -1 when the text is not a whole number.
    /// </summary>
    public static int ParseStringToInt(string text)
    {
        int value;
        return int.TryParse(text, out value) ? value : -1;
    }

    #endregion

    #region 时间

    /// <summary>
    /// Seconds since 1970-01-01 UTC, from the device clock.
    /// </summary>
    public static long GetCurrentTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// A Unix time in seconds as a UTC DateTime.
    /// </summary>
    public static DateTime ToDataTimeSec(long seconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
    }

    /// <summary>
    /// A Unix time in seconds, written as text, as a UTC DateTime; text that is no number gives
    /// 1970-01-01.
    /// </summary>
    public static DateTime ConvertToTimeSec(string seconds)
    {
        long value;
        long.TryParse(seconds, out value);
        return ToDataTimeSec(value);
    }

    /// <summary>
    /// A Unix time in seconds as a local DateTime.
    /// </summary>
    public static DateTime ConvertLongDateTime(long seconds)
    {
        return ToDataTimeSec(seconds).ToLocalTime();
    }

    /// <summary>
    /// The local time as text that fits in a file name, for example "20240501130509".
    /// </summary>
    public static string GetStandardFileTime()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    #endregion

    #region 星级

    public static string CreateStar(int count)
    {
        return CreateStar(count, STAR);
    }

    /// <summary>
    /// The star text repeated count times.
    /// </summary>
    public static string CreateStar(int count, string star)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < count; i++)
        {
            sb.Append(star);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A flat star count shown as its step within its quality, coloured by the quality: with 5
    /// stars to a quality, 7 gives 2 stars in the colour of quality 2.
    /// </summary>
    public static string CreateQualityStar(int star, bool isMini)
    {
        GlobalConfig config = GlobalConfig.GetInstance();
        string stars = CreateStar(config.GetEidolonStarStep(star), isMini ? MINI_STAR : STAR);
        return "[" + config.GetQualityColorString(config.GetEidolonStarQuality(star)) + "]" + stars + "[-]";
    }

    public static string CreateQualityStarMini(int star)
    {
        return CreateQualityStar(star, true);
    }

    #endregion

    #region 对象

    public static T AddComponentIfNull<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// A copy of the prefab placed under the parent at its origin.
    /// </summary>
    public static GameObject BuildPrefab(GameObject prefab, Transform parent)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Transform t = go.transform;
        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }

    public static void ChangeLayer(GameObject go, string layerName, bool includeChildren)
    {
        int layer = LayerMask.NameToLayer(layerName);
        go.layer = layer;
        if (!includeChildren)
        {
            return;
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            ChangeLayer(t.GetChild(i).gameObject, layerName, true);
        }
    }

    /// <summary>
    /// Escapes backslashes, quotes and control characters in text typed by the player.
    /// </summary>
    public static string EscapeSpecialString(this string text)
    {
        return JsonUtility.EscapeJavascriptString(text);
    }

    /// <summary>
    /// Destroys every child at the end of the frame.
    /// </summary>
    public static void ClearChild(this GameObject go)
    {
        PurgeChildren(go, false, false);
    }

    /// <summary>
    /// Destroys every child, at once when immediate is set (as outside play mode) and otherwise at
    /// the end of the frame. With detach the children leave the parent first, so a grid laid out
    /// in the same frame no longer counts them.
    /// </summary>
    public static void PurgeChildren(this GameObject go, bool immediate = false, bool detach = true)
    {
        Transform t = go.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (detach)
            {
                child.transform.parent = null;
            }
            if (immediate)
            {
                UnityEngine.Object.DestroyImmediate(child);
            }
            else
            {
                UnityEngine.Object.Destroy(child);
            }
        }
    }

    /// <summary>
    /// Moves the scroll view straight to a position and clip offset, stopping any spring.
    /// </summary>
    public static void ResetScrollViewPos(UIScrollView scrollView, Vector3 position, Vector2 clipOffset)
    {
        scrollView.DisableSpring();
        scrollView.transform.localPosition = position;
        scrollView.panel.clipOffset = clipOffset;
    }

    /// <summary>
    /// Springs the scroll view that holds the object so the object comes to the middle of the
    /// view, along the view's movement axis.
    /// </summary>
    public static void DragToShow(GameObject go)
    {
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(go);
        if (scrollView == null)
        {
            return;
        }
        UIPanel panel = scrollView.panel;
        Transform panelTrans = scrollView.transform;
        Vector3 inPanel = panelTrans.InverseTransformPoint(go.transform.position);
        Vector3 shift = new Vector3(panel.clipOffset.x - inPanel.x, panel.clipOffset.y - inPanel.y, 0);
        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            shift.y = 0;
        }
        else
        {
            shift.x = 0;
        }
        SpringPanel spring = AddComponentIfNull<SpringPanel>(scrollView.gameObject);
        spring.target = panelTrans.localPosition + shift;
        spring.enabled = true;
    }

    #endregion
}
