using System;

/// <summary>
/// A label whose text is the language text of a key. Each kind of pair names its key its own way
/// (GetKeyStr) and says when it has none (CheckNull); a pair without a key leaves its label as is.
/// </summary>
[Serializable]
public abstract class LanguageTextPair
{
    public UILabel label;

    protected abstract bool CheckNull();

    public abstract string GetKeyStr();

    /// <summary>
    /// Shows the key's text, formatted with the arguments when there are any.
    /// </summary>
    public void Refresh(params object[] args)
    {
        if (label == null || CheckNull())
        {
            return;
        }
        string text = LanguageManager.GetInstance().GetText(GetKeyStr());
        label.text = args.Length == 0 ? text : string.Format(text, args);
    }

    public void SetNull()
    {
        if (label != null)
        {
            label.text = string.Empty;
        }
    }
}
