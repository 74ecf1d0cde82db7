/*
 * Controls one head-icon cell in the picker built by ModifyHeadIconController. Init links the cell
 * to that controller, names the cell by ownership and draws the icon, its cost and whether it
 * starts toggled. Ownership is read from the list the controller shares with all cells. A click
 * writes this cell's id into the controller as the current selection. If the cost is non-zero and
 * the cost label is active, the click asks for confirmation and then sends an unlock request. On
 * success the id is added to the shared list and the cell is redrawn at cost 0.
 */
using UnityEngine;
using System.IO;
namespace Base
{
    public class HeadIconItemController {
        private const string PLAYER_ICON_GRAY = "player_icons_gray_atlas";
        private const string PLAYER_ICON = "player_icons_atlas";

        public GameObject headIcon_;
        public UILabel    costNumLabel_;
        public GameObject iconParent_;

        private ModifyHeadIconController modifyIconC;
        private int                      iconId_;

        public GameObject costIcon_;
        public GameObject selectedIcon_;

        public HeadIconItemController(){}

        private LSharpBehavior behavior_;

        public HeadIconItemController(LSharpBehavior behavior){
            behavior_ = behavior;
            InitItem();
        }

        public void Start(){
        }

        public void Init(GameObject preIconItem, int iconId , ModifyHeadIconController modifyH, int costNum){
            modifyIconC = modifyH;
            // Every cell overwrites onNotify, so the controller ends up calling the handler of the
            // last cell built.
            modifyIconC.onNotify = onGetNotify;
            SortItem(preIconItem, iconId);
            iconId_ = iconId;
            ShowIcon(iconId, costNum);
        }

        private void InitItem(){
            headIcon_ = behavior_.GetCtrl("modify_head_icon_btn");
            costNumLabel_ = behavior_.GetLabel("head_cost_num_label");
            costIcon_ = behavior_.GetCtrl("head_cost_icon_sprite");
            selectedIcon_ = behavior_.GetCtrl("head_selected_icon_sprite");
            iconParent_ = behavior_.GetCtrl("modify_head_icon_parent");

            UIEventListener.Get(behavior_.gameObject).onClick = OnClickHeadIconSelected;
        }

        private int unLockCost;
        private void ShowIcon(int iconId, int cost){
            unLockCost = cost;
            // The cost icon is hidden for free or owned icons, but the label text is still set
            // below.
            if(cost == 0 || modifyIconC.GetHasHeadIcon().Contains(iconId)){
                costIcon_.SetActive(false);
            }
            costNumLabel_.text = cost.ToString();
            // The cell of the player's current icon starts checked in its toggle group.
            if(iconId == PlayerInfo.GetInstance().GetIcon()){
                behavior_.gameObject.GetComponent<UIToggle>().startsActive=true;
            }

            // Passing true to GetAtlas returns the coloured atlas, so owned icons are drawn in
            // colour and the rest in gray.
            if(modifyIconC.GetHasHeadIcon().Contains(iconId)){
                NGUIUtility.SetAtlas(GetAtlas(true), headIcon_.transform, iconId.ToString());
            }else{
                NGUIUtility.SetAtlas(GetAtlas(false), headIcon_.transform, iconId.ToString());
            }
            var view = iconParent_.GetComponent<KnapsackIconView>();
            view.Refresh(iconId, 1, true);
        }

        public string GetAtlas(bool isGray) {
            return isGray ? PLAYER_ICON : PLAYER_ICON_GRAY;
        }

        public void OnClickHeadIconSelected(GameObject go){
            // The selection is stored before anything else so that confirmBtn sends this cell's
            // id.
            modifyIconC.SetIconId(iconId_);

            if (unLockCost != 0 && costNumLabel_.gameObject.active)
            {
                ConfirmDlg.CreateConfirm(confirmBtn, null, LanguageManager.GetInstance().GetText("confirm_buy_head"));
            }
            else {
                // Taken together, these two checks show the marker only for an owned icon that is
                // not already the current one; a locked icon never keeps it.
                if (PlayerInfo.GetInstance().GetIcon() != iconId_)
                {
                    selectedIcon_.SetActive(true);
                }

                if (!modifyIconC.GetHasHeadIcon().Contains(iconId_))
                {
                    selectedIcon_.SetActive(false);
                }
            }
        }


        void onGetNotify(){
            WeakTipController.Create(LanguageManager.GetInstance().GetText("head_modify_fail"), true);
        }

        void confirmBtn(GameObject go)
        {
            // The icon sent is read back from the controller, which the preceding click set to
            // this cell's id.
            var cmd = new SocketNetCommand((short)20005, unlockSuccess, unlockFail);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("icon", modifyIconC.GetIconId());
            SocketManager.GetInstance().Send(cmd);
        }

        void unlockSuccess(JsonValue  jsonData)
        {
            RewardInfo rewardInfo = new RewardInfo(jsonData);
            RewardManager.GetInstance().ProcessCurrency(rewardInfo, false, false);

            WeakTipController.Create(LanguageManager.GetInstance().GetText("buy_head_success"), true);

            // Adding the id to the shared list makes every later ownership check see it. Redrawing
            // with cost 0 also resets unLockCost, so further clicks skip the purchase prompt.
            modifyIconC.GetHasHeadIcon().Add(iconId_);
            ShowIcon(iconId_, 0);
        }

        void unlockFail(JsonValue jsonData)
        {
        }

        /// <summary>
        /// Owned cells are named "a" and the others "b", so any name-ordered layout puts owned
        /// icons first.
        /// </summary>
        private void SortItem(GameObject item, int id_){
            if(modifyIconC.GetHasHeadIcon().Contains(id_)){
                behavior_.gameObject.name = "a";
            }else{
                behavior_.gameObject.name = "b";
            }
        }

    }
}
