using System;
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// The end panel of a won medal battle: the rewards got, the medal piece if one dropped, and the
	/// confirm button that leaves the battle.
	/// </summary>
	public class MedalBattleWinPanelController
	{
		private const string PANEL_NAME = "MedalBattleWinPanel";

		private LSharpBehavior mBehavior;
		private UIGrid mRewardGrid;
		private GameObject mRewardItem;
		private GameObject mPieceObj;
		private KnapsackIconView mPieceIcon;
		private Action mConfirmDele;

		public MedalBattleWinPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRewardGrid = mBehavior.GetGrid("reward_grid");
			mRewardItem = mBehavior.GetCtrl("reward_item");
			mRewardItem.SetActive(false);
			mPieceObj = mBehavior.GetCtrl("piece_obj");
			mPieceIcon = mBehavior.GetCtrl("piece_icon").GetComponent<KnapsackIconView>();
			UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
		}

		public static MedalBattleWinPanelController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			return go.GetControllerObj<MedalBattleWinPanelController>();
		}

		/// <summary>
		/// Shows an icon and count per item of the battle's "rewardInfo".
		/// </summary>
		public void RefreshInfo(JsonValue rewardJson)
		{
			RewardInfo reward = new RewardInfo(rewardJson);
			foreach (KnapsackItem item in reward.GetItems())
			{
				GameObject go = NGUITools.AddChild(mRewardGrid.gameObject, mRewardItem);
				go.SetActive(true);
				go.GetComponentInChildren<KnapsackIconView>().Refresh(item.GetItemType());
				go.GetComponentInChildren<UILabel>().text = item.GetNum().ToString();
			}
			mRewardGrid.Reposition();
		}

		/// <summary>
		/// The piece ({"type", "num"}) is null when none dropped.
		/// </summary>
		public void IsGetPiece(JsonValue pieceJson)
		{
			bool hasPiece = pieceJson != null && !pieceJson.IsNull();
			mPieceObj.SetActive(hasPiece);
			if (hasPiece)
			{
				mPieceIcon.Refresh(pieceJson.Get("type").GetInt());
			}
		}

		public void AddConfirmDele(Action dele)
		{
			mConfirmDele = dele;
		}

		private void OnConfirm(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
			if (mConfirmDele != null)
			{
				mConfirmDele();
			}
		}
	}
}
