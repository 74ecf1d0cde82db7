/*
 * Runs a lucky-number activity panel. The player spends score either to draw a number or to
 * restore the current number to their largest one. The panel also shows a ranking, rank-range
 * rewards and lucky-number rewards. The constructor finds the controls, wires the buttons and
 * sends the info request. Every reply (info, draw or restore) goes to RequestActDataSuccess, which
 * stores the event fields, redraws the labels, digits and ranking, and starts a countdown timer.
 * isCanRefresh blocks a second info request while one is pending, and isFirst makes the rank-range
 * rewards build only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using System.Collections;

namespace Base
{
	public class LuckyNumPanelController
	{
		/// <summary>
		/// The digit the server marks as lucky. RefreshSpriteNums highlights the trailing digits
		/// that match it, and RefreshLuckNumReward writes it into all fifteen labels.
		/// </summary>
		protected int mLuckyNum;
		/// <summary>
		/// The player's current number. It is 0 when the reply has no rank or an empty curNumber.
		/// </summary>
		protected int mNowNum;
		/// <summary>
		/// The largest number reached. A restore is refused when mNowNum already equals it.
		/// </summary>
		protected int mLargeNum;
		/// <summary>
		/// Score and the two prices come from the last reply, and the button handlers compare
		/// against them before sending.
		/// </summary>
		protected int mScore;
		protected int mDrawCost;
		protected int mRestoreCost;
		protected long  mStartTime;
		protected long  mEndTime;
		/// <summary>
		/// Daily cut-off for draws and restores, compared with the local clock by CanDraw.
		/// </summary>
		protected int mRankEndHour;
		protected int mRankEndMinute;
		protected JsonValue  mLuckyNumRewardJson;

		private const string EXPLAIN_PANEL_PATH = "ActivityExplainPanel";
		private LSharpBehavior mBehavior;

		private UIGrid mRightGrid;
		private UIGrid mRewardGrid;
		private UIGrid mLuckyNumRewardGrid;
		private GameObject mRightPreItem;
		private GameObject mRewardPreItem;
		private GameObject mRewardPreItem1;
		private GameObject mBaseContentItem;
		private GameObject mBaseContentItem1;
		private GameObject mLuckyNumRewardPanel;

		private UILabel mRankValLab;
		private UILabel mNumValLab;
		private UILabel mScoreLab;
		private UILabel mLargeNumLab;
		private UILabel mRightLabel;
		private UILabel mPartDayLab;
		private UILabel mPartEndLab;
		private UILabel mActiveCutOffValLab;

		private UILabel mDrawNumCostLab;
		private UILabel mRestoreNumCostLab;
		private UILabel mRankEndTimeValLab;

		private UILabel remainLabel;
		private UILabel dayLabel;

		private GameObject mExplainBtn;
		private GameObject mShowLuckyNumBtn;
		private GameObject mRightRefreshBtn;
		private GameObject mDrawNumBtn;
		private GameObject mRestoreLargeBtn;
		private GameObject mCloseLuckyRewardZone;
		private GameObject mCloseLuckyRewardZone1;

		private List<UITable> tables_;

		Color32 firstColor = new Color32(255,195,0,255);
		Color32 secondColor = new Color32(58,213,255,255);
		Color32 thirdColor = new Color32(30,255,125,255);
		Color32 whiteColor = new Color32(255,255,255,255);

		/// <summary>
		/// False while an info request is in flight. It is set back by the fail handler and at the
		/// end of a successful reply.
		/// </summary>
		private bool isCanRefresh = true;
		/// <summary>
		/// Read by RequestActDataSuccess. RefreshSpriteNums declares its own local of the same
		/// name.
		/// </summary>
		private bool isFirst = true;
		/// <summary>
		/// Five digit slots, filled right to left from the last digit of mNowNum.
		/// </summary>
		private GameObject[] mNumObjs = new GameObject[5];
		private UILabel[] LuckyNums = new UILabel[15];

		public LuckyNumPanelController (LSharpBehavior behavior)
		{
			mBehavior 	= behavior;

			mLuckyNumRewardPanel = mBehavior.GetCtrl ("LuckNumRewardPanel");

			mExplainBtn 			= mBehavior.GetCtrl ("explain_btn");
			mCloseLuckyRewardZone = mBehavior.GetCtrl("CloseLuckyRewardZone");
			mCloseLuckyRewardZone1 = mBehavior.GetCtrl("CloseLuckyRewardZone1");
			mShowLuckyNumBtn = mBehavior.GetCtrl("ShowLuckyNumBtn");
			mRightRefreshBtn 	= mBehavior.GetCtrl ("RightRefreshBtn");
			mDrawNumBtn  		= mBehavior.GetCtrl ("DrawNumBtn");
			mRestoreLargeBtn 	= mBehavior.GetCtrl ("RestoreLargeBtn");

			mRightPreItem		= mBehavior.GetCtrl ("RightPreItem");
			mBaseContentItem	= mBehavior.GetCtrl ("baseContentItem");
			mBaseContentItem1	= mBehavior.GetCtrl ("baseContentItem1");
			mRewardPreItem		= mBehavior.GetCtrl ("reward_item");
			mRewardPreItem1		= mBehavior.GetCtrl ("LuckyNumRewardItem");

			mRightGrid 			= mBehavior.GetGrid("RightGrid");
			mRewardGrid 		= mBehavior.GetGrid ("reward_grid");
			mLuckyNumRewardGrid = mBehavior.GetGrid ("LuckyNumRewardGrid");

			mRankValLab 		= mBehavior.GetLabel ("my_rank_val");
			mNumValLab 			= mBehavior.GetLabel ("my_Lucky_num_val");
			mRightLabel         = mBehavior.GetLabel("RightLabel");
			mPartDayLab 		= mBehavior.GetLabel ("holiday_act_part_day_time");
			mPartEndLab 		= mBehavior.GetLabel ("holiday_act_part_time1");
			mActiveCutOffValLab = mBehavior.GetLabel ("active_cutoff_val_lab");

			mLargeNumLab 		= mBehavior.GetLabel ("my_large_num_val");
			mScoreLab 			= mBehavior.GetLabel ("my_score_val");

			mDrawNumCostLab 	= mBehavior.GetLabel ("drawNumCostLab");
			mRestoreNumCostLab 	= mBehavior.GetLabel ("restoreNumCostLab");
			mRankEndTimeValLab 	= mBehavior.GetLabel ("rank_end_time_val");

			remainLabel = mBehavior.GetLabel("remainLabel");
			dayLabel = mBehavior.GetLabel("dayLabel");

			// Controls are found by name plus index: LuckNum0 to LuckNum4, and num_val_lab0 to
			// num_val_lab14.
			for (int i = 0; i < mNumObjs.Length; i++)
			{
				mNumObjs[i] = mBehavior.GetCtrl("LuckNum" + i);
			}

			for (int i = 0; i < LuckyNums.Length; i++)
			{
				LuckyNums[i] = mBehavior.GetLabel("num_val_lab" + i);
			}

			AddListener();
			RefreshLab();
			Init();
		}


		private void RefreshLab()
		{
			remainLabel.text = LanguageManager.GetInstance().GetText("time_remain");
			dayLabel.text = LanguageManager.GetInstance().GetText("time_day");
            mRightLabel.text = LanguageManager.GetInstance().GetText("DrawNumRankTitleLab");
		}

		private void AddListener()
		{
			UIEventListener.Get(this.mRightRefreshBtn).onClick = OnRefreshRank;
			UIEventListener.Get(this.mShowLuckyNumBtn).onClick = OnShowLuckyNumBtn;
			UIEventListener.Get(this.mDrawNumBtn).onClick = OnDrawNumBtn;
			UIEventListener.Get(this.mRestoreLargeBtn).onClick = OnRestoreLargeBtn;
			// Both close zones share the show button's toggle, so a click on either hides the open
			// panel.
			UIEventListener.Get(this.mCloseLuckyRewardZone).onClick = OnShowLuckyNumBtn;
			UIEventListener.Get(this.mCloseLuckyRewardZone1).onClick = OnShowLuckyNumBtn;
			UIEventListener.Get(this.mExplainBtn).onClick = OnExplain;
		}

		private void OnExplain(GameObject go)
		{
            var title = LanguageManager.GetInstance().GetText("lucky_num_explain_title");
            var des = LanguageManager.GetInstance().GetText("lucky_num_explain_des");
			ArenaExplainController.Create(title,des, EXPLAIN_PANEL_PATH);
		}

		private void Init()
		{
			RequestActivityData ();
		}

		private void OnRefreshRank(GameObject go)
		{
			if (isCanRefresh) {
				RequestActivityData ();
			}
		}

		private void OnShowLuckyNumBtn(GameObject go)
		{
			// Toggles visibility. The reward slots are rebuilt only when the panel becomes
			// visible.
			mLuckyNumRewardPanel.SetActive (!mLuckyNumRewardPanel.activeSelf);
			if (mLuckyNumRewardPanel.activeSelf)
				RefreshLuckNumReward ();
		}

		private void OnDrawNumBtn(GameObject go)
		{
			// Checks run score first, then cut-off time, so a player short on both sees only the
			// score tip.
			if (mScore < mDrawCost) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("draw_num_score_not_enough"),true);
				return;
			}
			if (!CanDraw ()) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("draw_num_time_not_enough"),true);
				return;	
			}
			// The reply goes to the same handler as an info reply, so the new number, score and
			// ranking are redrawn from it. isSetMaxNumber 0 selects a draw.
			SocketNetCommand socketCommand = new SocketNetCommand ((short)CommandType.CMD_ACTIVITY_NUMB, this.RequestActDataSuccess, this.RequestActDataFail);
			socketCommand.AddField ("holidayType", 1);
			socketCommand.AddField ("eventId",9);
			socketCommand.AddField ("isSetMaxNumber",0);
			SocketManager.GetInstance ().Send (socketCommand);
		}

		private void OnRestoreLargeBtn(GameObject go)
		{
			if (mScore < mRestoreCost) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("draw_num_score_not_enough"),true);
				return;
			}
			if (!CanDraw ()) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("draw_num_time_not_enough"),true);
				return;	
			}
			// Refused when the current number already equals the largest one.
			if (mNowNum == mLargeNum) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("TheCurrentIsTheMaximum"),true);
				return;	
			}
			SocketNetCommand socketCommand = new SocketNetCommand ((short)CommandType.CMD_ACTIVITY_NUMB, this.RequestActDataSuccess, this.RequestActDataFail);
			socketCommand.AddField("holidayType",1);
			socketCommand.AddField ("eventId",9);
			socketCommand.AddField ("isSetMaxNumber", 1);
			SocketManager.GetInstance ().Send (socketCommand);
		}

		private bool CanDraw()
		{
	
			// Uses the device clock. With a cut-off of 22:30, the times 21:59 and 22:29 pass,
			// while 22:30 and 23:05 fail.
			if (System.DateTime.Now.Hour < mRankEndHour) {
				return true;	
			} else if (System.DateTime.Now.Hour == mRankEndHour) {
				if (System.DateTime.Now.Minute < mRankEndMinute) {
					return true;	
				}
			}
			return false;
		}

		private void RequestActivityData()
		{
			if (isCanRefresh) {
				// Cleared before sending, so rapid clicks send only one request until a reply or
				// failure sets the flag back.
				isCanRefresh = false;
				SocketNetCommand socketCommand = new SocketNetCommand ((short)CommandType.CMD_ACTIVITY_NUMB_INFO, this.RequestActDataSuccess, this.RequestActDataFail);
				socketCommand.AddField("holidayType",1);
				socketCommand.AddField ("eventId",9);
				SocketManager.GetInstance ().Send (socketCommand);
			}
		}

		private void RequestActDataSuccess(JsonValue json)
		{
			RewardManager.GetInstance ().ProcessCurrency (json,true);
			JsonValue eventJo = json.Get ("eventJo");
			// A reply without eventJo changes nothing.
			if (eventJo.IsNull ()) {
				return;
			}
			mStartTime = eventJo.Get ("beginTime").GetLong ();
			mEndTime = eventJo.Get ("endTime").GetLong ();
			mRankEndHour = eventJo.Get ("jobTimeHour").GetInt ();
			mRankEndMinute = eventJo.Get ("jobTimeMin").GetInt ();
			mDrawCost 	= eventJo.Get ("perCostScores").GetInt ();
			mRestoreCost = eventJo.Get ("setMaxCostScores").GetInt ();

			mDrawNumCostLab.text = string.Format(LanguageManager.GetInstance().GetText("DrawNumCostLab"),mDrawCost);
			mRestoreNumCostLab.text = string.Format(LanguageManager.GetInstance().GetText("DrawNumCostLab"),mRestoreCost);

			var start = BJUtility.ConvertLongDateTime (mStartTime).ToString (LanguageManager.GetInstance().GetText("normal_time_form"));
			var end = BJUtility.ConvertLongDateTime (mEndTime).ToString (LanguageManager.GetInstance().GetText("normal_time_form"));

			mActiveCutOffValLab.text = string.Format ("{0}-{1}",start,end);
			int y = System.DateTime.Now.Year;
			int m = System.DateTime.Now.Month;
			int d = System.DateTime.Now.Day;
			// Built from today's date with the stored hour and minute. Only the HH:mm part is
			// displayed.
			DateTime rankEndTime = new DateTime (y,m, d, mRankEndHour, mRankEndMinute, 0);
			mRankEndTimeValLab.text = string.Format (LanguageManager.GetInstance ().GetText ("LuckyNumRankEndTime"),rankEndTime.ToString("HH:mm"));

			// A timer is created on every reply handled here.
			InitTimer ();

			mLuckyNum = eventJo.Get ("luckyNumber").GetInt ();
			int rank 	= eventJo.Get ("rank").GetInt ();
			mScore 	= eventJo.Get ("scores").GetInt ();

			mScoreLab.text  = mScore.ToString();
			mLargeNum = eventJo.Get ("maxNumber").GetInt ();
			mLargeNumLab.text  = mLargeNum.ToString();

			// curNumber is used only when rank is present and curNumber is not an empty string;
			// otherwise the current number is 0.
			if (!eventJo.Get ("rank").IsNull () && eventJo.Get ("curNumber").GetString () != string.Empty) {
				mNowNum = eventJo.Get ("curNumber").GetInt ();
			} else {
				mNowNum = 0;
			}

			// A rank of -1 shows the localized none text, and the number label shows 0 whatever
			// mNowNum holds.
			if (rank == -1) {
				mRankValLab.text = LanguageManager.GetInstance ().GetText ("world_rank_none");
				mNumValLab.text = "0";
			} else {
				mRankValLab.text = rank.ToString ();
				mNumValLab.text  = mNowNum.ToString();
			}
			// Rank-range rewards and the lucky-number reward data come from the first successful
			// reply only.
			if (isFirst) {
				mLuckyNumRewardJson = eventJo.Get ("luckyTargets");
				RefreshRewardList (eventJo);
				isFirst = false;
			}
			// Digits are redrawn after mNowNum and mLuckyNum have been updated above.
			RefreshSpriteNums ();
			RefreshRankData (eventJo);
			isCanRefresh = true;
		}

		private void RequestActDataFail(JsonValue json)
		{
			isCanRefresh = true;
		}


		private void RefreshRewardList(JsonValue json)
		{
			JsonValue rewardJO = json.Get ("targets");
			if (rewardJO.IsNull ()) {
				return;
			}
			tables_ = new List<UITable>();
			for (int i = 0; i < rewardJO.GetLength (); i++) {
				JsonValue oneReward = rewardJO.Get (i);

				GameObject item = NGUITools.AddChild (this.mRewardGrid.gameObject, mRewardPreItem);
				item.SetActive (true);

				UILabel rank  = item.transform.Find ("reward_rank_lab").GetComponent<UILabel> ();
				GameObject grid = item.transform.Find ("reward_item_grid").gameObject;

				int rankMin = oneReward.Get ("min").GetInt ();
				int rankMax = oneReward.Get ("max").GetInt ();
				string rankKey = string.Empty;
				// A single rank gets ordinal text for 1 to 3 and the plain number above that, so
				// min=max=7 gives 7. A range reads like 4-10.
				if (rankMin == rankMax) {
					if (rankMin == 1) {
						rankKey = "1st";
					} else if (rankMin == 2) {
						rankKey = "2nd";
					} else if (rankMin == 3) {
						rankKey = "3rd";
					} else {
						rankKey = rankMin.ToString ();
					}
				} else {
					rankKey = rankMin + "-" + rankMax;
				}
				rank.text = rankKey;


				JsonValue rewardDetailJO = oneReward.Get ("rewardInfo");
				for (int j = 0; j < rewardDetailJO.GetLength (); j++) {
					JsonValue detailInfo = rewardDetailJO.Get (j);
					int type 	= detailInfo.Get ("type").GetInt ();
					int num	 	= detailInfo.Get ("num").GetInt ();
					type = KnapsackItem.ConvertEquipType (type);
					KnapsackItem rewardItem = KnapsackItem.Create (type, num, 0);
					GameObject itemObj = KnapsackItemController.Create (mBaseContentItem, grid, rewardItem, true, false);
				}
				UITable box = grid.GetComponent<UITable> ();
				
				box.repositionNow = true;
				tables_.Add(box);
			}

			// The coroutine repositions the tables in later frames, after the new children exist.
			mBehavior.StartCoroutine(TableReposition(tables_));
			mRewardPreItem.SetActive (false);
			mRewardGrid.repositionNow = true;
		}
		/// <summary>
		/// Waits two frames, then asks each table to reposition, one table per frame.
		/// </summary>
		IEnumerator TableReposition(List<UITable> tables)
		{
            yield return 0;
            yield return 0;
            foreach(UITable table in tables)
            {
				table.repositionNow = true;
				yield return 0;
            }
		}

		private void RefreshRankData(JsonValue json)
		{
			JsonValue rankJO = json.Get ("ranks");
			if (rankJO.IsNull ()) {
				return;
			}
			// Old rows are purged, so each reply replaces the ranking instead of appending to it.
			BJUtility.PurgeChildren (this.mRightGrid.gameObject, true, true);

			for (int i = 0; i < rankJO.GetLength (); i++) {
				JsonValue oneRank = rankJO.Get (i);

				GameObject player = NGUITools.AddChild (this.mRightGrid.gameObject, mRightPreItem);
				UILabel rank  = player.transform.Find ("Rank").GetComponent<UILabel> ();
				UILabel name  = player.transform.Find ("Name").GetComponent<UILabel> ();
				UILabel number  = player.transform.Find ("Number").GetComponent<UILabel> ();

				// Rank comes from list order, not from a reply field. The first three entries get
				// their own text and colour, and entries from 4th. on are white.
				int rankIndex = i + 1;
				string rankStr = string.Empty;
				if (rankIndex == 1) {
					rankStr = "1st.";
					rank.color = (Color)firstColor;
					name.color = (Color)firstColor;
					number.color = (Color)firstColor;
				} else if (rankIndex == 2) {
					rankStr = "2nd.";
					rank.color = (Color)secondColor;
					name.color = (Color)secondColor;
					number.color = (Color)secondColor;
				} else if (rankIndex == 3) {
					rankStr = "3rd.";
					rank.color = (Color)thirdColor;
					name.color = (Color)thirdColor;
					number.color = (Color)thirdColor;
				} else {
					rankStr = rankIndex + "th.";
					rank.color = (Color)whiteColor;
					name.color = (Color)whiteColor;
					number.color = (Color)whiteColor;
				}
				rank.text =rankStr;
				name.text = oneRank.Get("name").GetString();
				number.text = oneRank.Get("score").GetString();
				player.SetActive (true);
			}
			mRightGrid.repositionNow = true;

			isCanRefresh = true;
		}

		private void RefreshLuckNumReward()
		{
			// Nothing is drawn until a first reply has stored luckyTargets.
			if (mLuckyNumRewardJson.IsNull ()) {
				return;
			}
			for (int i = 0; i < LuckyNums.Length; i++)
			{
				LuckyNums[i].text = mLuckyNum.ToString();
			}
			for (int i = 0; i < mLuckyNumRewardJson.GetLength (); i++) {
				// Target index i maps to the control named RewardPos plus i. That control is
				// emptied and given the first reward of that target.
				GameObject rewardPos = mBehavior.GetCtrl ("RewardPos"+i);
				BJUtility.PurgeChildren (rewardPos, false, false);
				JsonValue oneReward = mLuckyNumRewardJson.Get (i).Get (0);

				GameObject item = NGUITools.AddChild (rewardPos, mRewardPreItem1);
				item.SetActive (true);
				GameObject grid = item.transform.Find ("Grid").gameObject;
					int type 		= oneReward.Get ("type").GetInt ();
					int num 		= oneReward.Get ("num").GetInt ();
					type = KnapsackItem.ConvertEquipType (type);
					KnapsackItem rewardItem = KnapsackItem.Create (type, num, 0);
					GameObject itemObj = KnapsackItemController.Create (mBaseContentItem1, grid, rewardItem, true,false);
			}
			mRewardPreItem1.SetActive (false);
		}

		private void RefreshSpriteNums()
		{
			// Stays true while scanning leftward from the last digit through digits equal to
			// mLuckyNum. It turns false at the first digit that differs.
			bool isFirst = true;

			string temp = mNowNum.ToString();
			// A number with more than five digits doesn't fit the slots, so nothing is changed.
			if (temp.Length > 5) return;

			for (int i = 1; i <= mNumObjs.Length; i++)
			{
				var item = mNumObjs[mNumObjs.Length - i];
				UILabel numLab = item.transform.Find("num_val_lab").GetComponent<UILabel>();
				GameObject luckySprite = item.transform.Find("LuckySprite").gameObject;
				luckySprite.SetActive(false);
				// With mNowNum 1233 and mLuckyNum 3, the last two slots show 3 at size 60 with the
				// lucky sprite. The next slot shows 2, which ends the run, then 1, and the first
				// slot has no digit and shows 0.
				if (temp.Length - i >= 0)
				{
					numLab.text = temp[temp.Length - i].ToString();
					numLab.effectColor = new Color(187f/255, 96f/255, 0f/255); //187, 96, 0, 255
					if (int.Parse(temp[temp.Length - i].ToString()) == mLuckyNum)
					{
						if (isFirst)
						{
							numLab.fontSize = 60;
							luckySprite.SetActive(true);
						}
						else {
							// A lucky digit found after the trailing run ends is drawn like any
							// other digit.
							numLab.fontSize = 70;
							numLab.effectColor = Color.black;
						}
					}
					else {
						numLab.fontSize = 70;
						numLab.effectColor = Color.black;
						isFirst = false;
					}
				}
				else {
					numLab.text = "0";
				}
			}
		}

		private void InitTimer()
		{
			Timer.Create (this.mBehavior.gameObject, RefreshTime).StartTimer ();
		}

		private void RefreshTime(float noUse)
		{
			var fmt = LanguageManager.GetInstance().GetText("remain_days_format");
			// Splits the remaining seconds into days for the format text and HH:MM:SS for the
			// clock. Once the end has passed, it shows blank text and 00:00:00.
			if (mEndTime - GameManager.GetInstance ().GetCurrentTime () > 0) {
				long timeSpan = mEndTime - GameManager.GetInstance ().GetCurrentTime ();
				TimeSpan timer = TimeSpan.FromSeconds (timeSpan);
				mPartDayLab.text = string.Format (fmt, timer.Days);
				mPartEndLab.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", timer.Hours, timer.Minutes, timer.Seconds);
			}
			else {
				mPartDayLab.text = string.Empty;
				mPartEndLab.text = "00:00:00";
			}
		}
	}
}
