/*
 * Parses a bag type and a JSON string of heroId/type pairs into a dictionary, keeping both the
 * parsed JSON and the map. The two lookups behave differently for a missing hero:
 * GetHeroBagTypeByHeroId indexes the dictionary and throws KeyNotFoundException, while
 * GetTypeByHeroId falls back to this config's own type.
 */
using System.Collections.Generic;

public class HeroBagTypeMappingConfig 
{
    private int type_;
    private JsonValue heroMappingInfo_;
    private Dictionary<int, int> heroMappingMap_ = new Dictionary<int, int>();//<heroId, type>

    public HeroBagTypeMappingConfig(JsonValue json)
    {
        type_ = json.Get("type").GetInt();
        heroMappingInfo_ = JsonUtility.ToObjectFromJS(json.Get("heroMappingInfo").GetString());

        // If a heroId appears twice, the later pair overwrites the earlier one.
        for (int i = 0; i < heroMappingInfo_.GetLength(); i++)
        {
            heroMappingMap_[heroMappingInfo_.Get(i).Get("heroId").GetInt()] = heroMappingInfo_.Get(i).Get("type").GetInt();
        }
    }

    public Dictionary<int, int> GetHeroMappingInfoMap()
    {
        return heroMappingMap_;
    }

    public int GetHeroBagTypeByHeroId(int heroId)
    {
        return heroMappingMap_[heroId];
    }

    public int GetType()
    {
        return type_;
    }

    public JsonValue GetHeroMappingInfo()
    {
        return heroMappingInfo_;
    }

    public int GetTypeByHeroId(int id)
    {
        if (heroMappingMap_.ContainsKey(id))
        {
            return heroMappingMap_[id];
        }
        return type_;
    }
}
