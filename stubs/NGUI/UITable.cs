// Stand-in for NGUI's UITable.
using System.Collections.Generic;
using UnityEngine;

// Reposition lays the children out in rows of columns cells (0: one row), each child as wide and
// high as the widget on it plus padding, sorted by name when sorted is set. It runs at Start and in
// the Update after repositionNow is set.
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (hideInactive && !child.gameObject.activeSelf) continue;
            list.Add(child);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        float x = 0f, y = 0f, rowHeight = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            if (columns > 0 && i > 0 && i % columns == 0)
            {
                x = 0f;
                y -= rowHeight;
                rowHeight = 0f;
            }
            UIWidget w = list[i].GetComponent<UIWidget>();
            float cw = (w != null ? w.width : 0) + padding.x * 2f;
            float ch = (w != null ? w.height : 0) + padding.y * 2f;
            list[i].localPosition = new Vector3(x + padding.x, y - padding.y, list[i].localPosition.z);
            x += cw;
            if (ch > rowHeight) rowHeight = ch;
        }
    }
}
