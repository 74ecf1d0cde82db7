// Stand-in for NGUI's SpringPanel.
using UnityEngine;

// When enabled it moves the panel to its target in the next frame, shifting the clip offset by the
// same amount, and turns itself off.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    protected void Update()
    {
        Vector3 before = transform.localPosition;
        transform.localPosition = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = target - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
        enabled = false;
    }
}
