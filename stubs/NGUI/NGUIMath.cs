// Stand-in for NGUI's NGUIMath: the bounds of the widgets under content, in relativeTo's space.
using UnityEngine;

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
    {
        UIWidget[] widgets = considerChildren
            ? content.GetComponentsInChildren<UIWidget>(considerInactive)
            : content.GetComponents<UIWidget>();
        var b = new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.gameObject.activeInHierarchy) continue;
            Vector2 offset = PivotOffset(w.pivot);
            float left = -offset.x * w.width, bottom = -offset.y * w.height;
            Vector3[] corners =
            {
                new Vector3(left, bottom, 0f),
                new Vector3(left + w.width, bottom + w.height, 0f)
            };
            foreach (Vector3 c in corners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
                if (!any) b = new Bounds(p, Vector3.zero);
                else b.Encapsulate(p);
                any = true;
            }
        }
        return b;
    }

    // Where the pivot sits in the widget, from its bottom left corner (0,0) to its top right (1,1).
    static Vector2 PivotOffset(UIWidget.Pivot pivot)
    {
        if (pivot == UIWidget.Pivot.TopLeft) return new Vector2(0f, 1f);
        if (pivot == UIWidget.Pivot.TopRight) return new Vector2(1f, 1f);
        return new Vector2(0.5f, 0.5f);
    }
}
