/*
 * Shows a cost confirmation spawned from the asset bundle. Create fills in the text, the amount
 * and the currency icon. Confirm runs the caller's callback with the clicked button, and closes
 * the dialog only when auto close is set. The close button always ends the dialog. Auto close is
 * off unless SetAutoClose(true) is called after Create.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Asks the player to confirm spending an amount of one currency; the confirm callback does the
	/// spending.
	/// </summary>
	public class CostDialogController
	{
		private const string PATH = "CostDialog";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UILabel mContentLabel;
		private UILabel mCostLabel;
		private UISprite mCostIcon;
		private GameObject mConfirmBtn;
		private GameObject mCloseBtn;
		private UIEventListener.VoidDelegate mConfirmFun;
		private bool mAutoClose;

		public CostDialogController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mContentLabel = mBehavior.GetLabel("info_content_label");
			mCostLabel = mBehavior.GetLabel("cost_val_label");
			mCostIcon = mBehavior.GetSprite("cost_icon_sprite");
			mConfirmBtn = mBehavior.GetCtrl("info_confirm_btn");
			mCloseBtn = mBehavior.GetCtrl("info_close_btn");
			UIEventListener.Get(mConfirmBtn).onClick = OnConfirm;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static CostDialogController Create(string text, int cost, UIEventListener.VoidDelegate confirmFun, int currencyType)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			CostDialogController ctrl = BaseBehavior.GetControllerObj<CostDialogController>(go);
			ctrl.Init(text, cost, confirmFun, currencyType);
			return ctrl;
		}

		private void Init(string text, int cost, UIEventListener.VoidDelegate confirmFun, int currencyType)
		{
			mContentLabel.text = text;
			mCostLabel.text = cost.ToString();
			// The sprite name is the currency type number written as text. For example, currency
			// type 2 selects the sprite named "2".
			mCostIcon.spriteName = currencyType.ToString();
			mConfirmFun = confirmFun;
		}

		/// <summary>
		/// With auto close the dialog ends itself once confirmed; otherwise the callback closes it.
		/// </summary>
		public void SetAutoClose(bool autoClose)
		{
			mAutoClose = autoClose;
		}

		private void OnConfirm(GameObject go)
		{
			if (mConfirmFun != null)
			{
				mConfirmFun(go);
			}
			// The callback runs before any close. With auto close off, the dialog stays open until
			// the callback or the close button ends it.
			if (mAutoClose)
			{
				OnClose(go);
			}
		}

		private void OnClose(GameObject go)
		{
			// mRoot is null when the object has no UIComponent, and then closing does nothing.
			if (mRoot != null)
			{
				mRoot.End();
			}
		}
	}
}
