using UnityEngine;

namespace Base
{
	/// <summary>
	/// Tip shown when today's purchases of a currency are used up: the buy panel's title and the
	/// number of purchases made; the confirm button and background close it.
	/// </summary>
	public class BuyMoneyNoTimesTipController
	{
		private const string PANEL_NAME = "BuyMoneyNoTimesTipPanel";
		private LSharpBehavior mBehavior;
		private UILabel mTitleLab;
		private UILabel mContentLab;

		public BuyMoneyNoTimesTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLab = mBehavior.GetLabel("buy_money_no_times_title_label");
			mContentLab = mBehavior.GetLabel("buy_money_no_times_content_label");
			UIEventListener.Get(mBehavior.GetCtrl("buy_money_no_times_confirm_btn")).onClick = OnClose;
			UIEventListener.Get(mBehavior.GetCtrl("buy_money_no_times_bg")).onClick = OnClose;
		}

		/// <summary>
		/// title is already the text (the buy panel's translated title).
		/// </summary>
		public static BuyMoneyNoTimesTipController Create(string buyTimes, string title)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			BuyMoneyNoTimesTipController controller = BaseBehavior.GetControllerObj<BuyMoneyNoTimesTipController>(go);
			controller.Init(buyTimes, title);
			return controller;
		}

		private void Init(string buyTimes, string title)
		{
			mTitleLab.text = title;
			mContentLab.text = string.Format(LanguageManager.GetInstance().GetText("buy_money_no_times_tip"), buyTimes);
		}

		private void OnClose(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
