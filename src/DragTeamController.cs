/*
 * Lets a team or formation item follow the touch and reports its drop target. On release the item
 * is placed once more. A drop on a "grappleEmbattle" surface broadcasts "grapple_team_drag_event"
 * with this item's index and the surface name parsed as an integer. If this item is itself tagged
 * "GuildLandOccupy", it also broadcasts "drag_guild_land_occupy_end". The start callback runs
 * before the first move, and the end callback runs in OnDragDropEnd rather than on release.
 */
using System;
using UnityEngine;

public class DragTeamController : UIDragDropItem
{
    private SystemDelegate.VoidDelegate startCallBack_ = null;
    private SystemDelegate.VoidDelegate endCallBack_ = null;
    private int dragIndex;
    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        SetTransPos();
        // Int32.Parse expects the surface name to be an integer and throws a FormatException if it
        // is not.
        if (surface != null && surface.tag.Equals("grappleEmbattle"))
        {
            EventNotificationCenter.GetInstance().Broadcast<int, int>
                ("grapple_team_drag_event", dragIndex, System.Int32.Parse(surface.name));
        }

        //拖动阵型
        if (tag.Equals("GuildLandOccupy"))
        {
            // Stays -1 when the drop misses another "GuildLandOccupy" surface or hits nothing. The
            // end event is still sent, so listeners can treat -1 as "no target".
            int to = -1;
            if (surface != null && surface.tag.Equals("GuildLandOccupy"))
            {
                to = int.Parse(surface.name);
            }
            EventNotificationCenter.GetInstance().Broadcast<int, int>
              ("drag_guild_land_occupy_end", dragIndex, to);
        }
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        SetTransPos();
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        if (startCallBack_ != null)
        {
            startCallBack_();
        }

        SetTransPos();
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        if (endCallBack_ != null)
        {
            endCallBack_();
        }
    }

    public void SetStartCallBack(SystemDelegate.VoidDelegate callBack)
    {
        startCallBack_ = callBack;
    }

    public void SetEndCallBack(SystemDelegate.VoidDelegate callBack)
    {
        endCallBack_ = callBack;
    }

    /// <summary>
    /// Sets the index that both broadcasts carry as their first argument.
    /// </summary>
    public void SetDragItemId(int id)
    {
        dragIndex = id;
    }

    private void SetTransPos()
    {
        // Keeps the item's z and takes only the screen x and y through the 2D camera.
        Vector3 pos = UIManager.GetInstance().camera2D.ScreenToWorldPoint(new Vector3(mTouch.pos.x, mTouch.pos.y));
        float z = mTrans.position.z;
        pos.z = z;
        mTrans.position = pos;
    }
}
