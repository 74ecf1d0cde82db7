/*
 * Pairs a tip GameObject with how to start it: each constructor fills only one of del (coroutine
 * tips) and onExecute (callback tips) and leaves the other null.
 */
using UnityEngine;

public class TipWrap
{
    public GameObject go;

    public SystemDelegate.CoDelegate del;

    public TipManager.OnWrapCall onExecute;

    public TipWrap(GameObject go, SystemDelegate.CoDelegate del)
    {
        this.go = go;

        this.del = del;
    }

    public TipWrap(GameObject go, TipManager.OnWrapCall onExecute)
    {
        this.go = go;

        this.onExecute = onExecute;
    }
}
