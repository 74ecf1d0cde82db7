using UnityEngine;

/// <summary>
/// Destroys its object delay seconds after it is enabled; disabled, it does nothing.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float delay = 2f;
    private float mEnableTime;

    private void OnEnable()
    {
        mEnableTime = Time.time;
    }

    private void Update()
    {
        if (Time.time - mEnableTime >= delay)
        {
            Destroy(gameObject);
        }
    }
}
