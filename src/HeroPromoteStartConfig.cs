/*
 * Holds a hero promotion config: an id, a language key for its description and a cost string.
 * GetDesc looks the key up in LanguageManager on each call, and GetCostJson parses the cost string
 * through JsonUtility.ToObjectFromJS on each call rather than caching it.
 */
using LitJson;
using UnityEngine;
using SimpleFramework;

public class HeroPromoteStartConfig
{
    private int    id;
    private string descKey;
    private string costStr;

    public HeroPromoteStartConfig()
    {
    }

    public HeroPromoteStartConfig(JsonValue json)
    {
        id = json.Get("id").GetInt();
        descKey = json.Get("desc").GetString();
        costStr = json.Get("costInfo").GetString();
    }

    public int GetId()
    {
        return id;
    }

    public string GetDesc()
    {
        return LanguageManager.GetInstance().GetText(descKey);
    }

    public JsonValue GetCostJson()
    {
        return JsonUtility.ToObjectFromJS(costStr);
    }
}
