/*
 * Plays an AnimationClip on a target object as a UIAniAction step, first collapsing the target to
 * near-zero scale when the panel starts.
 */
using System.Collections;
using UnityEngine;

public class UIAnimationAction : UIAniAction
{
    public GameObject target;
    public AnimationClip anim;
    public float speed = 1;

    private const string clipName = "anim";

    public override void OnPanelStart()
    {
        target.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
    }

    public override IEnumerator ExecuteImpl()
    {
        if (target.GetComponent<Animation>() == null)
        {
            target.AddComponent<Animation>();
        }

        if (anim != null)
        {
            var animation = target.GetComponent<Animation>();
            // The clip is registered under the fixed name "anim" for this run and removed once
            // playback ends; with no clip, the target keeps the scale OnPanelStart gave it.
            animation.AddClip(anim, clipName);

            animation[clipName].speed = speed;

            animation.Play(clipName);

            var panel = target.GetComponent<UIPanel>();

            while (animation.isPlaying)
            {
                yield return 1;

                if (panel != null)
                {
                    // Marking the panel dirty every frame makes NGUI rebuild it while the clip
                    // plays.
                    panel.SetDirty();
                }
            }

            animation.RemoveClip(clipName);
        }
    }
}
