/*
 * Shows one blocked contact as a list row and asks the server to take that contact off the black
 * list. Create clones the template row under a parent, stores the removal callback and fills the
 * row through Init. A click on the remove button sends the request with the player's own id and
 * the contact's uid. Only the server's answer clears the local entry, hides the row and runs the
 * callback.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A blocked player in the chat settings: head icon, name and level, and a button that takes
    /// the player off the black list.
    /// </summary>
    public class FriendChatBlackItemController
    {
        private LSharpBehavior mBehavior;
        private KnapsackIconView mIcon;
        private UILabel mNameLab;
        private UILabel mLevelLab;
        private FriendInfo mInfo;
        private SystemDelegate.VoidDelegate mOnRemove;

        public FriendChatBlackItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mIcon = mBehavior.GetCtrl("black_item_icon").GetComponent<KnapsackIconView>();
            mNameLab = mBehavior.GetLabel("black_item_name_label");
            mLevelLab = mBehavior.GetLabel("black_item_level_label");
            // Bound once per row. The click reads mInfo when it happens, so Init can refill the
            // row later without binding again.
            UIEventListener.Get(mBehavior.GetCtrl("black_item_remove_btn")).onClick = OnRemove;
        }

        public static FriendChatBlackItemController Create(GameObject preItem, GameObject parent, FriendInfo info, SystemDelegate.VoidDelegate onRemove)
        {
            GameObject go = NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            FriendChatBlackItemController ctrl = BaseBehavior.GetControllerObj<FriendChatBlackItemController>(go);
            // Set before Init, so the row is complete when it is returned. A null onRemove is
            // allowed because OnRemoveSuccess checks it.
            ctrl.mOnRemove = onRemove;
            ctrl.Init(info);
            return ctrl;
        }

        public void Init(FriendInfo info)
        {
            mInfo = info;
            mIcon.Refresh(info.iconId);
            mNameLab.text = info.nickName;
            mLevelLab.text = info.level.ToString();
        }

        public void SetActive(bool active)
        {
            mBehavior.gameObject.SetActive(active);
        }

        private void OnRemove(GameObject go)
        {
            SocketNetCommand cmd = new SocketNetCommand((short)GameProtocol.Protocol.PLAYER_REMOVE_BLACKLIST, OnRemoveSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("targetGpId", mInfo.uid);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnRemoveSuccess(JsonValue json)
        {
            // The local black list changes only in this answer handler, never when the request is
            // sent.
            FriendManager.GetInstance().DeleteBlackListByUid(mInfo.uid);
            // The row is hidden, not destroyed, so its object stays under the parent.
            SetActive(false);
            if (mOnRemove != null)
            {
                mOnRemove();
            }
        }
    }
}
