using UnityEngine;

/// <summary>
/// The swim paths of a fishing scene: each path is an object whose children are its points.
/// </summary>
public class FishPathManager : MonoBehaviour
{
    public Transform[] paths = new Transform[0];

    /// <summary>
    /// The points of a path picked at random, in child order.
    /// </summary>
    public Vector3[] GetPath()
    {
        Transform path = paths[Random.Range(0, paths.Length)];
        Vector3[] points = new Vector3[path.childCount];
        for (int i = 0; i < points.Length; i++)
            points[i] = path.GetChild(i).position;
        return points;
    }
}
