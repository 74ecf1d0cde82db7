/*
 * Drives one row of the festival exchange list. The row shows the reward and the cost item,
 * switches between the enabled and disabled exchange buttons, and sends the exchange request.
 * Create parents a prefab copy, fetches this controller, links the panel controller and calls
 * Init, which draws the icons, the button and the remaining count. Exchange counts live in
 * ActivityDataManager.instance.festivalExchangeNum, keyed by the row's id and read by every row. A
 * successful reply adds one to that count and asks the panel to refresh.
 */
using System;
using UnityEngine;
using SimpleJson;
namespace Base
{
	public class FestivalExchangeItemController
	{
		private LSharpBehavior mBehavior;
		private GameObject mRewardPos;
		private GameObject mCostPos;
		private FestivalExchangeInfo mData;
		private GameObject mPreItem;
		private GameObject mExchangeAbleBtn;
		private GameObject mExchangeUnableBtn;
		private FestivalExchangePanelController mParentCtr;
		private BJLanguageTextPair mRemainLab;
		public FestivalExchangeItemController(LSharpBehavior behavior)
		{
			mBehavior 	= behavior;

			mRewardPos  = mBehavior.GetCtrl("rewardItemPos");
			mCostPos  = mBehavior.GetCtrl("exchangeItemPos");

			mExchangeAbleBtn = mBehavior.GetCtrl("ExchangeBtnAble");
			mExchangeUnableBtn = mBehavior.GetCtrl("ExchangeBtnUnable");

			mRemainLab = mBehavior.GetTextPair("exchang_remain_time_lab");

			mPreItem = mBehavior.GetCtrl("ItemExchangePre");

			AddListener ();
		}

		/// <summary>
		/// The parent controller is assigned here rather than in the constructor. Init does not use
		/// it, but SuccessExchange calls back into it.
		/// </summary>
		public static FestivalExchangeItemController Create(FestivalExchangePanelController ctr,FestivalExchangeInfo data,GameObject pre,GameObject parent)
		{
			NGUIUtility.SetParent (pre, parent);

			var result = BaseBehavior.GetControllerObj<FestivalExchangeItemController> (pre);
			result.mParentCtr = ctr;
			result.Init (data);
			return result;
		}

		private void AddListener()
		{
			UIEventListener.Get (this.mExchangeAbleBtn).onClick = OnClickBtn;
		}

		public void Init(FestivalExchangeInfo data)
		{
			mData = data;
			RefreshReward();
			RefreshBtn ();
			RefreshLab();
		}

		private void OnClickBtn(GameObject go)
		{
			// Checked on the client first, so a row that can't be afforded or is used up shows a
			// tip without sending anything.
			if (!IsCanExchange ()) {
				WeakTipController.Create (LanguageManager.GetInstance ().GetText ("exchange_num_not_enought"),true);
				return;
			}
			SocketNetCommand socketCommand = new SocketNetCommand ((short)CommandType.CMD_FESTIVAL_EXCHANGE, this.SuccessExchange, this.FailExchange);
			socketCommand.AddField("id",mData.id);
			SocketManager.GetInstance ().Send (socketCommand);
		}

		private void SuccessExchange(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, true);

			// The first success for an id creates the entry at 1 and later ones add 1, so a limit
			// of 5 is reached after five replies.
			if (ActivityDataManager.instance.festivalExchangeNum.ContainsKey (mData.id)) {
				ActivityDataManager.instance.festivalExchangeNum[mData.id] = ActivityDataManager.instance.festivalExchangeNum[mData.id] + 1;
			} else {
				ActivityDataManager.instance.festivalExchangeNum[mData.id] = 1;
			}
			RefreshBtn ();
			RefreshLab ();
			// RefreshRemain redraws the item totals and reruns RefreshBtn on every row, so other
			// rows that cost the spent item update their buttons too.
			mParentCtr.RefreshRemain ();
		}
		private void FailExchange(JsonValue json)
		{
			// On this error code the local count is forced to the limit, so IsCanExchange then
			// returns false and the remaining label reads 0.
			if (json.Get ("sc").GetInt () == (int)EventErrorType.IS_ENOUTH) {
				ActivityDataManager.instance.festivalExchangeNum [mData.id] = mData.limite;
				WeakTipController.Create (LanguageManager.GetInstance ().GetText ("exchange_num_not_enought"),true); 
			}
			RefreshBtn ();
			RefreshLab ();
		}

		/// <summary>
		/// True only when the pack holds at least the GetOffset value of the first cost item and
		/// the id's count is below limite. An id with no entry counts as zero exchanges. For
		/// example, needing 10 and holding 12 with count 4 and limit 5 gives true, while count 5
		/// gives false.
		/// </summary>
		public Boolean IsCanExchange()
		{
			if (KnapsackManager.GetInstance ().GetPack ().GetItemNum (mData.reward.GetCostItems () [0].GetItemType ()) >= mData.reward.GetCostItems () [0].GetOffset ()) {
				if (ActivityDataManager.instance.festivalExchangeNum.ContainsKey (mData.id)) {
					if (ActivityDataManager.instance.festivalExchangeNum [mData.id] < mData.limite) {
						return true;
					} else
						return false;
				} else
					return true;
			} else
				return false;
		}

		private void RefreshReward()
		{
			// The template is active while it is cloned, so the copies start active, and it is
			// hidden again at the end.
			this.mPreItem.SetActive (true);

			// Both slots are emptied first, so a repeated Init replaces the icons instead of
			// stacking them.
			BJUtility.PurgeChildren(mRewardPos, false, false);
			BJUtility.PurgeChildren(mCostPos,false,false);

			// Only the first reward item and the first cost item are drawn.
			if (this.mData.reward.GetItems().Count > 0) {

				GameObject reward = GameObject.Instantiate (this.mPreItem) as GameObject;
				NGUIUtility.SetParent (reward, mRewardPos);
				KnapsackItemController KnapCtrl = BaseBehavior.GetControllerObj<KnapsackItemController>(reward);

				KnapCtrl.Refresh (this.mData.reward.GetItems()[0], false);
			}
				
			if (this.mData.reward.GetCostItems().Count > 0) {

				GameObject reward = GameObject.Instantiate (this.mPreItem) as GameObject;
				NGUIUtility.SetParent (reward, mCostPos);
				KnapsackItemController KnapCtrl = BaseBehavior.GetControllerObj<KnapsackItemController>(reward);

				KnapCtrl.Refresh (this.mData.reward.GetCostItems()[0], false);
			}
			this.mPreItem.SetActive (false);

		}

		public void RefreshBtn()
		{
			this.mExchangeUnableBtn.SetActive (!IsCanExchange());
			this.mExchangeAbleBtn.SetActive (IsCanExchange());
		}

		private void RefreshLab()
		{
			if (ActivityDataManager.instance.festivalExchangeNum.ContainsKey (mData.id)) {
				// For example, limite 5 with 2 exchanges recorded shows 3, and an id with no entry
				// shows the full limit.
				mRemainLab.Refresh ((mData.limite - ActivityDataManager.instance.festivalExchangeNum [mData.id]).ToString ());
			} else {
				mRemainLab.Refresh (mData.limite.ToString ());
			}
		}
	}
}
