/*
 * Spawns the purchase confirmation from the asset bundle. Init lays out the item's icon and its
 * name with a count, the title and confirm texts looked up by language key, and the price with its
 * currency sprite. Confirm runs the caller's callback and then always closes. OnClose is public,
 * and it ends the UI at most once.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Confirms buying one item: its icon and coloured name, the title and confirm texts, and the
	/// price in its currency.
	/// </summary>
	public class CostIconDialogController
	{
		private const string PATH = "CostIconDialog";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private GameObject mIconParent;
		private UILabel mNameLabel;
		private UILabel mTitleLabel;
		private UILabel mConfirmLabel;
		private UILabel mCostLabel;
		private UISprite mCostIcon;
		private GameObject mConfirmBtn;
		private GameObject mCloseBtn;
		private UIEventListener.VoidDelegate mConfirmFun;

		public CostIconDialogController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mIconParent = mBehavior.GetCtrl("item_icon_parent");
			mNameLabel = mBehavior.GetLabel("item_name_label");
			mTitleLabel = mBehavior.GetLabel("info_title_label");
			mConfirmLabel = mBehavior.GetLabel("confirm_btn_label");
			mCostLabel = mBehavior.GetLabel("cost_val_label");
			mCostIcon = mBehavior.GetSprite("cost_icon_sprite");
			mConfirmBtn = mBehavior.GetCtrl("info_confirm_btn");
			mCloseBtn = mBehavior.GetCtrl("info_close_btn");
			UIEventListener.Get(mConfirmBtn).onClick = OnConfirm;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static CostIconDialogController Create(KnapsackItem item, string itemName, string titleKey, string confirmKey,
			int cost, int currencyType, UIEventListener.VoidDelegate confirmFun)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			CostIconDialogController ctrl = BaseBehavior.GetControllerObj<CostIconDialogController>(go);
			ctrl.Init(item, itemName, titleKey, confirmKey, cost, currencyType, confirmFun);
			return ctrl;
		}

		private void Init(KnapsackItem item, string itemName, string titleKey, string confirmKey,
			int cost, int currencyType, UIEventListener.VoidDelegate confirmFun)
		{
			KnapsackManager.GetInstance().CreateIconBgView(item.GetItemType(), mIconParent, true, false);
			// The count is left out of the name when it is 0 (equipment).
			mNameLabel.text = item.GetOffset() > 0 ? itemName + " x" + item.GetOffset() : itemName;
			// titleKey and confirmKey are language keys, not display text, whereas the item name
			// is shown exactly as given.
			mTitleLabel.text = LanguageManager.GetInstance().GetText(titleKey);
			mConfirmLabel.text = LanguageManager.GetInstance().GetText(confirmKey);
			mCostLabel.text = cost.ToString();
			mCostIcon.spriteName = currencyType.ToString();
			mConfirmFun = confirmFun;
		}

		private void OnConfirm(GameObject go)
		{
			if (mConfirmFun != null)
			{
				// The callback runs before the close, while the dialog is still open.
				mConfirmFun(go);
			}
			OnClose(go);
		}

		public void OnClose(GameObject go)
		{
			if (mRoot != null)
			{
				mRoot.End();
				// Clearing the root turns later calls into no-ops, so a close after a confirm, or
				// a repeated click, does not end the UI twice.
				mRoot = null;
			}
		}
	}
}
