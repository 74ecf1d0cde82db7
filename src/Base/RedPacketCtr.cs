/*
 * Shows this week's paid amount and red-packet count as held by MarriageManager, and sends a red
 * packet to the spouse id stored there. Create builds the panel and fills both labels once. OnSend
 * sends the command. On success the currency changes are applied, the local weekly count goes up
 * by one, a tip is shown and the panel closes. On failure an error text keyed by the reply's sc
 * code is shown.
 */
using Base;
using UnityEngine;

namespace com.alderio.NethodUtility
{
	/// <summary>
	/// Sends the spouse a red packet: shows what was paid this week and how many packets were
	/// sent, and sends one on confirm.
	/// </summary>
	public class RedPacketCtr
	{
		private const string PATH = "RedPacketPanel";
		private const short SEND_RED_PACKET_COMMAND = 28118;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UILabel mPayLabel;
		private UILabel mCountLabel;
		private GameObject mSendBtn;
		private GameObject mCloseBtn;

		public RedPacketCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mPayLabel = mBehavior.GetLabel("weekly_pay_label");
			mCountLabel = mBehavior.GetLabel("weekly_count_label");
			mSendBtn = mBehavior.GetCtrl("send_btn");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mSendBtn).onClick = OnSend;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static RedPacketCtr Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			RedPacketCtr ctrl = BaseBehavior.GetControllerObj<RedPacketCtr>(go);
			// The labels are filled only here, not after a send, because a successful send closes
			// the panel.
			ctrl.Refresh();
			return ctrl;
		}

		private void Refresh()
		{
			mPayLabel.text = MarriageManager.GetInstance().weeklyPayMoney.ToString();
			mCountLabel.text = MarriageManager.GetInstance().weeklyMoneyGiftCount.ToString();
		}

		private void OnSend(GameObject go)
		{
			SocketNetCommand command = new SocketNetCommand(SEND_RED_PACKET_COMMAND, OnSendSuccess, OnSendFail);
			// The target is the spouse id that MarriageManager holds in mCouple.
			command.AddField("targetGpId", MarriageManager.GetInstance().mCouple);
			SocketManager.GetInstance().Send(command);
		}

		private void OnSendSuccess(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			// The count is raised locally, so the next panel shows the new value without
			// reloading.
			MarriageManager.GetInstance().weeklyMoneyGiftCount++;
			WeakTipController.Create(LanguageManager.GetInstance().GetText("send_money_gift_success"), true);
			OnClose(null);
		}

		private void OnSendFail(JsonValue json)
		{
			// The text key is built from the reply's sc string, e.g. sc "12" gives
			// global_error_12.
			WeakTipController.Create(LanguageManager.GetInstance().GetText("global_error_" + json.Get("sc").GetString()), true);
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
