/*
 * A map character with an optional follower, a cached Animator, and run and stand animations tied
 * to movement start and end. The follower is destroyed together with this object, or when the
 * follower id is set back to 0.
 */
using UnityEngine;

public class InterludeCharacterController : Interlude3DObjController
{
    public InterludeCharacterController follower;
    public string uniqueId;

    protected Animator _mAnimator;
    private int _followerId;

    public void OnDestroy()
    {
        if (follower != null)
        {
            Destroy(follower.gameObject);
        }
    }

    // 刷新跟随者
    public void RefreshFollower(int followerId)
    {
        // Acts only on a changed id. A nonzero id is recorded only after a follower is created, so
        // while the config switch is off the same id is tried again on the next call.
        if (_followerId != followerId)
        {
            if (followerId != 0 && GlobalConfig.GetInstance().isOpenMainSceneOtherPlayerFollower == 1)
            {
                WorldMapManager.Instance.CreateFollower(followerId, this, 0.5f);
                _followerId = followerId;
            }
            else if(followerId == 0)
            {
                Destroy(follower.gameObject);
                _followerId = followerId;
            }
        }
    }

    public Vector2 GetFollowerMapPos()
    {
        // The point is 100 map units above the character, or 100 below when the point above would
        // pass the clamp height: mapPos (0,50) gives (0,150) or (0,-50).
        var res = mapPos + new Vector2(0, 100f);
        if (WorldMapManager.Instance.bgParent.TransformPoint(res).y > InterludeRayShooter.clampValue.x)
        {
            res = mapPos - new Vector2(0, 100f);
        }

        return res;
    }

    public string GetModelName()
    {
        return gameObject.name;
    }

    public void DoAnim(TBBattleAnimTrigger anim)
    {
        // The enum value's name is used as the trigger name.
        if (GetAnimator() != null)
            GetAnimator().SetTrigger(anim.ToString());
    }

    public Animator GetAnimator()
    {
        if (_mAnimator == null)
        {
            _mAnimator = GetComponent<Animator>();
        }
        return _mAnimator;
    }

    public virtual void ClickFunc()
    {
    }

    protected override void AlwaysRunOnMoveEnd()
    {
        DoAnim(TBBattleAnimTrigger.stand);
    }

    protected override void OnMoveStart()
    {
        DoAnim(TBBattleAnimTrigger.run);
    }
}
