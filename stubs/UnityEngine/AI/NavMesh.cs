// Engine stand-in: UnityEngine.AI navigation; agents keep their values and do not move.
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
            set { destination_ = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination_ = target;
            return true;
        }

        public float remainingDistance { get { return Vector3.Distance(transform.position, destination_); } }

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
