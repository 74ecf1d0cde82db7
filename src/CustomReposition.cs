using UnityEngine;

/// <summary>
/// Lays out the active children of its object in a row from the top-right corner leftwards,
/// cellWidth apart, in child order.
/// </summary>
public class CustomReposition : MonoBehaviour
{
    public float cellWidth = 100f;

    public void MyRepositionFuncTopRight()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(-index * cellWidth, 0f, child.localPosition.z);
            index++;
        }
    }
}
