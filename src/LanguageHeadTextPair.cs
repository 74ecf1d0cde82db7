/*
 * Language text pair keyed by a HeadLanguageKey enum: null_key counts as empty, and the key string
 * is the enum member's name.
 */
using UnityEngine;

[System.Serializable]
public class LanguageHeadTextPair : LanguageTextPair
{
    public HeadLanguageKey basicKey;
    protected override bool CheckNull()
    {
        return basicKey == HeadLanguageKey.null_key;
    }
    public override string GetKeyStr()
    {
        return basicKey.ToString();
    }
}
