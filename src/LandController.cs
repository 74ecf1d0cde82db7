using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A land of the base scene: its type (the land id of the units on it), the nodes units stand on,
/// indexed by node id, and the grid shown while a unit is placed.
/// </summary>
public class LandController : MonoBehaviour
{
    public string landType;
    public List<GameObject> nodes = new List<GameObject>();
    public GameObject grid;

    /// <summary>
    /// Null for a node id the land does not have.
    /// </summary>
    public GameObject GetNode(int nodeId)
    {
        if (nodeId < 0 || nodeId >= nodes.Count)
        {
            return null;
        }
        return nodes[nodeId];
    }

    public int GetNodeCount()
    {
        return nodes.Count;
    }

    public void ShowGrid(bool val)
    {
        if (grid != null)
        {
            grid.SetActive(val);
        }
    }
}
