/*
 * Drives one row in a list of players who acted on the user's zone. The constructor finds the
 * row's widgets through the LSharpBehavior and wires two click handlers. Init fills the row from a
 * ShowPlayer and keeps the navigation delegate and the parent MainZonePanelCtr. Clicking the icon
 * opens a friend-info panel from the parent's mTempInfos cache, or requests the data from the
 * server, caches it and then opens it. The zone button passes the player's gp id to the delegate.
 */
using UnityEngine;

namespace Base {
    public class ZonePlayerItemCtr {
        private LSharpBehavior mBehavior;
        private KnapsackIconView mIcon;
        private UILabel mLevelLab;
        private UILabel mNameLab;
        private UILabel mShowActLab;
        private KnapsackIconView mFloewIcon;
        private UILabel mFLowerNum;
		private UILabel mAddValue;
        private GameObject mIconBg;
        private GameObject mGotoBtn;
        private ShowPlayer mPlayer;
        private SystemDelegate.StringDelegate mGoToZoneDel;
        private MainZonePanelCtr mParentCtr;

        public ZonePlayerItemCtr(LSharpBehavior behavior) {
            this.mBehavior = behavior;
            this.mFLowerNum = this.mBehavior.GetLabel("item_num_label");
            this.mAddValue = this.mBehavior.GetLabel("addValueLab");
            this.mFloewIcon = this.mBehavior.GetCtrl("flower_item_icon").GetComponent<KnapsackIconView>();
            this.mIcon = this.mBehavior.GetCtrl("ItemIcon").GetComponent<KnapsackIconView>();
            this.mLevelLab = this.mBehavior.GetLabel("item_level_label");
            this.mNameLab = this.mBehavior.GetLabel("ItemNameLabel");
            this.mShowActLab = this.mBehavior.GetLabel("ItemActionLab");
            this.mGotoBtn = this.mBehavior.GetCtrl("ItemToZoneBtn");
            // Init must run before the row is clicked, because both handlers read mPlayer and
            // mParentCtr.
            UIEventListener.Get(this.mIcon.gameObject).onClick = OnCreateInfoPanel;
            UIEventListener.Get(this.mGotoBtn).onClick = GoToZone;
        }

        public void Init(ShowPlayer player, SystemDelegate.StringDelegate dele, MainZonePanelCtr parentCtr) {
            this.mParentCtr = parentCtr;
            this.mPlayer = player;
            this.mGoToZoneDel = dele;
            this.mIcon.Refresh(player.GetIcon(), 1, true);
            this.mLevelLab.text = player.GetLevel().ToString();
            this.mNameLab.text = player.GetName();
            // Type 1 is a flower gift. The shown gain is the flower value of the action times the
            // count, so flower 10 with num 3 shows "+30". The flower icon is the item type of that
            // action's first cost item.
            if (player.GetActType() == 1) {
                int addvalue = WarehouseManager.GetInstance().GetFlowerActions()[this.mPlayer.GetActionId()].flower * this.mPlayer.GetNum();
                this.mFloewIcon.Refresh(WarehouseManager.GetInstance().GetFlowerActions()[this.mPlayer.GetActionId()].costinfo.GetCostItems()[0].GetItemType(), 1, true);
                this.mShowActLab.text = LanguageManager.GetInstance().GetText("SendYouFlower");
                this.mFLowerNum.text = player.GetNum().ToString();
                this.mAddValue.text = LanguageManager.GetInstance().GetText("FlowerLab") + ("+" + addvalue);
            } else if (player.GetActType() == 2) {
                this.mShowActLab.text = LanguageManager.GetInstance().GetText("VisitedYourZone");
                this.mAddValue.text = LanguageManager.GetInstance().GetText("PopularityLab") + ("+" + WarehouseManager.GetInstance().GetZoneActions()[this.mPlayer.GetActType()].popularity);
            } else if (player.GetActType() == 3) {
                this.mShowActLab.text = LanguageManager.GetInstance().GetText("ThumbUpForYou");
                this.mAddValue.text = LanguageManager.GetInstance().GetText("PopularityLab") + ("+" + WarehouseManager.GetInstance().GetZoneActions()[this.mPlayer.GetActType()].popularity);
            }
        }

        private void GoToZone(GameObject go) {
            // With no delegate, the button does nothing.
            if (this.mGoToZoneDel != null) {
                this.mGoToZoneDel(this.mPlayer.GetGpid());
            }
        }

        private void OnCreateInfoPanel(GameObject go) {
            // Clicking your own entry opens nothing.
            if (this.mPlayer.GetGpid() == PlayerInfo.GetInstance().GetGpId()) {
                return;
            }
            if (this.mParentCtr.mTempInfos.ContainsKey(this.mPlayer.GetGpid())) {
                FriendInfoPanelController ctr = FriendInfoPanelController.Create(this.mParentCtr.mTempInfos[this.mPlayer.GetGpid()]);
				ctr.mMainzonePanelCtr = mParentCtr;
            } else {
                // Command 28106 asks for the target's info; index and page size are sent as 0.
                // SuccessOpen handles the reply.
                SocketNetCommand cmd = new SocketNetCommand(28106, SuccessOpen, FailOpen);
                cmd.AddField("targetGpId", this.mPlayer.GetGpid());
                cmd.AddField("mbIndex", 0);
                cmd.AddField("mbPageSize", 0);
                SocketManager.GetInstance().Send(cmd);
            }
        }

        /// <summary>
        /// A failed request opens no panel.
        /// </summary>
        private void FailOpen(JsonValue json) {
        }

        /// <summary>
        /// Caches the reply under the gp id before opening the panel, so later clicks on this
        /// player skip the request.
        /// </summary>
        private void SuccessOpen(JsonValue json) {
            FriendInfo info = new FriendInfo(json.Get("targetInfo"));
            this.mParentCtr.mTempInfos[this.mPlayer.GetGpid()] = info;
            FriendInfoPanelController ctr = FriendInfoPanelController.Create(this.mParentCtr.mTempInfos[mPlayer.GetGpid()]);
			ctr.mMainzonePanelCtr = mParentCtr;
        }
    }
}
