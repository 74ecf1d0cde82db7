// Engine stand-in: Camera (settings and viewport/world math, nothing drawn), GUILayer, FlareLayer, GUI, Gizmos.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Camera()
        {
            orthographicSize = 5f;
            fieldOfView = 60f;
            rect = new Rect(0f, 0f, 1f, 1f);
        }

        public Color backgroundColor { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; }
        public float fieldOfView { get; set; }
        public Rect rect { get; set; }
        /// <summary>
        /// Read-only here, while Unity's aspect can also be set.
        /// </summary>
        public float aspect { get { return pixelWidth / (float)Math.Max(1, pixelHeight); } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

        // viewport (0..1, 0..1, distance along the view) to world, from the camera's position and rotation
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float halfH = orthographic ? orthographicSize : v.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((v.x - 0.5f) * 2f * halfH * aspect, (v.y - 0.5f) * 2f * halfH, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }

        // the ray from the camera through a screen point (pixels from the bottom left)
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
            // Perspective rays start at the camera position here, while Unity starts them on the
            // near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
        }
    }

    public sealed class GUILayer : Behaviour { }

    public sealed class FlareLayer : Behaviour { }

    public static class GUI
    {
        static GUI() { color = Color.white; }
        public static Color color { get; set; }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
