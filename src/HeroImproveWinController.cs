/*
 * Shows the end panel of a won star-promotion battle. Create instantiates it and keeps the
 * battle's scene handler on the controller.
 */
using UnityEngine;

namespace BattleUI
{
    /// <summary>
    /// The end panel of a won star promotion battle; its confirm button goes back to the advance UI.
    /// </summary>
    public class HeroImproveWinController
    {
        private const string PANEL_NAME = "HeroImproveWinPanel";

        private LSharpBehavior mBehavior;
        private HeroImproveBattleSceneHandler mHandler;

        public HeroImproveWinController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
        }

        public static HeroImproveWinController Create(HeroImproveBattleSceneHandler handler)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            HeroImproveWinController ctrl = go.GetControllerObj<HeroImproveWinController>();
            // Set after the controller is made, since the constructor only gets the behavior.
            ctrl.mHandler = handler;
            return ctrl;
        }

        private void OnConfirm(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
            // The panel is ended before BackAdvanceUI is called.
            HeroImproveBattleSceneHandler.BackAdvanceUI();
        }
    }
}
