/*
 * Moves a dragged item so it follows the touch point, then reports where it was dropped. Start
 * fires the start callback and then the index callback, and each drag step re-places the item. On
 * release the item is placed one last time and the end callback runs. A drop on a surface other
 * than a "grappleEmbattle" one then broadcasts "grapple_embattle_refresh" with the item id, the
 * target slot and the drag index.
 */
using System;
using UnityEngine;

public class DragDropItemController : UIDragDropItem
{
    /// <summary>
    /// Optional hooks set by the Set* methods; each one is checked for null before it is called.
    /// </summary>
    private SystemDelegate.VoidDelegate startCallBack_ = null;
    private SystemDelegate.VoidDelegate dragIndexCallBack = null;
    private SystemDelegate.VoidDelegate endCallBack_ = null;
    /// <summary>
    /// Both values stay -1 until SetDragItemId or SetDragIndex is called, and are sent as they
    /// stand in the refresh broadcast.
    /// </summary>
    private int DragId = -1;
    private int dragIndex = -1;

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        SetTransPos();

        if (endCallBack_ != null)
        {
            endCallBack_();
        }

        if (surface != null)
        {

            // Dropping on an embattle-tagged surface ends the release here, so no refresh
            // broadcast is sent.
            if (surface.tag.Equals("grappleEmbattle"))
            {
                return;
            }

            int to = -1;

            // list_container means dropped back into the list, so to stays -1. A name that does
            // not parse is ignored and sends no refresh.
            if (!surface.name.Equals("list_container"))
            {
                if (!int.TryParse(surface.name, out to))
                {
                    return;
                }
            }

            // A null surface skips this broadcast. Dropping on a surface named "3" sends to = 3.
            EventNotificationCenter.GetInstance().Broadcast<int, int,int>("grapple_embattle_refresh", DragId, to,dragIndex);
        }
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        if (startCallBack_ != null)
        {
            startCallBack_();
        }

        if (dragIndexCallBack != null)
        {
            dragIndexCallBack();
        }

        SetTransPos();
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        SetTransPos();
    }

    public void SetStartCallBack(SystemDelegate.VoidDelegate callBack)
    {
        startCallBack_ = callBack;
    }

    public void SetDragIndexCallBack(SystemDelegate.VoidDelegate callBack)
    {
        dragIndexCallBack = callBack;
    }

    public void SetEndCallBack(SystemDelegate.VoidDelegate callBack)
    {
        endCallBack_ = callBack;
    }

    public void SetDragItemId(int id)
    {
        DragId = id;
    }

    private void SetTransPos()
    {
        // Converts the touch's screen position with the 2D UI camera and keeps the item's own z,
        // so only x and y follow the finger.
        Vector3 pos = UIManager.GetInstance().camera2D.ScreenToWorldPoint(new Vector3(mTouch.pos.x, mTouch.pos.y));
        float z = mTrans.position.z;
        pos.z = z;
        mTrans.position = pos;
    }

    public void SetDragIndex(int index)
    {
        dragIndex = index;
    }
}
