using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the chosen language, read from Resources/Language/&lt;code&gt;, a JSON object of
/// key to text. The language is the one saved in the session, else the platform setting; the
/// texts are read on first use and again whenever that language changes.
/// </summary>
public class LanguageManager : IBaseManager
{
    private const string LANGUAGE_FOLDER = "Language/";
    private const string NUMBER_KEY_PREFIX = "number_";
    // Comma separated name parts that GetRandomName joins.
    private const string RANDOM_NAME_FIRST_KEY = "random_name_first";
    private const string RANDOM_NAME_LAST_KEY = "random_name_last";

    private static LanguageManager instance_;
    private Dictionary<string, string> texts_ = new Dictionary<string, string>();
    private string loadedLanguage_;

    public static LanguageManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new LanguageManager();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        Load(GetLanguage());
        yield return 0;
    }

    /// <summary>
    /// The texts do not belong to a role, so they stay loaded.
    /// </summary>
    public void Clear()
    {
    }

    /// <summary>
    /// The text of the key; the key itself when the language has no such text.
    /// </summary>
    public string GetText(string key)
    {
        return GetText(key, key);
    }

    public string GetText(string key, string defaultText)
    {
        string language = GetLanguage();
        if (language != loadedLanguage_)
        {
            Load(language);
        }
        string text;
        if (key != null && texts_.TryGetValue(key, out text))
        {
            return text;
        }
        return defaultText;
    }

    /// <summary>
    /// The language code: zh (simplified Chinese), tw (traditional Chinese), th, id, vn, or en for
    /// any other language.
    /// </summary>
    public string GetLanguage()
    {
        SystemLanguage language;
        bool isSimpleChinese;
        if (SessionManager.GetInstance() != null && SessionManager.GetInstance().GetCurLanguage() != SystemLanguage.Unknown)
        {
            language = SessionManager.GetInstance().GetCurLanguage();
            isSimpleChinese = SessionManager.GetInstance().GetIsSimpleChinese();
        }
        else
        {
            language = PlatformMetaData.Instance.GetLanguage();
            isSimpleChinese = PlatformMetaData.Instance.isSimpleChinese;
        }
        switch (language)
        {
            case SystemLanguage.Chinese:
                return isSimpleChinese ? "zh" : "tw";
            case SystemLanguage.ChineseSimplified:
                return "zh";
            case SystemLanguage.ChineseTraditional:
                return "tw";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Vietnamese:
                return "vn";
            default:
                return "en";
        }
    }

    /// <summary>
    /// The language code with a leading underscore, as in "_zh".
    /// </summary>
    public string GetLanguageSuffix()
    {
        return "_" + GetLanguage();
    }

    public bool IsChinese()
    {
        string language = GetLanguage();
        return language == "zh" || language == "tw";
    }

    /// <summary>
    /// The number as the language writes it (its "number_N" text), else the digits as given.
    /// </summary>
    public string GetNums(string number)
    {
        return GetText(NUMBER_KEY_PREFIX + number, number);
    }

    /// <summary>
    /// A random first part joined to a random last part, from the language's name part lists.
    /// </summary>
    public string GetRandomName()
    {
        return PickPart(RANDOM_NAME_FIRST_KEY) + PickPart(RANDOM_NAME_LAST_KEY);
    }

    private string PickPart(string key)
    {
        string[] parts = GetText(key, string.Empty).Split(',');
        return parts[Random.Range(0, parts.Length)].Trim();
    }

    private void Load(string language)
    {
        loadedLanguage_ = language;
        texts_.Clear();
        TextAsset asset = Resources.Load<TextAsset>(LANGUAGE_FOLDER + language);
        if (asset == null)
        {
            BJDebug.LogWarning("[LanguageManager] No texts for language " + language);
            return;
        }
        JsonValue json = JsonUtility.ToObject(asset.text);
        string[] keys = json.GetKeys();
        for (int i = 0; i < keys.Length; i++)
        {
            texts_[keys[i]] = json.Get(keys[i]).GetString();
        }
    }
}
