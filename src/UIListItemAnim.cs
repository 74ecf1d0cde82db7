using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a grid or table: when it starts, the visible items slide into place one after another from
/// the side dir names, then the finish delegate is called.
/// </summary>
public class UIListItemAnim : MonoBehaviour
{
    private const float DISTANCE = 300f;
    private const float DURATION = 0.2f;
    private const float INTERVAL = 0.05f;

    public direction dir;

    private SystemDelegate.VoidDelegate finishDel_;

    public void SetFinishDel(SystemDelegate.VoidDelegate finishDel)
    {
        finishDel_ = finishDel;
    }

    private IEnumerator Start()
    {
        // The grid lays the items out first.
        yield return null;

        List<Transform> items = new List<Transform>();
        List<Vector3> ends = new List<Vector3>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                items.Add(child);
                ends.Add(child.localPosition);
            }
        }
        Vector3 from = dir == direction.leftToRight ? new Vector3(-DISTANCE, 0, 0) : new Vector3(0, DISTANCE, 0);
        float total = DURATION + INTERVAL * items.Count;
        for (float time = 0; time < total; time += Time.deltaTime)
        {
            for (int i = 0; i < items.Count; i++)
            {
                float t = Mathf.Clamp01((time - INTERVAL * i) / DURATION);
                items[i].localPosition = Vector3.Lerp(ends[i] + from, ends[i], t);
            }
            yield return null;
        }
        for (int i = 0; i < items.Count; i++)
        {
            items[i].localPosition = ends[i];
        }
        if (finishDel_ != null)
        {
            finishDel_();
        }
    }
}
