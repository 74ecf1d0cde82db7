using UnityEngine;

/// <summary>
/// On an effect shown over a widget: its renderers draw just after the widget's panel, at the
/// panel's starting render queue plus queueOffset.
/// </summary>
public class WidgetRenderQueueModifier : MonoBehaviour
{
    public UIWidget widget;
    public int queueOffset;

    public static WidgetRenderQueueModifier AddIfNull(GameObject go, UIWidget widget, int queueOffset)
    {
        WidgetRenderQueueModifier modifier = go.AddComponentIfNull<WidgetRenderQueueModifier>();
        modifier.widget = widget;
        modifier.queueOffset = queueOffset;
        return modifier;
    }

    private void LateUpdate()
    {
        if (widget == null)
        {
            return;
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(widget.gameObject);
        if (panel == null)
        {
            return;
        }
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.material.renderQueue = panel.startingRenderQueue + queueOffset;
        }
    }
}
