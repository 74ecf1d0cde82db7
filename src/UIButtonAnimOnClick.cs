/*
 * Delays a UIButton's onClick delegates until the click animation has played: they are moved off
 * the button on click, executed after the clip, then put back. The target must carry a UIButton.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonAnimOnClick : UIButtonAnim
{
    private List<EventDelegate> mClickDels
        = new List<EventDelegate>();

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
        if (target.GetComponent<UIButton>().onClick.Count > 0)
        {
            foreach (var del in target.GetComponent<UIButton>().onClick)
            {
                mClickDels.Add(del);
            }

            // A second click during the animation finds the list empty, so the delegates still run
            // only once.
            target.GetComponent<UIButton>().onClick.Clear();
        }
    }

    protected override void TriggerEventAfterAnim()
    {
        if (mClickDels.Count > 0)
        {
            EventDelegate.Execute(mClickDels);

            foreach (var del in mClickDels)
            {
                target.GetComponent<UIButton>().onClick.Add(del);
            }

            mClickDels.Clear();
        }
    }
}
