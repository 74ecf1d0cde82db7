/*
 * Create copies a template under the parent, shows the copy, takes its controller and calls Init.
 * Init fills the labels from info and shows the lock mark and the red dot. The constructor binds
 * the widgets and hooks the click on the tab's root object, which hands mInfo.id to the callback
 * set in Init. The title is shown as given, while label1 and label2 are language keys looked up
 * through LanguageManager.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A day tab of the newcomer activity, copied from a template: the day number between its two
    /// labels, a red dot and a lock mark. A click reports the tab's id, locked or not; the window
    /// decides what a locked day does.
    /// </summary>
    public class ActivityNPTabControl
    {
        private LSharpBehavior mBehavior;
        private UILabel mTitleLabel;
        private UILabel mLabel1;
        private UILabel mLabel2;
        private GameObject mNotifObj;
        private GameObject mLockObj;
        private UIToggle mToggle;

        private ActivityNPTabControlInfo mInfo;
        private SystemDelegate.StringDelegate mClickCallBack;

        public ActivityNPTabControl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTitleLabel = mBehavior.GetLabel("tabTitleLabel");
            mLabel1 = mBehavior.GetLabel("tabLabel1");
            mLabel2 = mBehavior.GetLabel("tabLabel2");
            mNotifObj = mBehavior.GetCtrl("tabNotif");
            mLockObj = mBehavior.GetCtrl("tabLock");
            mToggle = mBehavior.GetComponent<UIToggle>();
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        public static ActivityNPTabControl Create(ActivityNPTabControlInfo info, GameObject preGo, GameObject parent, SystemDelegate.StringDelegate clickCallBack)
        {
            GameObject go = NGUITools.AddChild(parent, preGo);
            go.SetActive(true);
            ActivityNPTabControl ctrl = BaseBehavior.GetControllerObj<ActivityNPTabControl>(go);
            ctrl.Init(info, clickCallBack);
            return ctrl;
        }

        private void Init(ActivityNPTabControlInfo info, SystemDelegate.StringDelegate clickCallBack)
        {
            mInfo = info;
            mClickCallBack = clickCallBack;
            mTitleLabel.text = info.title;
            mLabel1.text = LanguageManager.GetInstance().GetText(info.label1);
            mLabel2.text = LanguageManager.GetInstance().GetText(info.label2);
            mLockObj.SetActive(info.isLock);
            SetNotif(info.isNotif);
        }

        private void OnClick(GameObject go)
        {
            // A tab created without a callback ignores clicks.
            if (mClickCallBack != null)
            {
                mClickCallBack(mInfo.id);
            }
        }

        public UIToggle GetToggle()
        {
            return mToggle;
        }

        /// <summary>
        /// Reads the lock flag given at Init, and nothing in this class changes it afterwards.
        /// </summary>
        public bool IsLock()
        {
            return mInfo.isLock;
        }

        public void SetNotif(bool isNotif)
        {
            // The flag is stored as well as shown, which keeps mInfo in step with the red dot.
            mInfo.isNotif = isNotif;
            mNotifObj.SetActive(isNotif);
        }
    }
}
