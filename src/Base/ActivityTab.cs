/*
 * Create copies the template, names the copy, hooks the panel's click handler to the copy's root,
 * then fills it through Refresh and leaves it unselected. Refresh replaces mData with the new info
 * and shows its translated tab name and red dot. After that, SetNotif and Select change only the
 * red dot and the selection mark.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A tab of the activity panel, copied from the panel's tab template. Its object is named
    /// "activityTab_" + tab id, the panel reads the id back from that name on a click.
    /// </summary>
    public class ActivityTab
    {
        private const string NAME_PREFIX = "activityTab_";

        public ActivityTabInfo mData;

        private LSharpBehavior mBehavior;
        private UILabel mNameLabel;
        private GameObject mNotifObj;
        private GameObject mSelectObj;

        public ActivityTab(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mNameLabel = mBehavior.GetLabel("tabNameLabel");
            mNotifObj = mBehavior.GetCtrl("tabNotif");
            mSelectObj = mBehavior.GetCtrl("tabSelect");
        }

        public static ActivityTab Create(ActivityTabInfo info, GameObject preGo, GameObject parent, UIEventListener.VoidDelegate clickCallBack)
        {
            GameObject go = NGUITools.AddChild(parent, preGo);
            // The id has to be carried in the name because the click callback receives only the
            // clicked object.
            go.name = NAME_PREFIX + info.tabId;
            go.SetActive(true);
            ActivityTab tab = BaseBehavior.GetControllerObj<ActivityTab>(go);
            UIEventListener.Get(go).onClick = clickCallBack;
            tab.Refresh(info);
            tab.Select(false);
            return tab;
        }

        public void Refresh(ActivityTabInfo info)
        {
            mData = info;
            mNameLabel.text = LanguageManager.GetInstance().GetText(info.tabName);
            SetNotif(info.isNotif);
        }

        public void SetNotif(bool isNotif)
        {
            // mData keeps the flag so the shown dot and the stored info agree. Refresh must run
            // first, since it is what sets mData.
            mData.isNotif = isNotif;
            mNotifObj.SetActive(isNotif);
        }

        public void Select(bool isSelect)
        {
            mSelectObj.SetActive(isSelect);
        }

        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }
    }
}
