/*
 * Sends a friend request to one player. Create stores the target's gp id and the caller's success
 * and failure handlers. The OK button sends PLAYER_ADD_FRIEND_REQUEST with the player's own gp id,
 * the target and the typed message. The panel destroys itself right after sending, so the reply
 * reaches only the caller's handlers.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Asks to become a player's friend, with a short greeting; the reply goes to the caller's
    /// handlers.
    /// </summary>
    public class FriendAddPanelController
    {
        private const string GUI_PATH = "FriendAddPanel";

        private LSharpBehavior mBehavior;
        private UIInput mMsgInput;
        private SystemDelegate.NetDelegate mSuccess;
        private SystemDelegate.NetDelegate mFail;
        private string mTargetGpId;

        public FriendAddPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mMsgInput = mBehavior.GetUIInput("friend_add_msg_input");
            UIEventListener.Get(mBehavior.GetCtrl("friend_add_ok_btn")).onClick = OnSend;
            UIEventListener.Get(mBehavior.GetCtrl("friend_add_close_btn")).onClick = OnClose;
        }

        public static FriendAddPanelController Create(SystemDelegate.NetDelegate success, SystemDelegate.NetDelegate fail, string targetGpId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            FriendAddPanelController ctrl = BaseBehavior.GetControllerObj<FriendAddPanelController>(go);
            ctrl.mSuccess = success;
            ctrl.mFail = fail;
            ctrl.mTargetGpId = targetGpId;
            return ctrl;
        }

        private void OnSend(GameObject go)
        {
            SocketNetCommand cmd = new SocketNetCommand((short)GameProtocol.Protocol.PLAYER_ADD_FRIEND_REQUEST, mSuccess, mFail);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("targetGpId", mTargetGpId);
            cmd.AddField("msg", mMsgInput.value);
            SocketManager.GetInstance().Send(cmd);
            // Closing does not wait for the reply. The handlers were handed to the command and are
            // not methods of this object.
            OnClose(go);
        }

        private void OnClose(GameObject go)
        {
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
