// Engine stand-in: UnityEngine.Physics, Ray, RaycastHit, LayerMask and the colliders. No bodies move:
// rays and triggers test the active box colliders (a ray the turned box, a trigger its bounds).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 origin_, direction_;

        public Ray(Vector3 origin, Vector3 direction)
        {
            origin_ = origin;
            direction_ = direction.normalized;
        }

        public Vector3 origin { get { return origin_; } set { origin_ = value; } }
        public Vector3 direction { get { return direction_; } set { direction_ = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin_ + direction_ * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching_ = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();

        static List<BoxCollider> Active()
        {
            var list = new List<BoxCollider>();
            foreach (GameObject go in Engine.AllActive())
                foreach (Component c in go.components_)
                {
                    var box = c as BoxCollider;
                    if (box != null && box.enabled && !box.destroyed_) list.Add(box);
                }
            return list;
        }

        // the hits along the ray, nearest first
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (BoxCollider box in Active())
            {
                float d;
                if (box.Intersect(ray, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = box });
            }
            // Unity's RaycastAll leaves the order of its results undefined, while this stub sorts
            // them by distance.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        // each frame after Update: OnTriggerEnter(other) on both objects of a pair that has just come to
        // overlap, where one of the two is a trigger
        internal static void RunTriggers()
        {
            // No OnTriggerStay or OnTriggerExit is ever sent here, and neither collider needs a
            // Rigidbody, unlike Unity, where one of the pair must have one.
            List<BoxCollider> all = Active();
            var now = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
            foreach (BoxCollider a in all)
            {
                if (!a.isTrigger) continue;
                foreach (BoxCollider b in all)
                {
                    if (b == a || (b.isTrigger && now.Contains(new KeyValuePair<BoxCollider, BoxCollider>(b, a))) || !a.Overlaps(b)) continue;
                    var pair = new KeyValuePair<BoxCollider, BoxCollider>(a, b);
                    now.Add(pair);
                    if (touching_.Contains(pair) || touching_.Contains(new KeyValuePair<BoxCollider, BoxCollider>(b, a))) continue;
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    if (!b.destroyed_ && !a.destroyed_) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
            }
            touching_ = now;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names_ = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
        };

        // the built-in layers keep their numbers; other names get the next free user layer from 8 on
        public static int NameToLayer(string layerName)
        {
            // An unknown name is registered as a new layer here, whereas Unity returns -1 for a
            // layer name that is not defined.
            int i = names_.IndexOf(layerName);
            if (i >= 0) return i;
            while (names_.Count < 8) names_.Add("");
            if (names_.Count >= 32) return -1;
            names_.Add(layerName);
            return names_.Count - 1;
        }
    }

    public class Collider : Component
    {
        public Collider() { enabled = true; }
        public bool enabled { get; set; }
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public BoxCollider() { size = Vector3.one; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        // the world bounds of the box as its object turns and scales it
        void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))) - c;
                half = Vector3.Max(half, new Vector3(Math.Abs(corner.x), Math.Abs(corner.y), Math.Abs(corner.z)));
            }
            min = c - half;
            max = c + half;
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 min, max, omin, omax;
            Box(out min, out max);
            other.Box(out omin, out omax);
            return min.x <= omax.x && omin.x <= max.x && min.y <= omax.y && omin.y <= max.y && min.z <= omax.z && omin.z <= max.z;
        }

        // the slab test in the box's own space, where the ray keeps its distances
        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            // A ray that starts inside the box gets a hit at distance 0 here, whereas Unity does
            // not report colliders that contain the ray's origin.
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
