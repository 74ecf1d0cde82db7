namespace Elvevex
{
    /// <summary>
    /// A world-map follower: walks after followTarget whenever it is more than FOLLOW_DISTANCE
    /// from the spot behind it.
    /// </summary>
    public class FollowerController : PlayerLocalCtrl
    {
        private const float FOLLOW_DISTANCE = 1f;

        public PlayerLocalCtrl followTarget;

        protected override void UpdateOperate()
        {
            if (followTarget == null)
                return;

            UnityEngine.Vector3 pos = followTarget.GetFollowerMapPos();
            if (UnityEngine.Vector3.Distance(pos, transform.parent.localPosition) > FOLLOW_DISTANCE)
                MovePlayerToTargetPos(pos);
        }
    }
}
