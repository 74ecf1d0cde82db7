/*
 * Lists the costumes owned of one type in a grid and lets each be recycled. Each Refresh clears
 * the grid and clones the hidden template row once per owned costume, filling its icon, name and
 * level, marking the worn one and wiring its recycle button. Recycling shows the reward list in a
 * confirmation dialog. Once confirmed, it sends the costume id to the server. On reply it applies
 * the currency, removes the costume from FashionManager's map, rebuilds this list and asks the
 * enclosing main panel to redraw the character.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The costumes owned of one type, each with its icon, name and level, the worn one marked, and
	/// a button that recycles it.
	/// </summary>
	public class FashionDetailView
	{
		private const short RECYCLE_COMMAND = 28122;

		private LSharpBehavior mBehavior;
		private UIGrid mGrid;
		private GameObject mPreItem;
		private UILabel mEmptyLabel;

		public FashionDetailView(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mGrid = mBehavior.GetGrid("fashion_grid");
			mPreItem = mBehavior.GetCtrl("fashion_item");
			mEmptyLabel = mBehavior.GetLabel("fashion_empty_label");
		}

		/// <summary>
		/// The view on the panel's detail object.
		/// </summary>
		public static FashionDetailView Create(GameObject obj)
		{
			return BaseBehavior.GetControllerObj<FashionDetailView>(obj);
		}

		public void Refresh(int type)
		{
			mPreItem.SetActive(false);
			// Drops the rows of the previous refresh so they don't pile up.
			NGUIUtility.ClearChildren(mGrid.gameObject);
			List<int> ids = FashionManager.GetInstance().GetPackIds(type);
			int dressId = FashionManager.GetInstance().GetDressId(type);
			foreach (int id in ids)
			{
				GameObject item = NGUITools.AddChild(mGrid.gameObject, mPreItem);
				item.SetActive(true);
				KnapsackManager.GetInstance().CreateIconBgView(id, item.transform.Find("icon").gameObject, true, false);
				item.transform.Find("name").GetComponent<UILabel>().text = KnapsackManager.GetInstance().GetItemName(id);
				item.transform.Find("level").GetComponent<UILabel>().text = "Lv." + FashionManager.GetInstance().GetFashionInfo(id).GetLevel();
				item.transform.Find("dressed").gameObject.SetActive(id == dressId);
				// A per-iteration copy, so each button recycles its own costume.
				int fashionId = id;
				UIEventListener.Get(item.transform.Find("recycle_btn").gameObject).onClick = (go) => OnRecycle(fashionId, type);
			}
			// The empty tip shows only when the type has no costumes, e.g. ids.Count == 0.
			mEmptyLabel.gameObject.SetActive(ids.Count == 0);
			mEmptyLabel.text = LanguageManager.GetInstance().GetText("fashion_none_tip");
			mGrid.repositionNow = true;
		}

		/// <summary>
		/// Recycling a costume, once confirmed, gives back what its levels cost (diamonds aside)
		/// and the costume item.
		/// </summary>
		private void OnRecycle(int id, int type)
		{
			List<string> names = new List<string>();
			foreach (KnapsackItem item in new FashionRecycleRewardInfo().GetFashionRecycleReward(id))
			{
				names.Add(KnapsackManager.GetInstance().GetItemName(item.GetItemType()) + " x" + item.GetOffset());
			}
			ConfirmDlg.CreateConfirm((go) =>
			{
				SocketNetCommand cmd = new SocketNetCommand(RECYCLE_COMMAND, (json) =>
				{
					RewardManager.GetInstance().ProcessCurrency(json);
					// Removed before Refresh(type) so the rebuilt list no longer holds the
					// recycled costume.
					FashionManager.GetInstance().GetFashionInfoMap().Remove(id);
					Refresh(type);
					// The main panel redraws the character model after the costume is gone.
					mBehavior.GetComponentInParent<FashionMainPanelController>().RefreshCharactor();
				});
				cmd.AddField("id", id);
				SocketManager.GetInstance().Send(cmd);
			}, null, string.Format(LanguageManager.GetInstance().GetText("fashion_recycle_tip"), string.Join(", ", names.ToArray())));
		}
	}
}
