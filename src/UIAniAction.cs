/*
 * Base for timed UI animation steps: Execute waits delayTime, runs the overridable ExecuteImpl
 * only if the object is active in the hierarchy, then marks itself finished and fires onFinish in
 * order. IsFinish is true before the first run and between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAniAction : MonoBehaviour
{
    public float delayTime;
    public float finishTime;

    protected bool isFinish_ = true;

    public List<EventDelegate> onFinish = new List<EventDelegate>();

    public virtual void OnPanelStart()
    {
    }

    public IEnumerator Execute()
    {
        isFinish_ = false;

        yield return new WaitForSeconds(delayTime);

        if (gameObject.activeInHierarchy)
        {
            yield return StartCoroutine(ExecuteImpl());
        }

        isFinish_ = true;

        if (onFinish != null && onFinish.Count > 0)
        {
            for (int i = 0; i < onFinish.Count; i++)
            {
                onFinish[i].Execute();
            }
        }
    }

    public virtual IEnumerator ExecuteImpl()
    {
        yield return 0;
    }

    public virtual bool IsFinish()
    {
        return isFinish_;
    }
}
