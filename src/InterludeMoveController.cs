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

        transform.position = Vector3.MoveTowards(transform.position, target_, moveSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target_) > 0.001f)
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
