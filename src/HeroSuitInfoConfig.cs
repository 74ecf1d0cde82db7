/*
 * Holds one suit bonus entry (which suit it belongs to, how many pieces it needs and the raw
 * strengthen JSON node) plus helpers that build the string key used to match entries.
 */
using LitJson;
using UnityEngine;
using SimpleFramework;
/// <summary>
/// 套装特效的配置
/// </summary>
public class HeroSuitInfoConfig
{
    public HeroSuitInfoConfig(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        suitId_ = json.Get("suitId").GetInt();
        equipmentNum_ = json.Get("equipmentNum").GetInt();
        strengthenInfo_ = json.Get("strengthenInfo");
    }

    public int GetId()
    {
        return id_;
    }


    /// <summary>
    /// 套装id
    /// </summary>
    public int GetSuitId()
    {
        return suitId_;
    }


    /// <summary>
    /// 套装的装备个数
    /// </summary>
    public int GetEquipmentNum()
    {
        return equipmentNum_;
    }

    /// <summary> 
    /// 英雄的激发属性
    /// </summary>
    public JsonValue GetStrengthenInfo()
    {
        return strengthenInfo_;
    }

    public string GetSuitInfoKey()
    {
        // The key is the suit id, an underscore and the piece count: suit 3 with 4 pieces gives
        // "3_4", the same string GetSuitInfoByKey(3, 4) builds, so keys made either way match.
        return suitId_ + "_" + equipmentNum_;
    }

    public static string GetSuitInfoByKey(int suitId,int equipmentNum)
    {
        return suitId + "_" + equipmentNum;
    }

    public static string GetGrayAtlasName()
    {
        return "suit_icons_gray";
    }
    
    private int id_;
    private int suitId_;
    private int equipmentNum_;
    private JsonValue strengthenInfo_;
}
