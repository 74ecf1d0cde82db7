// Stand-in for NGUI's UICamera: the camera and drag handlers callers set; no input is read.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static Camera currentCamera;
    public static VectorDelegate onDrag;
}
