/*
 * Fills one chat bubble from a message object and records its height for the code that stacks the
 * bubbles. Create clones the template under the parent and calls RefreshData, which sets the icon,
 * name, text and formatted time. RefreshIcon and RefreshName can also be called alone, when only
 * the speaker's data changes, without touching the text or the height.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// One bubble of the private chat: the speaker's head icon and name, the text and the time of
    /// a message ({"isSend", "time", "txt"}). height is the bubble's height, the text's plus the
    /// name line.
    /// </summary>
    public class FriendChatFriendDialogController
    {
        /// <summary>
        /// Added to the text label's height to make room for the name line; for example, a 50-pixel
        /// text gives a height of 80.
        /// </summary>
        private const int NAME_LINE_HEIGHT = 30;

        public int height;

        private LSharpBehavior mBehavior;
        private KnapsackIconView mIcon;
        private UILabel mNameLab;
        private UILabel mTextLab;
        private UILabel mTimeLab;

        public FriendChatFriendDialogController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mIcon = mBehavior.GetCtrl("dialog_icon").GetComponent<KnapsackIconView>();
            mNameLab = mBehavior.GetLabel("dialog_name_label");
            mTextLab = mBehavior.GetLabel("dialog_text_label");
            mTimeLab = mBehavior.GetLabel("dialog_time_label");
        }

        /// <summary>
        /// Gives callers the bubble's transform so they can place it without reaching mBehavior.
        /// </summary>
        public Transform transform
        {
            get { return mBehavior.transform; }
        }

        public static FriendChatFriendDialogController Create(GameObject preItem, GameObject parent, int icon, string name, JsonValue dialogJson, FriendChatFriendObjRightController owner)
        {
            GameObject go = NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            FriendChatFriendDialogController ctrl = BaseBehavior.GetControllerObj<FriendChatFriendDialogController>(go);
            ctrl.RefreshData(icon, name, dialogJson);
            return ctrl;
        }

        public void RefreshData(int icon, string name, JsonValue dialogJson)
        {
            RefreshIcon(icon);
            RefreshName(name);
            mTextLab.text = dialogJson.Get("txt").GetString();
            // The stored long time is converted by BJUtility.ConvertLongDateTime and shown to the
            // minute, with seconds dropped.
            mTimeLab.text = BJUtility.ConvertLongDateTime(dialogJson.Get("time").GetLong()).ToString("yyyy-MM-dd HH:mm");
            // Computed after the text is assigned, so the bubble height follows the label holding
            // this message.
            height = mTextLab.height + NAME_LINE_HEIGHT;
        }

        public void RefreshIcon(int icon)
        {
            mIcon.Refresh(icon);
        }

        public void RefreshName(string name)
        {
            mNameLab.text = name;
        }

        public void SetActive(bool active)
        {
            mBehavior.gameObject.SetActive(active);
        }
    }
}
