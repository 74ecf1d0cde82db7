/*
 * Builds and runs the festival exchange panel. Creat loads the panel asset, fetches this
 * controller and calls Init. Init asks ActivityDataManager for exchange data and takes its
 * festivalExchangeData list. It then shows the pack counts of two item types, builds one
 * FestivalExchangeItemController row per entry and starts a timer that redraws the countdown. Rows
 * call RefreshRemain after a successful exchange, which redraws the counts and every row's button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

namespace Base
{
	public class FestivalExchangePanelController
	{
		private const string GUI_PATH = "FestivalExchangePanel";

		private LSharpBehavior mBehavior;

		private GameObject mListGrid;
		private GameObject mPreItem;
		/// <summary>
		/// Filled by InitList. RefreshRemain walks this list, so a row updates its button only if
		/// it was added here.
		/// </summary>
		private List<FestivalExchangeItemController> mItems = new List<FestivalExchangeItemController>();

		private long mEndTime;
		private List<FestivalExchangeInfo> mFestivalExchangeData = new List<FestivalExchangeInfo>();

		private UILabel mFireworksRemainLab;
		private UILabel mFirecrackerRemainLab;
		private UILabel mEndTimeLab;
		private UILabel mEndTimeDayLab;

		public FestivalExchangePanelController(LSharpBehavior behavior)
		{
			mBehavior 	= behavior;
			mPreItem = mBehavior.GetCtrl ("exchangItem");
			mListGrid = mBehavior.GetCtrl ("ExchangeGrid");
			mFirecrackerRemainLab = mBehavior.GetLabel ("firecrackerRemainLab");
			mFireworksRemainLab = mBehavior.GetLabel ("fireworksRemainLab");
			mEndTimeLab = mBehavior.GetLabel ("endTimeLab");
			mEndTimeDayLab = mBehavior.GetLabel ("endTimeDayLab");
		}

		public static FestivalExchangePanelController Creat()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			var result = BaseBehavior.GetControllerObj<FestivalExchangePanelController> (go);
			result.Init ();
			return result;
		}
	
		private void Init()
		{
			ActivityDataManager.instance.RequestExchangeData ();
			// The list is read right after the request is sent, so the rows reflect what the
			// manager holds at that moment.
			mFestivalExchangeData = ActivityDataManager.instance.festivalExchangeData;

			RefreshRemain ();
			InitList ();
			InitTimer ();
		}

		public void RefreshRemain()
		{
			mFirecrackerRemainLab.text = KnapsackManager.GetInstance ().GetPack ().GetItemNum (3061).ToString ();
			mFireworksRemainLab.text = KnapsackManager.GetInstance ().GetPack ().GetItemNum (3062).ToString ();
			if (mItems.Count > 0) {
				for (int i = 0; i < mItems.Count; i++) {
					mItems [i].RefreshBtn ();
				}
			}
		}

		private void InitList()
		{
			// Old rows are purged and mItems is cleared, so a rebuild keeps no stale controllers.
			BJUtility.PurgeChildren (mListGrid);
			// The template is active only while it is being cloned, so each copy starts active.
			this.mPreItem.SetActive (true);
			mItems.Clear ();
			for (int i = 0; i < mFestivalExchangeData.Count; i++) {
				GameObject go = GameObject.Instantiate (this.mPreItem) as GameObject;
				FestivalExchangeItemController item = FestivalExchangeItemController.Create (this,mFestivalExchangeData [i],go, mListGrid);
				mItems.Add (item);
			}

			mListGrid.GetComponent<UIGrid> ();
			this.mPreItem.SetActive (false);
		}

		private void InitTimer()
		{
			mEndTime = ActivityDataManager.instance.mFestivalEndTime;
			Timer.Create (this.mBehavior.gameObject, RefreshTime).StartTimer ();
		}

		private void RefreshTime(float noUse)
		{
			// Times are treated as seconds. For example, 93784 seconds left gives 1 in the day
			// format and 02:03:04. At or past the end, the day text is blanked and 00:00:00 is
			// shown.
			if (mEndTime - GameManager.GetInstance ().GetCurrentTime () > 0) {
				var fmt = LanguageManager.GetInstance().GetText("remain_days_format");

				long timeSpan = mEndTime - GameManager.GetInstance ().GetCurrentTime ();
				TimeSpan timer = TimeSpan.FromSeconds (timeSpan);
				mEndTimeDayLab.text = string.Format (fmt, timer.Days);
				mEndTimeLab.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", timer.Hours, timer.Minutes, timer.Seconds);
			} else {
				mEndTimeDayLab.text = string.Empty;
				mEndTimeLab.text = mEndTimeLab.text = "00:00:00";
			}
		}
	}
}
