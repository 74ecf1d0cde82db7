// Stand-in for NGUI's UIAtlas: the list of sprite names it holds.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>
    /// Unlike NGUI, no replacement atlas is asked first.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite.name == name) return sprite;
        }
        return null;
    }

    public BetterList<string> GetListOfSprites()
    {
        var names = new BetterList<string>();
        foreach (UISpriteData sprite in spriteList) names.Add(sprite.name);
        return names;
    }
}

public class UISpriteData
{
    public string name;
}
