/*
 * Plays an AnimationClip on a target when the object receives NGUI's OnClick. Subclasses can act
 * before the clip starts through HandleEvent and after it has run for its length through
 * TriggerEventAfterAnim. Init, called from Start, defaults target to this transform and attaches
 * the clip to the target's Animation, adding that component if absent.
 */
using System.Collections;
using UnityEngine;

public class UIButtonAnim : MonoBehaviour
{
    public Transform target;
    public AnimationClip anim;

    protected const string clipName = "anim";
    protected Animation mAnimation;

    void Start()
    {
        Init();
    }

    protected virtual void Init()
    {
        if (target == null)
        {
            target = gameObject.transform;
        }

        if (anim == null)
        {
            return;
        }

        if (target.GetComponent<Animation>() == null)
        {
            mAnimation = target.gameObject.AddComponent<Animation>();
        }
        else
        {
            mAnimation = target.GetComponent<Animation>();
        }

        mAnimation.AddClip(anim, clipName);
    }

    void OnClick()
    {
        Click();
    }

    protected virtual void Click()
    {
        // Without a clip, neither hook runs.
        if (anim == null)
        {
            return;
        }

        HandleEvent();
        StartCoroutine(PlayAnim());
    }

    protected virtual IEnumerator PlayAnim()
    {
        if (mAnimation == null)
        {
            yield break;
        }

        mAnimation.Play(clipName);
        // The wait is the clip's length in scaled seconds.
        yield return new WaitForSeconds(anim.length);

        TriggerEventAfterAnim();
    }

    protected virtual void HandleEvent()
    {
    }

    protected virtual void TriggerEventAfterAnim()
    {
    }
}
