// Stand-in for NGUI's UILabel.
using UnityEngine;

// Keeps its text, colour, size and effects. A free label sizes itself from its text and a clamped
// label cuts its processedText to its width, counting wide (CJK) characters as fontSize and others
// as half of it; with supportEncoding its colour codes ([rrggbb], [-]) take no room.
public class UILabel : UIWidget
{
    public enum Effect { None, Outline }

    public enum Overflow { ClampContent, ResizeFreely }

    public UIFont bitmapFont;
    public bool supportEncoding = true;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = new Vector2(1f, 1f);
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;

    string mText = "";
    int mFontSize = 16;
    Overflow mOverflow = Overflow.ClampContent;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; Resize(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; Resize(); }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; Resize(); }
    }

    public string processedText
    {
        get
        {
            if (mOverflow != Overflow.ClampContent) return mText;
            int used = 0;
            for (int i = 0; i < mText.Length; i++)
            {
                used += GlyphWidth(mText[i]);
                if (used > mWidth) return mText.Substring(0, i);
            }
            return mText;
        }
    }

    int GlyphWidth(char c)
    {
        return c >= '\u2E80' ? mFontSize : (mFontSize + 1) / 2;
    }

    void Resize()
    {
        if (mOverflow != Overflow.ResizeFreely) return;
        string shown = supportEncoding ? System.Text.RegularExpressions.Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-)\]", "") : mText;
        string[] lines = shown.Split('\n');
        int widest = 0;
        foreach (string line in lines)
        {
            int w = 0;
            foreach (char c in line) w += GlyphWidth(c);
            if (w > widest) widest = w;
        }
        mWidth = widest;
        mHeight = lines.Length * mFontSize;
    }
}
