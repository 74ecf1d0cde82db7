// Stand-in for NGUI's UIPanel.
using System.Collections.Generic;
using UnityEngine;

// Keeps alpha, depth and clip offset. It reports one draw call at its starting render queue, as a
// panel with content would; nothing is drawn.
public class UIPanel : UIRect
{
    public int depth;
    public int startingRenderQueue = 3000;
    public Vector2 clipOffset;

    public void SetDirty()
    {
    }

    public List<UIDrawCall> drawCalls
    {
        get { return new List<UIDrawCall> { new UIDrawCall { renderQueue = startingRenderQueue } }; }
    }
}

public class UIDrawCall
{
    public int renderQueue;
}
