// Engine stand-in: UnityEngine.AI navigation. There is no baked mesh: an agent walks a straight line to
// its destination at its speed, turning to face where it goes.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType
    {
        LowQualityObstacleAvoidance = 1,
        HighQualityObstacleAvoidance = 4
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        static readonly List<string> areas_ = new List<string> { "Walkable", "Not Walkable", "Jump" };

        // built-in areas keep their numbers; other names get the next free one
        public static int GetAreaFromName(string areaName)
        {
            int i = areas_.IndexOf(areaName);
            if (i >= 0) return i;
            areas_.Add(areaName);
            return areas_.Count - 1;
        }

        // there is no baked mesh: every point counts as on it
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> walking_ = new List<NavMeshAgent>();
        Vector3 destination_;

        public NavMeshAgent()
        {
            speed = 3.5f;
            radius = 0.5f;
            autoTraverseOffMeshLink = true;
            obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        }

        public float speed { get; set; }
        public float radius { get; set; }
        public bool autoTraverseOffMeshLink { get; set; }
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public bool isOnNavMesh { get { return true; } }

        public Vector3 destination
        {
            get { return destination_; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            destination_ = target;
            if (!walking_.Contains(this)) walking_.Add(this);
            return true;
        }

        // each frame after the scripts' Update, as the engine steps its agents
        internal static void MoveAll(float deltaTime)
        {
            foreach (NavMeshAgent agent in walking_.ToArray())
            {
                if (agent.destroyed_ || agent.gameObject_.destroyed_) { walking_.Remove(agent); continue; }
                if (!agent.live_) continue;
                Transform t = agent.transform;
                Vector3 to = agent.destination_ - t.position;
                if (to.x != 0f || to.z != 0f) t.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z));
                t.position = Vector3.MoveTowards(t.position, agent.destination_, agent.speed * deltaTime);
                if (t.position == agent.destination_) walking_.Remove(agent);
            }
        }

        public float remainingDistance { get { return Vector3.Distance(transform.position, destination_); } }
        // a straight line needs no computing, so no path is ever pending
        public bool pathPending { get { return false; } }

        // with no baked mesh the closest edge is where the agent stands
        public bool FindClosestEdge(out NavMeshHit hit)
        {
            hit = new NavMeshHit { position = transform.position };
            return true;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacle() { size = Vector3.one; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }
}
