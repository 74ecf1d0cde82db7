/*
 * Shows one equipment piece by uid together with the whole equipment bag, and sends put-on,
 * take-off and upgrade requests to the server. Each reply callback updates HeroManager and then
 * calls Refresh, which rebuilds both the piece view and the bag grid, so the panel changes only
 * after the server answers. Create stores the role id and uid before the first Refresh. A put-on
 * switches the shown uid to the piece just worn. PutOn is static and can be called without an open
 * panel.
 */
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The equipment panel of one eidolon or the hero, opened on the piece with the given uid (empty
    /// uid: no piece chosen): the piece's name, level and star, taking it off the role that wears it
    /// and upgrading it for its next level's cost (HeroEquipmentUpgradeConfig); and the pieces of the
    /// bag, each put on this role within its level limit. The server answers each change.
    /// </summary>
    public class EquipTrainController
    {
        private const string GUI_PATH = "EquipTrainPanel";
        // The equipment's commands (chosen; the first commit names none).
        private const short PUT_ON_CMD = 21131;
        private const short TAKE_OFF_CMD = 21132;
        private const short UPGRADE_CMD = 21133;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private GameObject mPieceObj;
        private GameObject mOffBtn;
        private UILabel mCostLabel;
        private UIGrid mBagGrid;
        private GameObject mBagItem;
        private int mEidolonId;
        private string mEquipUid;

        public EquipTrainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mPieceObj = mBehavior.GetCtrl("equip_piece_obj");
            mOffBtn = mBehavior.GetCtrl("equip_off_btn");
            mCostLabel = mBehavior.GetLabel("equip_cost_label");
            mBagGrid = mBehavior.GetGrid("equip_bag_grid");
            mBagItem = mBehavior.GetCtrl("equip_bag_item");
            mBagItem.SetActive(false);
            mBehavior.GetLabel("equip_off_btn_label").text = LanguageManager.GetInstance().GetText("equip_off_btn_label");
            mBehavior.GetLabel("equip_upgrade_btn_label").text = LanguageManager.GetInstance().GetText("equip_upgrade_btn_label");
            UIEventListener.Get(mOffBtn).onClick = OnTakeOff;
            UIEventListener.Get(mBehavior.GetCtrl("equip_upgrade_btn")).onClick = OnUpgrade;
            UIEventListener.Get(mBehavior.GetCtrl("equip_close_btn")).onClick = OnClose;
        }

        public static EquipTrainController Create(int eidolonId, string equipUid)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            EquipTrainController controller = BaseBehavior.GetControllerObj<EquipTrainController>(go);
            controller.mEidolonId = eidolonId;
            controller.mEquipUid = equipUid;
            controller.Refresh();
            return controller;
        }

        private void Refresh()
        {
            HeroEquipmentInfo info = HeroManager.GetInstance().GetHeroInfoById(mEquipUid);
            // With no info for mEquipUid the piece view is hidden, and its labels, take-off button
            // and cost are left as they were.
            mPieceObj.SetActive(info != null);
            if (info != null)
            {
                mBehavior.GetLabel("equip_name_label").text = info.GetName();
                mBehavior.GetLabel("equip_level_label").text = "+" + info.GetUpgradeLevel();
                mBehavior.GetLabel("equip_star_label").text = BJUtility.CreateStar(info.GetStar());
                // The take-off button shows only when FindRoleByEquip returns a role; a result of
                // 0 hides it.
                mOffBtn.SetActive(HeroManager.GetInstance().FindRoleByEquip(mEquipUid) != 0);
                // The cost shown is for the next level: a +3 piece shows what +4 costs. Without a
                // config for that level the cost label stays empty.
                HeroEquipmentUpgradeConfig next = HeroManager.GetInstance().GetUpgradeConfigByLvKey(info.GetEquipmentId(), info.GetUpgradeLevel() + 1);
                mCostLabel.text = string.Empty;
                if (next != null)
                {
                    string cost = string.Empty;
                    foreach (KnapsackItem item in next.GetCostInfo().GetCostItems())
                    {
                        // Each cost item adds a space, its amount, a space and its item name, so
                        // the string starts with a space and lists the items in config order.
                        cost += " " + item.GetOffset() + " " + GlobalConfig.GetKnapsackName(item.GetItemType());
                    }
                    // The language text equip_upgrade_cost_label is used as a format string with
                    // the cost list as its argument.
                    mCostLabel.text = string.Format(LanguageManager.GetInstance().GetText("equip_upgrade_cost_label"), cost);
                }
            }
            mBagGrid.gameObject.PurgeChildren(true);
            // One row per entry of GetHeroEquipmentData, labelled with the piece's name and " +"
            // and its level.
            foreach (HeroEquipmentInfo piece in HeroManager.GetInstance().GetHeroEquipmentData().Values)
            {
                GameObject go = NGUITools.AddChild(mBagGrid.gameObject, mBagItem);
                go.SetActive(true);
                // The piece's uid is kept in the name for the click handler.
                go.name = piece.GetId();
                go.GetComponentInChildren<UILabel>().text = piece.GetName() + " +" + piece.GetUpgradeLevel();
                UIEventListener.Get(go).onClick = OnPutOn;
            }
            mBagGrid.Reposition();
        }

        private void Send(short code, SystemDelegate.NetDelegate onSuccess, string equipId)
        {
            SocketNetCommand cmd = new SocketNetCommand(code, onSuccess);
            cmd.AddField("equipId", equipId);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnPutOn(GameObject go)
        {
            HeroEquipmentInfo piece = HeroManager.GetInstance().GetKnapsackEquipById(go.name);
            // IsCanPutOn is checked on the client; a piece that fails it shows the
            // global_error_1334 tip, and nothing is sent.
            if (!HeroManager.GetInstance().IsCanPutOn(piece))
            {
                Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("global_error_1334"), true);
                return;
            }
            // After the server confirms, the panel switches to the piece just put on.
            PutOn(piece, mEidolonId, () =>
            {
                mEquipUid = piece.GetId();
                Refresh();
            });
        }

        /// <summary>
        /// Puts the bag's piece on the role once the server has: also the lineup's one-key dress.
        /// </summary>
        public static void PutOn(HeroEquipmentInfo piece, int roleId, System.Action done)
        {
            // HeroManager is updated only in the reply, with the piece and role captured when
            // sending; done runs after that update.
            SocketNetCommand cmd = new SocketNetCommand(PUT_ON_CMD, (JsonValue json) =>
            {
                HeroManager.GetInstance().PutOnEquipment(piece, roleId);
                // done is called without a null check, so callers must pass an action.
                done();
            });
            cmd.AddField("equipId", piece.GetId());
            cmd.AddField("roleId", roleId);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnTakeOff(GameObject go)
        {
            // info is captured before sending and handed to GetOffEquipByFrom when the reply
            // arrives.
            HeroEquipmentInfo info = HeroManager.GetInstance().GetHeroInfoById(mEquipUid);
            Send(TAKE_OFF_CMD, (JsonValue json) =>
            {
                HeroManager.GetInstance().GetOffEquipByFrom(info);
                Refresh();
            }, mEquipUid);
        }

        private void OnUpgrade(GameObject go)
        {
            HeroEquipmentInfo info = HeroManager.GetInstance().GetHeroInfoById(mEquipUid);
            // Without a config for the next level, the global_error_1331 tip is shown and no
            // request goes out.
            if (HeroManager.GetInstance().GetUpgradeConfigByLvKey(info.GetEquipmentId(), info.GetUpgradeLevel() + 1) == null)
            {
                Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("global_error_1331"), true);
                return;
            }
            Send(UPGRADE_CMD, (JsonValue json) =>
            {
                // The reply's currency is applied first. Then the piece is replaced by the one
                // built from "heroEquipment", and the panel is rebuilt.
                RewardManager.GetInstance().ProcessCurrency(json, false, false);
                HeroManager.GetInstance().ChangeEquipmentProp(new HeroEquipmentInfo(json.Get("heroEquipment")));
                Refresh();
            }, mEquipUid);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
