/*
 * Base for objects on the interlude world map. Each holds a 2D map position and copies it into its
 * local position through WorldMapManager. Movement goes through an InterludeMoveController that
 * MoveTo finds or adds on first use. Subclasses hook in through UpdateOperate, OnMoveStart,
 * AlwaysRunOnMoveEnd and DoNotOperateCheck.
 */
using UnityEngine;

public class Interlude3DObjController : MonoBehaviour
{
    public Vector2 mapPos;
    public float moveCtrlSpeed = 500;
    public bool customActive = false;
    
    protected InterludeMoveController _moveCtrl;

    private bool first = true;
    
    public void Update()
    {
        // Runs before the position sync, so a subclass that changes mapPos here is placed in the
        // same frame.
        this.UpdateOperate();

        // The position is rewritten only on the first frame, while the map camera moves, while
        // this object moves, or once after customActive is set, which is then cleared.
        if (first || (WorldMapManager.Instance != null && WorldMapManager.Instance.isCameraMoving) || this.IsMoving() || customActive)
        {
            transform.localPosition =WorldMapManager.Instance.ExchangeMapPosToCharacterPos(mapPos);
            first = false;
            customActive = false;
        }
    }

    public void MoveToMapPos(Vector2 mapPos, InterludeMoveController.MoveEndFunc moveEnd = null)
    {
        MoveTo(WorldMapManager.Instance.bgParent.TransformPoint(mapPos), moveEnd);
    }

    public void MoveTo(Vector3 worldPos, InterludeMoveController.MoveEndFunc moveEnd = null)
    {

        if (DoNotOperateCheck())
        {
            return;
        }

        // Speed and callbacks are set only when the controller is added here; a controller already
        // on the object keeps its own.
        if (_moveCtrl == null)
        {
            _moveCtrl = GetComponent<InterludeMoveController>();
            if (_moveCtrl == null)
            {
                _moveCtrl = gameObject.AddComponent<InterludeMoveController>();
                _moveCtrl.moveSpeed = moveCtrlSpeed;
                _moveCtrl.onMoveEndOther = AlwaysRunOnMoveEnd;
                _moveCtrl.onMoveStart = OnMoveStart;

            }
        }

        _moveCtrl.DoMove(worldPos, moveEnd);
    }
    
    public void StopMove()
    {
        if (_moveCtrl != null)
        {
            _moveCtrl.StopMove();
        }
    }

    public bool HasMoveEndFunc()
    {
        if (_moveCtrl == null)
            return false;

        return _moveCtrl.onMoveEnd != null;
    }

    /// <summary>
    /// Expects a controller to exist; _moveCtrl stays null until MoveTo has got past its
    /// DoNotOperateCheck.
    /// </summary>
    public void ClearMoveEndFunc()
    {
        _moveCtrl.onMoveEnd = null;
    }

    public bool IsMoving()
    {
        return _moveCtrl != null && _moveCtrl.isMoving;
    }

    public void LookAt(Interlude3DObjController target)
    {
        transform.LookAt(WorldMapManager.Instance.ExchangeMapPosToCharacterPos(target.mapPos));
    }


    protected virtual void UpdateOperate() { } 

    //一直在MoveEndFunc后执行的函数
    protected virtual void AlwaysRunOnMoveEnd() { }

    //MoveStart后执行的函数
    protected virtual void OnMoveStart() { }

    //不能进行操作的判定
    protected virtual bool DoNotOperateCheck()
    {
        return false;
    }
}
