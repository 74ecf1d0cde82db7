/*
 * Shows the lost-battle end panel; Create instantiates it and the caller may set what runs on
 * confirm.
 */
using System;
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// The end panel of a lost battle; its confirm button leaves the battle.
	/// </summary>
	public class DungeonBattleLoseEndController
	{
		private const string PANEL_NAME = "DungeonBattleLoseEndPanel";

		private LSharpBehavior mBehavior;
		private Action mConfirmDele;

		public DungeonBattleLoseEndController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
		}

		public static DungeonBattleLoseEndController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			return go.GetControllerObj<DungeonBattleLoseEndController>();
		}

		public void AddConfirmDele(Action dele)
		{
			// Replaces any earlier delegate; only one is kept.
			mConfirmDele = dele;
		}

		private void OnConfirm(GameObject go)
		{
			// The panel is ended before the delegate runs; with no delegate set, confirm only
			// closes it.
			mBehavior.GetComponent<UIComponent>().End();
			if (mConfirmDele != null)
			{
				mConfirmDele();
			}
		}
	}
}
