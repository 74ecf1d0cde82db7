using System.Collections;
using UnityEngine;

/// <summary>
/// Switches between the flicker camera and the normal camera every interval for a while, then
/// leaves the normal camera on and destroys its object.
/// </summary>
public class CameraFlicker : MonoBehaviour
{
    private Camera flickerCamera_;
    private Camera normalCamera_;
    private float interval_;
    private float duration_;

    public static CameraFlicker Create(GameObject go, Camera flickerCamera, Camera normalCamera, float interval, float duration)
    {
        CameraFlicker flicker = go.AddComponent<CameraFlicker>();
        flicker.flickerCamera_ = flickerCamera;
        flicker.normalCamera_ = normalCamera;
        flicker.interval_ = interval;
        flicker.duration_ = duration;
        return flicker;
    }

    public void Execute()
    {
        StartCoroutine(Flicker());
    }

    private IEnumerator Flicker()
    {
        bool isFlicker = true;
        float elapsed = 0f;
        while (elapsed < duration_)
        {
            flickerCamera_.enabled = isFlicker;
            normalCamera_.enabled = !isFlicker;
            isFlicker = !isFlicker;
            yield return new WaitForSeconds(interval_);
            elapsed += interval_;
        }
        flickerCamera_.enabled = false;
        normalCamera_.enabled = true;
        Destroy(gameObject);
    }
}
