/*
 * A text pair keyed by the string field key, which counts as null while that key is null or empty.
 */
using System;

[Serializable]
public class BJLanguageTextPair : LanguageTextPair
{
    public string key;

    protected override bool CheckNull()
    {
        return string.IsNullOrEmpty(key);
    }

    public override string GetKeyStr()
    {
        return key;
    }
}
