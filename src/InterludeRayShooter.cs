using UnityEngine;

/// <summary>
/// Holds the scene's clamp for points picked on the interlude terrain: a hit higher than
/// clampValue.x is pulled down to that height and to z clampValue.y.
/// </summary>
public class InterludeRayShooter : MonoBehaviour
{
    public static Vector2 clampValue;

    public Vector2 clamp;

    void Awake()
    {
        clampValue = clamp;
    }
}
