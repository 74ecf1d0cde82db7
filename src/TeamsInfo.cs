/*
 * Holds one team member slot read from JSON: the member id, whether it is a hero, and its x and y
 * positions.
 */
using LitJson;
using UnityEngine;
using SimpleFramework;

public class TeamsInfo
{
    private string  memberId_;
    private int     isHero_;
    private int     posX_;
    private int     posY_;

    public TeamsInfo(JsonValue json)
    {
        memberId_ = json.Get("memberId").GetString();
        isHero_ = json.Get("isHero").GetInt();
        posX_ = json.Get("posX").GetInt();
        posY_ = json.Get("posY").GetInt();
    }

    public string GetMemberId()
    {
        return memberId_;
    }

    public bool GetIsHero()
    {
        // Any value above 0 counts as a hero; 0 and negative values do not.
        return isHero_ > 0 ? true : false;
    }

    public int GetPosX()
    {
        return posX_;
    }

    public int GetPosY()
    {
        return posY_;
    }
}
