using UnityEngine;

namespace Base
{
    /// <summary>
    /// The detail panel of an eidolon's properties; a null config shows the hero's.
    /// </summary>
    public class PropDetailPanelController
    {
        private const string GUI_PATH = "PropDetailPanel";

        private LSharpBehavior mBehavior;
        private EidolonConfig mConfig;

        public PropDetailPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static PropDetailPanelController Create(EidolonConfig config)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            PropDetailPanelController controller = BaseBehavior.GetControllerObj<PropDetailPanelController>(go);
            controller.mConfig = config;
            return controller;
        }
    }
}
