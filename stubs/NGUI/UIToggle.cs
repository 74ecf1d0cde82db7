// Stand-in for NGUI's UIToggle.
using System.Collections.Generic;
using UnityEngine;

// A click turns it on, or off when it has no group; turning one of a group on turns the others of
// that group off; each change runs onChange. A value set before Start is kept as startsActive and
// applied by Start.
public class UIToggle : MonoBehaviour
{
    static List<UIToggle> list = new List<UIToggle>();

    public static UIToggle current;

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Run-time state, not copied by Instantiate (as in the engine).
    [System.NonSerialized] bool mIsActive = true;
    [System.NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else Set(value);
        }
    }

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    public void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    protected void OnClick()
    {
        if (enabled) value = group == 0 ? !value : true;
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group && other.value) other.Set(false);
            }
        }
        mIsActive = state;
        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}
