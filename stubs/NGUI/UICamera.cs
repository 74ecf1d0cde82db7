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
    // The object under the touch; a drag is released onto it.
    public static GameObject hoveredObject;
    public static VectorDelegate onDrag;
}
