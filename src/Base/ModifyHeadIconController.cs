/*
 * Builds the head-icon picker and sends the player's icon choice to the server. Setup hides the
 * table, then requests the player's unlocked icons with command 20004. When the reply arrives, the
 * owned list is filled and one HeadIconItemController cell is built per config entry, each sorted
 * into a grid by its unlock type. Cells share this controller's owned list and selected id. The
 * confirm button sends command 20006; on success it updates PlayerInfo and closes the panel, and
 * on failure it calls onNotify.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
namespace Base
{
    public class ModifyHeadIconController {
        private const string ICON_CONFIG_PATH = "GameConfigPlayerIcon";

        public GameObject specialHeadItem_;

        public GameObject basicContainer_;
        public GameObject eidolonContainer_;
        public GameObject specialContainer_;
        public GameObject headTable_;
        public GameObject headBtn_;
        public GameObject iconObj_;

        public BJLanguageTextPair headBtnText_;
        public BJLanguageTextPair basicHeadLabelText_;

        public BJLanguageTextPair eidolonHeadLabelText_;
        public BJLanguageTextPair edilonHeadGetLabelText_;

        public BJLanguageTextPair specialHeadLabelText_;
        public BJLanguageTextPair speciaHeadGetLabelText_;

        /// <summary>
        /// Called from modifyFail; each cell assigns it in Init, so the last cell built owns it.
        /// </summary>
        public SystemDelegate.VoidDelegate onNotify;

        /// <summary>
        /// The selected icon id. It stays 0 until a cell is clicked, and OnClickHeadBtn treats 0 as
        /// no selection.
        /// </summary>
        private int iconId;

        /// <summary>
        /// Ids the player owns, shared by reference with every cell; cells add to it after a
        /// successful unlock.
        /// </summary>
        private List<int> hasHeadIcon_ = new List<int>();
        private int costNum;

        private UIComponent root_;
        private LSharpBehavior behavior_;

        public ModifyHeadIconController(LSharpBehavior behavior){
            behavior_ = behavior;
            InitStart();
        }

        public void InitStart(){
            root_ = behavior_.gameObject.GetComponent<UIComponent>();

            specialHeadItem_  = behavior_.GetCtrl("head_special_icon_item");
            basicContainer_   = behavior_.GetCtrl("head_basic_grid");
            eidolonContainer_ = behavior_.GetCtrl("head_eidolon_grid");
            specialContainer_ = behavior_.GetCtrl("head_specil_grid");
            headTable_        = behavior_.GetCtrl("head_wide_table");
            headBtn_          = behavior_.GetCtrl("modify_head_btn");
            headBtnText_      = behavior_.GetTextPair("modify_head_btn_label");
            basicHeadLabelText_ = behavior_.GetTextPair("basic_head_label");
            eidolonHeadLabelText_ = behavior_.GetTextPair("eidolon_head_label");
            edilonHeadGetLabelText_ = behavior_.GetTextPair("eidolon_head_get_label");
            specialHeadLabelText_ = behavior_.GetTextPair("special_head_label");
            speciaHeadGetLabelText_ = behavior_.GetTextPair("special_head_get_label");

            UIEventListener.Get(headBtn_).onClick = OnClickHeadBtn;

            iconObj_ = behavior_.GetCtrl("icon_obj");

            // The icons and the table stay hidden until the owned list arrives and InitIcon builds
            // the cells.
            iconObj_.SetActive(false);
            headTable_.SetActive(false);


            OpenAniFinish();
        }

        /**
         * 页面打开以后
         * */
        public void OpenAniFinish(){
            LoadIcon();

        }

        private void RefreshText()
        {
            basicHeadLabelText_.Refresh();
            eidolonHeadLabelText_.Refresh();
            edilonHeadGetLabelText_.Refresh();
            specialHeadLabelText_.Refresh();
            speciaHeadGetLabelText_.Refresh();
            headBtnText_.Refresh();
        }

        /*
         * 初始化表格
         */
        private void InitIcon(){
            RefreshText();

            iconObj_.SetActive(true);
            headTable_.SetActive(true);

            // Every entry in the root array becomes one cell. Entries whose unlock type is not one
            // of the three cases below are skipped.
            var config = BJUtility.LoadJsonConfig(ICON_CONFIG_PATH).Get("root");
            for(int i = 0; i < config.GetLength(); i++){
                // For item-unlocked icons, the cost is the num field of the first element of the
                // entry's values JSON. It is used in the same iteration, so each priced cell gets
                // its own cost, while the other cases pass 0.
                if(config.Get(i).Get("unlockType").GetInt() == (int)Icon.UnlockType.UNLOCK_TYPE_ITEM){
                    var value = JsonUtility.ToObjectFromJS(config.Get(i).Get("values").GetString());
                    costNum = value.Get(0).Get("num").GetInt();
                }
                int id_ = config.Get(i).Get("icon").GetInt();
                switch(config.Get(i).Get("unlockType").GetInt()){
                case (int)Icon.UnlockType.UNLOCK_TYPE_INIT:
                    CreateHeadItem(basicContainer_, specialHeadItem_, id_, 0);
                    break;
                case (int)Icon.UnlockType.UNLOCK_TYPE_CARD:
                    CreateHeadItem(eidolonContainer_, specialHeadItem_, id_, 0);
                    break;
                case (int)Icon.UnlockType.UNLOCK_TYPE_ITEM:
                    CreateHeadItem(specialContainer_, specialHeadItem_, id_, costNum);
                    break;
                }
            }

            // Marks the grids and the table for repositioning now that the cells exist.
            RefreshGrid();

            var anim = BJUtility.AddComponentIfNull<UIListItemAnim>(headTable_);
            anim.dir = direction.upToDown;
        }
        /// <summary>
        /// The type parameter carries the icon id. The template is cloned under the grid with its
        /// scale reset, because reparenting may change the clone's scale.
        /// </summary>
        private void CreateHeadItem(GameObject grid, GameObject headItem, int type, int num){
            GameObject obj = UnityEngine.Object.Instantiate(headItem) as GameObject;
            obj.transform.parent = grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);

            // The cell's controller is fetched from the clone and initialised with this controller
            // as its owner.
            HeadIconItemController headC = BaseBehavior.GetControllerObj<HeadIconItemController>(obj);
            headC.Init(headItem, type, this, num);
        }

        private  void LoadIcon(){
            var cmd = new SocketNetCommand((short)20004, GetIconSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            SocketManager.GetInstance().Send(cmd);
        }

        void GetIconSuccess(JsonValue jsonData)
        {
            // Ids are appended without clearing, which is why OnClose empties the list.
            for (int i = 0; i < jsonData.Get("unlockIcons").GetLength(); i++)
            {
                hasHeadIcon_.Add(jsonData.Get("unlockIcons").Get(i).GetInt());
            }
            InitIcon();
        }

        public void SetIconId(int id_){
            iconId = id_;
        }

        public int GetIconId(){
            return iconId;
        }

        public List<int> GetHasHeadIcon(){
            return hasHeadIcon_;
        }

        public void OnClose()
        {
            // Empties the shared owned list before ending the panel.
            hasHeadIcon_.Clear();
            root_.End();
        }

        public void RefreshGrid(){
            basicContainer_.GetComponent<UIGrid>().repositionNow = true;
            eidolonContainer_.GetComponent<UIGrid>().repositionNow = true;
            specialContainer_.GetComponent<UIGrid>().repositionNow = true;
            headTable_.GetComponent<UITable>().repositionNow = true;
        }

        public void OnClickHeadBtn(GameObject go)
        {
            // A request is sent only for a real selection that differs from the current icon.
            // Otherwise the panel shows a tip and closes.
            if(GetIconId() != 0 && PlayerInfo.GetInstance().GetIcon() != GetIconId()){
                ModifyHeadAndExit();
            }else{
                WeakTipController.Create(LanguageManager.GetInstance().GetText("select_head"), true);
                OnClose();
            }
        }

        private void ModifyHeadAndExit()
        {
            var cmd = new SocketNetCommand((short)20006, ModifySuccess, modifyFail);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("icon", GetIconId());
            SocketManager.GetInstance().Send(cmd);
        }

        void ModifySuccess(JsonValue jsonData)
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("head_modify_success"), true);
            // HeadController's DoUpdate notices the new icon id on its next frame and redraws the
            // profile icon.
            PlayerInfo.GetInstance().SetIcon(GetIconId());
            OnClose();
        }

        void modifyFail(JsonValue jsonData)
        {
            // The callback is optional; without one, the failure is silent.
            if (onNotify != null)
            {
                onNotify();
            }
        }

    }
}
