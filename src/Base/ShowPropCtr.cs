using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The panel listing every stat the marriage adds (ring and attribute points), under a title;
	/// a click on its blank area hides it.
	/// </summary>
	public class ShowPropCtr
	{
		private LSharpBehavior mBehavior;
		private UILabel mTitleLabel;
		private UIGrid mGrid;
		private GameObject mPreItem;
		private GameObject mCloseZone;

		public ShowPropCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLabel = mBehavior.GetLabel("title_label");
			mGrid = mBehavior.GetGrid("prop_grid");
			mPreItem = mBehavior.GetCtrl("prop_item");
			mCloseZone = mBehavior.GetCtrl("close_zone");
			UIEventListener.Get(mCloseZone).onClick = OnClose;
		}

		public void Refresh()
		{
			mPreItem.SetActive(false);
			NGUIUtility.ClearChildren(mGrid.gameObject);
			foreach (KeyValuePair<string, string> kv in MarriageManager.GetInstance().GetBattleMap())
			{
				GameObject go = NGUITools.AddChild(mGrid.gameObject, mPreItem);
				go.SetActive(true);
				go.GetComponentInChildren<UILabel>().text = BattleProp.GetPropName(kv.Key) + kv.Value;
			}
			mGrid.repositionNow = true;
		}

		public void RefreshTiele(string title)
		{
			mTitleLabel.text = title;
		}

		private void OnClose(GameObject go)
		{
			mBehavior.gameObject.SetActive(false);
		}
	}
}
