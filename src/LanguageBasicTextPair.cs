/*
 * Names a basic text by its LanguageBasicKey value, whose enum name is the key string; null_key
 * counts as unset.
 */
using System;

[Serializable]
public class LanguageBasicTextPair : LanguageTextPair
{
    public LanguageBasicKey basicKey;

    protected override bool CheckNull()
    {
        return basicKey == LanguageBasicKey.null_key;
    }

    public override string GetKeyStr()
    {
        return basicKey.ToString();
    }
}
