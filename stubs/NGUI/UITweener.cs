// Stand-in for NGUI's UITweener.
using System.Collections.Generic;
using UnityEngine;

// While enabled it counts its duration in unscaled time, then sets the end value (to when played
// forward, from when reversed), turns itself off and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // Run-time state, not copied by Instantiate (as in the engine).
    [System.NonSerialized] bool mForward = true;
    [System.NonSerialized] float mElapsed;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        mForward = forward;
        mElapsed = 0f;
        enabled = true;
    }

    protected void Update()
    {
        mElapsed += Time.unscaledDeltaTime;
        if (mElapsed < duration) return;
        SetValue(mForward ? 1f : 0f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    // Sets the value at factor 0 (from) or 1 (to).
    protected abstract void SetValue(float factor);
}
