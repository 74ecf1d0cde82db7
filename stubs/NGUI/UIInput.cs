// Stand-in for NGUI's UIInput.
using UnityEngine;

// Keeps its value (set by the host's input command) and shows it, or the default text while it is
// empty, on its label.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit;

    string mValue = "";
    string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; UpdateLabel(); }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    void UpdateLabel()
    {
        if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }
}
