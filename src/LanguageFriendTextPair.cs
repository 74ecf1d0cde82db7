/*
 * Links a friend-text enum key to its language text string; null_key counts as no key set.
 */
using System;

[Serializable]
public class LanguageFriendTextPair : LanguageTextPair
{
    public LanguageFriendKey basicKey;

    protected override bool CheckNull()
    {
        return basicKey == LanguageFriendKey.null_key;
    }

    public override string GetKeyStr()
    {
        return basicKey.ToString();
    }
}
