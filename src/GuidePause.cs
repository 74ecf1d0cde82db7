using UnityEngine;

/// <summary>
/// Tells the guide whether a panel is ready: a guide step on the panel waits until IsDone.
/// </summary>
public class GuidePause : MonoBehaviour
{
    public bool IsDone;

    /// <summary>
    /// Marks the object ready or not, adding its GuidePause when it has none.
    /// </summary>
    public static void SetReady(GameObject go, bool isReady)
    {
        GuidePause pause = go.GetComponent<GuidePause>();
        if (pause == null)
        {
            pause = go.AddComponent<GuidePause>();
        }
        pause.IsDone = isReady;
    }
}
