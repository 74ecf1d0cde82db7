// Engine stand-in: UnityEngine.Bounds.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        Vector3 center_, extents_;

        public Bounds(Vector3 center, Vector3 size) { center_ = center; extents_ = size * 0.5f; }

        public Vector3 center { get { return center_; } set { center_ = value; } }
        public Vector3 size { get { return extents_ * 2f; } set { extents_ = value * 0.5f; } }
        public Vector3 extents { get { return extents_; } set { extents_ = value; } }
        public Vector3 min { get { return center_ - extents_; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return center_ + extents_; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents_ = (max - min) * 0.5f;
            center_ = min + extents_;
        }

        public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
        public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }


        public override string ToString() { return "Center: " + center_ + ", Extents: " + extents_; }
    }
}
