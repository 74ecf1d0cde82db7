// Stand-in for NGUI's UIWidget: colour, depth, size and pivot are kept; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, TopRight, Center }

    public enum AspectRatioSource { Free, BasedOnWidth }

    public Color color = Color.white;
    public int depth;
    public Pivot pivot = Pivot.Center;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    protected int mWidth = 100;
    protected int mHeight = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        // Stored as given; NGUI clamps it to minWidth and applies keepAspectRatio.
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public virtual void MakePixelPerfect()
    {
    }
}
