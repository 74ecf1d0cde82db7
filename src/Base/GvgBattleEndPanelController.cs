using UnityEngine;

namespace Base
{
	/// <summary>
	/// The end panel of a guild land battle: won or lost; its confirm button leaves the battle the
	/// way the handler's quit does.
	/// </summary>
	public class GvgBattleEndPanelController
	{
		private const string PANEL_NAME = "GvgBattleEndPanel";

		private LSharpBehavior mBehavior;

		public GvgBattleEndPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
		}

		public static GvgBattleEndPanelController Create(GvgBattleSceneHandler handler, bool isWin)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GvgBattleEndPanelController ctrl = go.GetControllerObj<GvgBattleEndPanelController>();
			ctrl.mBehavior.GetCtrl("win_obj").SetActive(isWin);
			ctrl.mBehavior.GetCtrl("lose_obj").SetActive(!isWin);
			return ctrl;
		}

		private void OnConfirm(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
			BattleHandleManager.GetInstance().OnPauseQuit();
		}
	}
}
