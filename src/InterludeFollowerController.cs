/*
 * A character that stays near another one: while its target moves, it walks toward it and halts
 * FollowDistance short.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterludeFollowerController : InterludeCharacterController
{
    public const float FollowDistance = 100f;
    
    public float followDelayTime = 0.5f;

    public InterludeCharacterController followTarget
    {
        get
        {
            return _followTarget;
        }
        set
        {
            // Unlinks the old target's follower reference before linking this one, so the old
            // target no longer points here.
            if (_followTarget != null)
            {
                _followTarget.follower = null;
            }
            _followTarget = value;
            _followTarget.follower = this;
            transform.LookAt(_followTarget.transform);  // 自动跟随对象
        }
    }

    public InterludeCharacterController _followTarget;
    
    private Queue<Vector2> pathQueue = new Queue<Vector2>();
    private float countTime;
    private Vector2 lastFramePos = new Vector2(0, 500);
    
    protected override void UpdateOperate()
    {
        if (followTarget == null)
        {
            return;
        }

        if (!followTarget.IsMoving())
        {
            return;
        }

        var myPos = mapPos;
        var dir = followTarget.mapPos - myPos;
        // With the target 250 units away, the follower moves 150 toward it and ends 100 away;
        // within 100 it only turns to face the target.
        if (dir.magnitude > FollowDistance)
        {
            MoveToMapPos(myPos + dir.normalized * (dir.magnitude - FollowDistance));
        }
        else
        {
            LookAt(followTarget);
        }
    }
}
