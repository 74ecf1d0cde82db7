using UnityEngine;

/// <summary>
/// A server button that grows while its server is the one chosen.
/// </summary>
public class ServerButtonController : MonoBehaviour
{
    private const float ENLARGE_SCALE = 1.2f;

    public void SetEnlargeScale()
    {
        transform.localScale = Vector3.one * ENLARGE_SCALE;
    }

    public void SetNormalScale()
    {
        transform.localScale = Vector3.one;
    }
}
