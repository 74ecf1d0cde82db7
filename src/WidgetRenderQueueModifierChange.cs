using UnityEngine;

/// <summary>
/// On a 3D model shown over a UI background: its renderers draw at the background panel's starting
/// render queue plus queueOffset. With isAlways it follows the panel every frame, else it is set
/// once.
/// </summary>
public class WidgetRenderQueueModifierChange : MonoBehaviour
{
    public UIWidget widget;
    public int queueOffset;
    public bool isAlways = true;

    public static WidgetRenderQueueModifierChange AddIfNull(GameObject go, UIWidget widget, int queueOffset, bool isAlways = true)
    {
        WidgetRenderQueueModifierChange modifier = go.AddComponentIfNull<WidgetRenderQueueModifierChange>();
        modifier.widget = widget;
        modifier.queueOffset = queueOffset;
        modifier.isAlways = isAlways;
        modifier.enabled = true;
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
        if (!isAlways)
        {
            enabled = false;
        }
    }
}
