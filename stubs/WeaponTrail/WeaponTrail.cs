// Stand-in for the WeaponTrail plug-in (a trail behind a swung weapon).
using UnityEngine;

// StartTrail sets the time it runs to; nothing is drawn.
public class WeaponTrail : MonoBehaviour
{
    public float time;

    public void StartTrail(float timeToTweenTo, float fadeInTime)
    {
        time = timeToTweenTo;
    }

    public void Itterate(float itterateTime)
    {
    }

    public void UpdateTrail(float currentTime, float deltaTime)
    {
    }
}
