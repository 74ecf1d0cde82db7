using UnityEngine;

/// <summary>
/// Keeps the camera's picture at the design aspect: its viewport is letterboxed or pillarboxed in
/// the screen.
/// </summary>
public class CameraFixedAspect : MonoBehaviour
{
    public float aspect = 16f / 9f;

    private void Update()
    {
        float scale = (float)Screen.width / Screen.height / aspect;
        GetComponent<Camera>().rect = scale < 1f
            ? new Rect(0, (1f - scale) / 2f, 1f, scale)
            : new Rect((1f - 1f / scale) / 2f, 0, 1f / scale, 1f);
    }
}
