using UnityEngine;

/// <summary>
/// Makes fish groups from the scene's group prefabs, each carrying a FishGroup with its fish id.
/// </summary>
public class FishGroupManager : MonoBehaviour
{
    public FishGroup[] preGroups = new FishGroup[0];

    /// <summary>
    /// A copy of the group prefab for the fish id, or of the first prefab when none matches.
    /// </summary>
    public GameObject GetGroup(int fishId)
    {
        FishGroup pre = preGroups[0];
        foreach (FishGroup g in preGroups)
        {
            if (g.fishId_ == fishId)
            {
                pre = g;
                break;
            }
        }
        GameObject obj = Instantiate(pre.gameObject);
        obj.SetActive(true);
        return obj;
    }
}
