/*
 * Holds one fort cell of the guild war map, filled from server JSON by Load. The id, name and type
 * are always read. The other fields are written only when present, so an absent field keeps its
 * previous value, or 0 or null on a new instance.
 */
using UnityEngine;

public class GuildWarFortInfo
{
    public int id_;
    public string name_;
    public int type_;
    public float produceRate_;
    public int produceNum_;
    public int extraProduceNum_;
    public JsonValue strengthenInfo_;
    public int level_;
    public int buffType_;
    public int guildType_;

    public void Load(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        name_ = json.Get("name").GetString();
        type_ = json.Get("type").GetInt();
        if (!json.Get("produceRate").IsNull())
        {
            produceRate_ = json.Get("produceRate").GetFloat();
        }
        if (!json.Get("produceNum").IsNull())
        {
            produceNum_ = json.Get("produceNum").GetInt();
        }
        if (!json.Get("extraProduceNum").IsNull())
        {
            extraProduceNum_ = json.Get("extraProduceNum").GetInt();
        }
        if (!json.Get("strengthenInfo").IsNull())
        {
            // strengthenInfo comes as a string and is parsed into its own JsonValue.
            strengthenInfo_ = JsonUtility.ToObjectFromJS(json.Get("strengthenInfo").GetString());
        }
        if (!json.Get("level").IsNull())
        {
            level_ = json.Get("level").GetInt();
        }
        if (!json.Get("buffType").IsNull())
        {
            buffType_ = json.Get("buffType").GetInt();
        }
        if (!json.Get("guildColor").IsNull())
        {
            // The guildColor field is stored in guildType_, and the map items use it for the
            // start-point sprite.
            guildType_ = json.Get("guildColor").GetInt();
        }
    }
}
