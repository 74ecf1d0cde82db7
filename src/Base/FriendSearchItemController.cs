using UnityEngine;

namespace Base
{
    /// <summary>
    /// A player row of the black list tab: the player's card with one button that takes the
    /// player off the black list.
    /// </summary>
    public class FriendSearchItemController : FriendBaseItemController
    {
        private FriendBlackListTabController mTab;
        private GameObject mRow;

        public FriendSearchItemController(LSharpBehavior behavior) : base(behavior)
        {
        }

        public static FriendSearchItemController Create(GameObject parent, GameObject preItem, FriendBlackListTabController tab, FriendInfo info)
        {
            GameObject go = NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            FriendSearchItemController ctrl = BaseBehavior.GetControllerObj<FriendSearchItemController>(go);
            ctrl.mTab = tab;
            ctrl.mRow = go;
            ctrl.Init(info);
            return ctrl;
        }

        public override void Init(FriendInfo info)
        {
            base.Init(info);
            mRow.SetActive(true);
            firstBtnLabel.text = LanguageManager.GetInstance().GetText("remove_blacklist");
            UIEventListener.Get(firstBtn).onClick = OnRemoveBlackList;
            secondBtn.SetActive(false);
            threeBtn.SetActive(false);
            fourBtn.SetActive(false);
            fiveBtn.SetActive(false);
        }

        private void OnRemoveBlackList(GameObject go)
        {
            SocketNetCommand cmd = new SocketNetCommand((short)GameProtocol.Protocol.PLAYER_REMOVE_BLACKLIST, OnRemoveSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("targetGpId", friendInfo_.uid);
            SocketManager.GetInstance().Send(cmd);
        }

        /// <summary>
        /// The row is hidden, not destroyed: the tab keeps it for the player's uid.
        /// </summary>
        private void OnRemoveSuccess(JsonValue json)
        {
            FriendManager.GetInstance().DeleteBlackListByUid(friendInfo_.uid);
            mRow.SetActive(false);
            mTab.container.repositionNow = true;
        }
    }
}
