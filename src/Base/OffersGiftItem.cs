using UnityEngine;

namespace Base
{
	/// <summary>
	/// A tab of the offers gift panel: the promotion's title, a selected mark, and a click that
	/// selects it by its iap and good type.
	/// </summary>
	public class OffersGiftItem
	{
		public LSharpBehavior mBehavior;

		private UILabel mTitleLabel;
		private GameObject mSelectedObj;
		private PromotionInfo mInfo;
		private System.Action<string, string> mOnSelect;

		public OffersGiftItem(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLabel = mBehavior.GetLabel("title_lab");
			mSelectedObj = mBehavior.GetCtrl("selected_obj");
		}

		public static OffersGiftItem Create(GameObject prefab, PromotionInfo info, System.Action<string, string> onSelect)
		{
			GameObject go = Object.Instantiate(prefab) as GameObject;
			OffersGiftItem item = BaseBehavior.GetControllerObj<OffersGiftItem>(go);
			item.Init(info, onSelect);
			return item;
		}

		private void Init(PromotionInfo info, System.Action<string, string> onSelect)
		{
			mInfo = info;
			mOnSelect = onSelect;
			mTitleLabel.text = info.GetPromotionTitle();
			SetSelected(false);
			UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
		}

		public PromotionInfo GetPromotionInfo()
		{
			return mInfo;
		}

		public void SetSelected(bool selected)
		{
			mSelectedObj.SetActive(selected);
		}

		private void OnClick(GameObject go)
		{
			if (mOnSelect != null)
			{
				mOnSelect(mInfo.GetPromotionIap(), mInfo.GetGoodType().ToString());
			}
		}
	}
}
