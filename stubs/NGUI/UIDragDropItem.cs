// Stand-in for NGUI's UIDragDropItem.
using UnityEngine;

// The drag messages (OnDragStart, OnDrag, OnDragEnd) call the overridable steps; the release
// surface is the object under the touch (UICamera.hoveredObject).
public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    protected UICamera.MouseOrTouch mTouch = new UICamera.MouseOrTouch();

    protected void Awake()
    {
        mTrans = transform;
    }

    protected void OnDragStart()
    {
        OnDragDropStart();
    }

    protected void OnDrag(Vector2 delta)
    {
        mTouch.pos += delta;
        OnDragDropMove(delta);
    }

    protected void OnDragEnd()
    {
        OnDragDropRelease(UICamera.hoveredObject);
        OnDragDropEnd();
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }

    protected virtual void OnDragDropEnd()
    {
    }
}
