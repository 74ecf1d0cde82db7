/*
 * Opens a panel that lists the battle log lines for one city. Create instantiates the panel
 * prefab, takes the controller attached to it and calls Init, which sends a request carrying the
 * cityId. The constructor has already set up the window frame, hidden the row template and made
 * the endless list. On success the "logs" array is kept in mLogs and the endless list is sized to
 * its length. The list then calls OnInitItem to fill each row it shows. A failure shows a short
 * tip, and closing the frame ends the root UIComponent.
 */
using UnityEngine;
using Game.UI;
using Net;

namespace Base
{
	public class GuildAttackLogController
	{
		//============== 常量 ==============
		private const string GUI_PATH = "GuildAttackLogPanel";

		//============== 变量 ==============
		// Logic
		private LSharpBehavior mBehavior;

		// GameUI
		private UIComponent mRoot;
		
		/// <summary>
		/// Window frame helper; its actOnClose points at OnClose, so closing the frame ends this
		/// panel.
		/// </summary>
		private BaseStandWindowUiController mUiController;
		/// <summary>
		/// Row template for the endless list; it is hidden in the constructor so the template
		/// itself does not appear as a stray row.
		/// </summary>
		private GameObject mPreItem;
		private GuildStandEndlessListController mEndlessList;

		// Model
		private JsonValue mLogs;

		//============== 公开方法 ==============

		public GuildAttackLogController(LSharpBehavior behavior)
		{
			// Logic
			mBehavior = behavior;

			// GameUI
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();

			mUiController = new BaseStandWindowUiController(mBehavior, GuildLanguageString.GetInstance().guild_title_attacklog);
			mUiController.actOnClose = OnClose;

			mPreItem = mBehavior.GetCtrl("guild_attacklogitem_go");
			mPreItem.SetActive(false);

			// The list is only given its callback, count and template once the server response
			// arrives.
			mEndlessList = new GuildStandEndlessListController(mBehavior);
		}

		public static GuildAttackLogController Create(string cityId)
		{
			GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			// The controller comes from the new panel object, so its widgets are looked up before
			// Init sends the request.
			GuildAttackLogController ctrl = BaseBehavior.GetControllerObj<GuildAttackLogController>(gui);
			ctrl.Init(cityId);
			return ctrl;
		}

		//============== 内部方法 ==============

		private void Init(string cityId)
		{
			SendGetCityBattleLogCommand(cityId);
		}

		/// <summary>
		/// realInex indexes into mLogs, which is always set before the list is initialised; e.g. 3
		/// logs give rows 0 to 2.
		/// </summary>
		private void OnInitItem(GameObject go, int realInex)
		{
			GuildLogItemController ctrl = BaseBehavior.GetControllerObj<GuildLogItemController>(go);
			// Log rows hide the time label and show the stored string in green.
			ctrl.lastTimeLabel.gameObject.SetActive(false);
			ctrl.logInfoLabel.color = Color.green;
			ctrl.logInfoLabel.text = mLogs.Get(realInex).GetString();
		}

		//---------------------------------------------------------------------------
		private void SendGetCityBattleLogCommand(string cityId)
		{
			// Success and failure callbacks are bound to this command; mBehavior is passed as its
			// owner.
			SocketNetCommand command = new SocketNetCommand(mBehavior, (short)ServiceEvent.GUILD_ALLIENCE_BATTLE_LOG, SendGetCityBattleLog,
			                                                                  SendGetCityBattleLogFail);
			command.AddField("cityId",cityId);
			SocketManager.GetInstance().Send(command);
		}

		private void SendGetCityBattleLog(JsonValue jsonValue)
		{
			// mLogs must be assigned before the list Init on the next lines, because initialising
			// the list can call OnInitItem, which reads it.
			mLogs = jsonValue.Get("logs");
			int logCount = mLogs.GetLength();
			mEndlessList.endlessList.Init(OnInitItem, logCount, mPreItem);
		}

		private void SendGetCityBattleLogFail(JsonValue jsonValue)
		{
			// No list is created on failure, so the panel stays empty apart from the tip.
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().guild_tip_get_city_battle_log_fail);
		}

		//---------------------------------------------------------------------------
		void OnClose()
		{
			mRoot.End();
		}
	}
}
