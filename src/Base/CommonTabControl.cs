/*
 * Wraps one tab copied from a template. Create copies the template under the parent, activates the
 * copy, and gives it the tab's info and click callback. A click reports the info's id to the
 * callback. SetNotif keeps the info's flag and the red dot's visibility in step. GetToggle returns
 * the toggle on the tab's own object.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A toggle tab copied from a template: a label, a red dot, and a click that reports the tab's
    /// id.
    /// </summary>
    public class CommonTabControl
    {
        private LSharpBehavior mBehavior;
        private UILabel mLabel;
        private GameObject mNotifObj;
        private UIToggle mToggle;

        private CommonTabControlInfo mInfo;
        private SystemDelegate.StringDelegate mClickCallBack;

        public CommonTabControl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mLabel = mBehavior.GetLabel("tabLabel");
            mNotifObj = mBehavior.GetCtrl("tabNotif");
            mToggle = mBehavior.GetComponent<UIToggle>();
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        public static CommonTabControl Create(CommonTabControlInfo info, GameObject preGo, GameObject parent, SystemDelegate.StringDelegate clickCallBack)
        {
            GameObject go = NGUITools.AddChild(parent, preGo);
            // The copy keeps the template's active state, so it is switched on here; an inactive
            // template still gives a visible tab.
            go.SetActive(true);
            CommonTabControl ctrl = BaseBehavior.GetControllerObj<CommonTabControl>(go);
            ctrl.Init(info, clickCallBack);
            return ctrl;
        }

        private void Init(CommonTabControlInfo info, SystemDelegate.StringDelegate clickCallBack)
        {
            mInfo = info;
            mClickCallBack = clickCallBack;
            mLabel.text = info.label;
            SetNotif(info.isNotif);
        }

        private void OnClick(GameObject go)
        {
            if (mClickCallBack != null)
            {
                // With no callback, a click does nothing.
                mClickCallBack(mInfo.id);
            }
        }

        public UIToggle GetToggle()
        {
            return mToggle;
        }

        public void SetNotif(bool isNotif)
        {
            // The flag is written into the stored info and also shown through the dot, so the two
            // agree. Init sets the first state through this same path.
            mInfo.isNotif = isNotif;
            mNotifObj.SetActive(isNotif);
        }
    }
}
