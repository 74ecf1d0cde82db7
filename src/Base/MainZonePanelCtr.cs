/*
 * Shows a player's zone, fetched from the server, and lets the viewer send flowers to its owner.
 * Refresh records the target gpId, resets the page and requests the zone with the first
 * LOG_PAGE_SIZE log entries. OnZoneInfo fills in the owner's name, level and popularity and one
 * row per log entry; each row receives Refresh and this panel. The flower page lists one button
 * per flower action. SendFlower checks the bag and sends the command; on success it processes the
 * reply and refreshes the same zone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// A player's zone: the owner's name, level and popularity and who visited, sent flowers or
	/// gave a thumbs-up. The flower page lists the flowers that can be sent to the owner.
	/// </summary>
	public class MainZonePanelCtr
	{
		private const string PATH = "MainZonePanel";
		private const short ZONE_INFO_COMMAND = 28106;
		private const short SEND_FLOWER_COMMAND = 28107;
		private const int LOG_PAGE_SIZE = 20;

		/// <summary>
		/// The cards of players already asked for, by gpId.
		/// </summary>
		public Dictionary<string, FriendInfo> mTempInfos = new Dictionary<string, FriendInfo>();

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UILabel mNameLabel;
		private UILabel mLevelLabel;
		private UILabel mPopularityLabel;
		private UIGrid mLogGrid;
		private GameObject mPreLog;
		private GameObject mFlowerObj;
		private UIGrid mFlowerGrid;
		private GameObject mPreFlower;
		private GameObject mFlowerBtn;
		private GameObject mCloseBtn;
		/// <summary>
		/// The owner of the zone shown. It is used for the flower command and for the refresh after
		/// sending.
		/// </summary>
		private string mGpId;

		public MainZonePanelCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mNameLabel = mBehavior.GetLabel("owner_name_label");
			mLevelLabel = mBehavior.GetLabel("owner_level_label");
			mPopularityLabel = mBehavior.GetLabel("popularity_label");
			mLogGrid = mBehavior.GetGrid("log_grid");
			mPreLog = mBehavior.GetCtrl("zone_player_item");
			mFlowerObj = mBehavior.GetCtrl("flower_obj");
			mFlowerGrid = mBehavior.GetGrid("flower_grid");
			mPreFlower = mBehavior.GetCtrl("flower_item");
			mFlowerBtn = mBehavior.GetCtrl("flower_btn");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mFlowerBtn).onClick = OnShowFlower;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static MainZonePanelCtr Create(string gpId)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			MainZonePanelCtr ctrl = BaseBehavior.GetControllerObj<MainZonePanelCtr>(go);
			ctrl.Refresh(gpId);
			return ctrl;
		}

		/// <summary>
		/// The zone opened on its flower page.
		/// </summary>
		public static MainZonePanelCtr CreateFlower(string gpId)
		{
			MainZonePanelCtr ctrl = Create(gpId);
			// The click handler ignores its argument, so null is passed.
			ctrl.OnShowFlower(null);
			return ctrl;
		}

		/// <summary>
		/// Shows the zone of that player, asking the server for it.
		/// </summary>
		public void Refresh(string gpId)
		{
			mGpId = gpId;
			// Templates and the flower page are hidden on every refresh, so switching zones always
			// returns to the log view.
			mPreLog.SetActive(false);
			mPreFlower.SetActive(false);
			mFlowerObj.SetActive(false);
			// Flowers go to others only.
			mFlowerBtn.SetActive(gpId != PlayerInfo.GetInstance().GetGpId());
			SocketNetCommand cmd = new SocketNetCommand(ZONE_INFO_COMMAND, OnZoneInfo, OnZoneInfoFail);
			cmd.AddField("targetGpId", gpId);
			cmd.AddField("mbIndex", 0);
			cmd.AddField("mbPageSize", LOG_PAGE_SIZE);
			SocketManager.GetInstance().Send(cmd);
		}

		/// <summary>
		/// The reply holds the owner's card ("targetInfo"), popularity and the zone log
		/// ("showPlayers").
		/// </summary>
		private void OnZoneInfo(JsonValue json)
		{
			FriendInfo owner = new FriendInfo(json.Get("targetInfo"));
			mTempInfos[mGpId] = owner;
			mNameLabel.text = owner.nickName;
			mLevelLabel.text = owner.level.ToString();
			mPopularityLabel.text = json.Get("popularity").GetInt().ToString();
			NGUIUtility.ClearChildren(mLogGrid.gameObject);
			JsonValue logs = json.Get("showPlayers");
			for (int i = 0; i < logs.GetLength(); i++)
			{
				ShowPlayer player = new ShowPlayer();
				player.Init(logs.Get(i));
				GameObject go = NGUITools.AddChild(mLogGrid.gameObject, mPreLog);
				go.SetActive(true);
				BaseBehavior.GetControllerObj<ZonePlayerItemCtr>(go).Init(player, Refresh, this);
			}
			mLogGrid.repositionNow = true;
		}

		private void OnZoneInfoFail(JsonValue json)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("zone_open_fail"), true);
		}

		private void OnShowFlower(GameObject go)
		{
			mFlowerObj.SetActive(true);
			NGUIUtility.ClearChildren(mFlowerGrid.gameObject);
			foreach (int actionId in WarehouseManager.GetInstance().GetFlowerActions().Keys)
			{
				int id = actionId;
				GameObject item = NGUITools.AddChild(mFlowerGrid.gameObject, mPreFlower);
				item.SetActive(true);
				// Only the first cost item of each action is shown and checked. The icon shows a
				// count of 1 whatever the cost.
				KnapsackItem cost = WarehouseManager.GetInstance().GetFlowerActions()[id].costinfo.GetCostItems()[0];
				item.GetComponentInChildren<KnapsackIconView>().Refresh(cost.GetItemType(), 1, true);
				// id and cost are copied per iteration so each button sends its own action.
				UIEventListener.Get(item).onClick = (GameObject btn) => SendFlower(id, cost);
			}
			mFlowerGrid.repositionNow = true;
		}

		private void SendFlower(int actionId, KnapsackItem cost)
		{
			// With fewer of the cost item than its offset, a not-enough tip replaces the request.
			// For example, owning 2 against an offset of 3 sends nothing.
			if (KnapsackManager.GetInstance().GetItemNum(cost.GetItemType()) < cost.GetOffset())
			{
				Currency.CreateNoEnoughCurrencyTip(cost.GetItemType());
				return;
			}
			SocketNetCommand cmd = new SocketNetCommand(SEND_FLOWER_COMMAND, OnSendFlower, OnSendFlowerFail);
			cmd.AddField("targetGpId", mGpId);
			cmd.AddField("actionId", actionId);
			SocketManager.GetInstance().Send(cmd);
		}

		private void OnSendFlower(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			WeakTipController.Create(LanguageManager.GetInstance().GetText("zone_send_flower_success"), true);
			// Refreshing reloads the zone so the new popularity and log show, and it also closes
			// the flower page.
			Refresh(mGpId);
		}

		private void OnSendFlowerFail(JsonValue json)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("zone_send_flower_fail"), true);
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
