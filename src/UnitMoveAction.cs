using UnityEngine;

/// <summary>
/// Moving a placed unit: drags snap it to the nearest node of a land, a click on another unit
/// sends it back, and PutUnit (the end of the move) puts it where it stands when that node is
/// free, or back where it started.
/// </summary>
public class UnitMoveAction : UnitViewAction
{
    // Command that moves a placed unit (build is 21003, remove 21005).
    private const short MOVE_UNIT_COMMAND = 21004;
    // World units moved per screen pixel of drag.
    private const float DRAG_SCALE = 0.05f;

    protected UnitController selectController_;
    protected string starLand_ = string.Empty;
    protected string curLand_ = string.Empty;
    protected int startNode_;
    protected int putNode_;
    protected bool isReady_;
    private Vector3 dragPos_;
    private bool isDraging_;

    public UnitMoveAction()
    {
    }

    public UnitMoveAction(UnitController unit)
    {
        selectController_ = unit;
    }

    public override void OnSelect(UnitController unitController)
    {
        if (selectController_ != unitController)
        {
            BackToStart();
        }
    }

    public override void OnUnSelect()
    {
    }

    public override void OnDraging(DragGesture gesture)
    {
        if (!isDraging_)
        {
            dragPos_ = selectController_.transform.position;
            isDraging_ = true;
        }
        dragPos_ += new Vector3(gesture.DeltaMove.x, 0, gesture.DeltaMove.y) * DRAG_SCALE;
        LandController land;
        int node;
        if (UnitViewManager.GetInstance().FindNearestNode(dragPos_, out land, out node))
        {
            curLand_ = land.landType;
            putNode_ = node;
            selectController_.SetNode(land.GetNode(node).transform.position);
            selectController_.ChangePutState(UnitViewManager.GetInstance().IsNodeFree(curLand_, putNode_, selectController_));
        }
    }

    /// <summary>
    /// Starts at the unit's own land and node.
    /// </summary>
    public override void Ready()
    {
        isReady_ = true;
        UnitInfo info = selectController_.GetUnitInfo();
        if (info != null)
        {
            starLand_ = info.GetLandType();
            curLand_ = starLand_;
            startNode_ = info.GetNodeId();
            putNode_ = startNode_;
        }
        UnitViewManager.GetInstance().DrawGrid();
        UnitViewManager.GetInstance().ShowAllUnitDragBox(selectController_);
    }

    public void PutUnit()
    {
        isDraging_ = false;
        if (selectController_ == null)
        {
            return;
        }
        if (selectController_.GetIsPermitPut())
        {
            OnRequestPutUnit();
        }
        else
        {
            CancleAddUnit();
        }
    }

    /// <summary>
    /// Puts the unit back on the node it started from.
    /// </summary>
    public virtual void CancleAddUnit()
    {
        BackToStart();
    }

    private void BackToStart()
    {
        LandController land = UnitViewManager.GetInstance().GetLandControllerByLandType(starLand_);
        if (land != null && land.GetNode(startNode_) != null)
        {
            selectController_.ClickOtherUnitCanNotPut(land.GetNode(startNode_).transform.position);
        }
        curLand_ = starLand_;
        putNode_ = startNode_;
    }

    protected virtual void OnRequestPutUnit()
    {
        if (curLand_ == starLand_ && putNode_ == startNode_)
        {
            return;
        }
        SocketNetCommand cmd = new SocketNetCommand(UnitViewManager.GetInstance(), MOVE_UNIT_COMMAND, SuccessMove);
        cmd.AddField("id", selectController_.GetUnitId());
        cmd.AddField("landId", curLand_);
        cmd.AddField("nodeId", putNode_);
        SocketManager.GetInstance().Send(cmd);
    }

    private void SuccessMove(JsonValue jsonData)
    {
        UnitManager.GetInstance().SetUnitInfo(new UnitInfo(jsonData.Get("buildingInfo")));
    }
}
