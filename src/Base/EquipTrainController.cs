using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The equipment panel of one eidolon or the hero, opened on the piece with the given uid: the
    /// piece's name, level and star (empty uid: no piece chosen, the labels stay empty).
    /// </summary>
    public class EquipTrainController
    {
        private const string GUI_PATH = "EquipTrainPanel";

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private int mEidolonId;
        private string mEquipUid;

        public EquipTrainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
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
            foreach (HeroEquipmentInfo info in HeroManager.GetInstance().GetEquipmentInfoById(mEidolonId).Values)
            {
                if (info != null && info.GetId() == mEquipUid)
                {
                    mBehavior.GetLabel("equip_name_label").text = info.GetName();
                    mBehavior.GetLabel("equip_level_label").text = "+" + info.GetUpgradeLevel();
                    mBehavior.GetLabel("equip_star_label").text = BJUtility.CreateStar(info.GetStar());
                }
            }
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
