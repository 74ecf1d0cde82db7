using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The equipment panel of one eidolon, opened on the piece with the given uid (empty: no piece
    /// chosen yet).
    /// </summary>
    public class EquipTrainController
    {
        private const string GUI_PATH = "EquipTrainPanel";

        private LSharpBehavior mBehavior;
        private int mEidolonId;
        private string mEquipUid;

        public EquipTrainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static EquipTrainController Create(int eidolonId, string equipUid)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            EquipTrainController controller = BaseBehavior.GetControllerObj<EquipTrainController>(go);
            controller.mEidolonId = eidolonId;
            controller.mEquipUid = equipUid;
            return controller;
        }
    }
}
