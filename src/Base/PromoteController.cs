using UnityEngine;

namespace Base
{
    /// <summary>
    /// The promotion panel of one eidolon (stars, runes, talents and rebirth).
    /// </summary>
    public class PromoteController
    {
        private const string GUI_PATH = "PromotePanel";

        private LSharpBehavior mBehavior;
        private int mEidolonId;

        public PromoteController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static PromoteController Create(int eidolonId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            PromoteController controller = BaseBehavior.GetControllerObj<PromoteController>(go);
            controller.mEidolonId = eidolonId;
            return controller;
        }
    }
}
