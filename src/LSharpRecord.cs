using System;

/// <summary>
/// One named record of a view's LSharpBehavior: an object of the view (a GameObject or one of its
/// components), the language key when the record is read as a text pair (the name when empty), and
/// the number read by GetInt and GetFloat.
/// </summary>
[Serializable]
public class LSharpRecord
{
    public string name;
    public UnityEngine.Object obj;
    public string key;
    public float value;
}
