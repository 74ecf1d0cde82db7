/*
 * Holds back the target's UIEventListener onClick delegate during the click animation, then
 * invokes it with the target and restores it.
 */
using UnityEngine;

public class UIButtonAnimOnEvent : UIButtonAnim
{
    private UIEventListener.VoidDelegate mClickDel;

    void Start()
    {
        Init();
    }

    void OnClick()
    {
        Click();
    }

    protected override void HandleEvent()
    {
        if (target.GetComponent<UIEventListener>() != null)
        {
            if (target.GetComponent<UIEventListener>().onClick != null)
            {
                mClickDel = target.GetComponent<UIEventListener>().onClick;

                // Until TriggerEventAfterAnim restores it, the listener has no onClick, so clicks
                // in between do not reach it.
                UIEventListener.Get(target.gameObject).onClick = null;
            }
        }
    }

    protected override void TriggerEventAfterAnim()
    {
        if (mClickDel != null)
        {
            mClickDel(target.gameObject);

            UIEventListener.Get(target.gameObject).onClick = mClickDel;
            mClickDel = null;
        }
    }
}
