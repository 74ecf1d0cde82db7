/*
 * Builds one rank row of a reward list. Create adds a copy of the given template under the parent,
 * fetches this controller and calls Init. Init writes the rank text into the row's label and lays
 * out one icon per reward item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	public class FishRankItemRewardController
	{
		private LSharpBehavior mBehavior;

		private string mRank;

		private GameObject mPreRewardItem;
		private GameObject mRewardGrid;

		private UILabel mRankLab;

		private List<KnapsackItem> mRewardList = new List<KnapsackItem>();

		public FishRankItemRewardController(LSharpBehavior behavior)
		{
			mBehavior 	= behavior;

			mRewardGrid 	= mBehavior.GetCtrl ("reward_item_grid");
			mPreRewardItem 	= mBehavior.GetCtrl ("baseContentItem");
			mRankLab 		= mBehavior.GetLabel ("fish_reward_rank_lab");
		}

		public static FishRankItemRewardController Create(string rank,GameObject parent,GameObject preitem,List<KnapsackItem> rewardList)
		{
			GameObject copyItem = NGUITools.AddChild (parent, preitem);
			var result = BaseBehavior.GetControllerObj<FishRankItemRewardController> (copyItem);
			result.Init (rank, rewardList);
			return result;
		}

		public void Init(string rank,List<KnapsackItem> rewardList_)
		{
			mRank = rank;
			mRewardList = rewardList_;
			mRankLab.text = mRank;

			RefreshReward (rewardList_);
		}

		private void RefreshReward(List<KnapsackItem> rewardList_)
		{
			BJUtility.PurgeChildren (mRewardGrid);
			this.mPreRewardItem.SetActive (true);
			// The icon template is active only while cloning. Each copy is named by its index (0,
			// 1, 2 ...) and filled through KnapsackItemController.
			for (int i = 0; i < rewardList_.Count; i++) {
				GameObject go = GameObject.Instantiate (this.mPreRewardItem) as GameObject;
				go.name = i.ToString ();
				NGUIUtility.SetParent (go, this.mRewardGrid);
				KnapsackItemController ctrl = BaseBehavior.GetControllerObj<KnapsackItemController> (go);
				ctrl.Refresh (rewardList_[i], false);
			}
			this.mPreRewardItem.SetActive (false);
			// Repositioning after every icon is added lays them out in list order.
			mRewardGrid.GetComponent<UIGrid> ().Reposition ();
		}
	}
}
