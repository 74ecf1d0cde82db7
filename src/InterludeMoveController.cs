using UnityEngine;

/// <summary>
/// Moves its object in a straight line to a world position at moveSpeed units a second. On
/// arrival onMoveEnd runs once, then onMoveEndOther, which runs after every move.
/// </summary>
public class InterludeMoveController : MonoBehaviour
{
    public delegate void MoveEndFunc();

    public float moveSpeed = 500f;
    public bool isMoving = false;

    public MoveEndFunc onMoveStart;
    public MoveEndFunc onMoveEnd;
    public MoveEndFunc onMoveEndOther;

    private Vector3 target_;

    /// <summary>
    /// A new move replaces the previous one and its end callback.
    /// </summary>
    public void DoMove(Vector3 worldPos, MoveEndFunc moveEnd = null)
    {
        target_ = worldPos;
        onMoveEnd = moveEnd;
        isMoving = true;
        if (onMoveStart != null)
            onMoveStart();
    }

    /// <summary>
    /// Stops where it is; no end callback runs.
    /// </summary>
    public void StopMove()
    {
        isMoving = false;
    }

    void Update()
    {
        if (!isMoving)
            return;

        // A map object is placed from its map position (local to the map's bgParent), so that is
        // what moves; anything else moves its transform.
        Interlude3DObjController mapObj = GetComponent<Interlude3DObjController>();
        Transform bg = mapObj != null && WorldMapManager.Instance != null ? WorldMapManager.Instance.bgParent : null;
        Vector3 pos = Vector3.MoveTowards(bg != null ? bg.TransformPoint(mapObj.mapPos) : transform.position, target_, moveSpeed * Time.deltaTime);
        if (bg != null)
            mapObj.mapPos = bg.InverseTransformPoint(pos);
        else
            transform.position = pos;
        if (Vector3.Distance(pos, target_) > 0.001f)
            return;

        isMoving = false;
        MoveEndFunc end = onMoveEnd;
        onMoveEnd = null;
        if (end != null)
            end();
        if (onMoveEndOther != null)
            onMoveEndOther();
    }
}
