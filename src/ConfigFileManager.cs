using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the config tables, text assets under Resources/Config, and keeps the MD5 of the local
/// files the game writes, so a saved file can later be checked against edits.
/// </summary>
public class ConfigFileManager
{
    private const string CONFIG_FOLDER = "Config/";
    private const string MD5_FILE = "ConfigFileMd5";

    private static ConfigFileManager instance_;
    private Dictionary<string, string> configTexts_ = new Dictionary<string, string>();
    private JsonValue md5s_ = new JsonValue();

    public static ConfigFileManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new ConfigFileManager();
        }
        return instance_;
    }

    /// <summary>
    /// Reads back the MD5 list saved by AddMd5File.
    /// </summary>
    public void Init()
    {
        md5s_ = BJUtility.ReadJsonFromFile(MD5_FILE) ?? new JsonValue();
    }

    /// <summary>
    /// Records the MD5 of the local file as it is now (name as given to BJUtility.WriteJsonToFile).
    /// </summary>
    public void AddMd5File(string name)
    {
        string path = BJUtility.GetWritablePath(name);
        if (!File.Exists(path))
        {
            return;
        }
        md5s_.Add(name, Md5Sum.Encode(File.ReadAllText(path)));
        BJUtility.WriteJsonToFile(md5s_, MD5_FILE);
    }

    /// <summary>
    /// The text of a config table, kept after the first load; an empty string when it is missing.
    /// </summary>
    public string GetConfigText(string name)
    {
        string text;
        if (!configTexts_.TryGetValue(name, out text))
        {
            TextAsset asset = Resources.Load<TextAsset>(CONFIG_FOLDER + name);
            if (asset == null)
            {
                BJDebug.LogWarning("[ConfigFileManager] No config table " + name);
                return string.Empty;
            }
            text = asset.text;
            configTexts_[name] = text;
        }
        return text;
    }

    public void ClearConfigs()
    {
        configTexts_.Clear();
    }
}
