// Stand-in for NGUI's UIGrid.
using System.Collections.Generic;
using UnityEngine;

// Reposition lays the children out in cells of cellWidth x cellHeight, maxPerLine to a line (0: one
// line), sorted by name when sorted is set, the block placed by pivot. It runs at Start and in the
// Update after repositionNow is set.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool sorted;
    public bool hideInactive = true;
    // The project's own addition: children that are inactive themselves take no cell.
    public bool inactiveSelfHide;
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

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if ((hideInactive || inactiveSelfHide) && !child.gameObject.activeSelf) continue;
            list.Add(child);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        var cells = new Vector2[list.Count];
        float right = 0f, bottom = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            float x = arrangement == Arrangement.Horizontal ? along * cellWidth : across * cellWidth;
            float y = arrangement == Arrangement.Horizontal ? -across * cellHeight : -along * cellHeight;
            cells[i] = new Vector2(x, y);
            right = Mathf.Max(right, x);
            bottom = Mathf.Min(bottom, y);
        }
        // The pivot cell is at the origin: the first for TopLeft, the last of the first line for
        // TopRight, the middle of the block for Center.
        Vector2 shift = pivot == UIWidget.Pivot.TopLeft ? Vector2.zero
            : pivot == UIWidget.Pivot.TopRight ? new Vector2(-right, 0f)
            : new Vector2(-right / 2f, -bottom / 2f);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = new Vector3(cells[i].x + shift.x, cells[i].y + shift.y, list[i].localPosition.z);
        }
    }
}
