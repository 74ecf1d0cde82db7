// Engine stand-in: UnityEngine.Physics, Ray, RaycastHit, LayerMask and the colliders (no physics runs).
using System.Collections.Generic;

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
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // there are no physics shapes in the stand-in, so rays hit nothing
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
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
    }

    public class BoxCollider : Collider
    {
        public BoxCollider() { size = Vector3.one; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }
}
