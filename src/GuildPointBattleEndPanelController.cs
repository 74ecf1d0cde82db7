using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// The end panel of a guild point battle: won or lost; its confirm button leaves the battle the
	/// way the handler's quit does.
	/// </summary>
	public class GuildPointBattleEndPanelController
	{
		private const string PANEL_NAME = "GuildPointBattleEndPanel";

		private LSharpBehavior mBehavior;

		public GuildPointBattleEndPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
		}

		public static GuildPointBattleEndPanelController Craete(GuildPointBattleSceneHandler handler, bool isWin)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GuildPointBattleEndPanelController ctrl = go.GetControllerObj<GuildPointBattleEndPanelController>();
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
