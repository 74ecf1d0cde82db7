/*
 * Scene-wide singleton that shows tips one at a time from two separate queues. The TipImpl loop
 * runs coroutine tips and waits on each until its coroutine ends. ReadTipWrap starts callback
 * tips, and the next one starts only when the current one invokes the callback it was given. Both
 * queues are emptied when the "end_scene" event arrives.
 */
using System;
using UnityEngine;

public class TipManager : MonoBehaviour
{
    public float tipInterval = 0.5f;

    public delegate void OnWrapCall(System.Action callback);

    private TipWrap curWarp;

    private static TipManager instance_;

    public static TipManager GetInstance()
    {
        return instance_;
    }

    private System.Collections.Generic.Queue<TipWrap> mCurObjQueue
        = new System.Collections.Generic.Queue<TipWrap>();
    // Wraps started through their callback (OnWrapCall) wait here, apart from TipImpl's coroutine tips.
    private System.Collections.Generic.Queue<TipWrap> mWrapQueue = new System.Collections.Generic.Queue<TipWrap>();

    public void Awake()
    {
        // A second instance only logs an error and then replaces the first.
        if (instance_)
            Debug.LogError("Constructor twice!!!");

        instance_ = this;

        // 进入新场景时提示清除
        EventNotificationCenter.GetInstance().AddListener<HTScene>("end_scene", StopTip);

        StartCoroutine(TipImpl());
    }

    public void OnTip(GameObject tipObj, SystemDelegate.CoDelegate startDel)
    {
        // Tips stay hidden while queued and are activated when their turn comes.
        tipObj.SetActive(false);

        mCurObjQueue.Enqueue(new TipWrap(tipObj, startDel));
    }

    public void OnTip(GameObject tipObj, OnWrapCall startDel)
    {
        tipObj.SetActive(false);

        mWrapQueue.Enqueue(new TipWrap(tipObj, startDel));
        ReadTipWrap();
    }

    public void ReadTipWrap()
    {
        // A wrap still showing starts the next one itself when it calls back.
        if (mWrapQueue.Count == 0 || curWarp != null)
        {
            return;
        }

        if (curWarp == null)
        {
            curWarp = mWrapQueue.Dequeue();
        }

        if (curWarp != null)
        {
            curWarp.go.SetActive(true);
            // If the wrap never invokes NextTipWrap, curWarp stays set and every later wrap waits.
            curWarp.onExecute(NextTipWrap);
        }
    }

    public void NextTipWrap()
    {
        curWarp = null;

        ReadTipWrap();
    }

    System.Collections.IEnumerator TipImpl()
    {
        while (true)
        {
            if (mCurObjQueue.Count > 0)
            {
                TipWrap curObj = mCurObjQueue.Dequeue();

                curObj.go.SetActive(true);

                // Takes at most one tip per pass and waits for its coroutine, so coroutine tips
                // never overlap.
                yield return StartCoroutine(curObj.del());
            }
            else
            {
                yield return 1;
            }
        }
	}

	public void StopTip(HTScene scene)
    {
        // Only queued tips are dropped; a tip already shown, with its running coroutine or
        // curWarp, is left as it is.
        mCurObjQueue.Clear();
        mWrapQueue.Clear();
    }
}
