/*
 * Scales the object uniformly by screen aspect ratio times stdAspectRatio on Start: a 1920x1080
 * screen gives 1.777 * 0.5625 = 1.0.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
    public float stdAspectRatio = (9f/16f);

    private float mScale;

    public void Resize()
    {
        float aspectRatio = Screen.width*1f/Screen.height*1f;

        mScale = aspectRatio*stdAspectRatio;

        transform.localScale = new Vector3(mScale, mScale, mScale);
    }

    public void Start()
    {
        Resize();
    }
}
