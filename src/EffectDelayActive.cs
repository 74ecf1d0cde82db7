using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps an effect's children hidden for delayTime seconds after it starts, then shows them.
/// </summary>
public class EffectDelayActive : MonoBehaviour
{
    public float delayTime = 0f;

    IEnumerator Start()
    {
        if (delayTime <= 0f)
            yield break;

        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
            t.GetChild(i).gameObject.SetActive(false);
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < t.childCount; i++)
            t.GetChild(i).gameObject.SetActive(true);
    }
}
