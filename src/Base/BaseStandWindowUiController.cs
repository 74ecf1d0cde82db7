/*
 * Binds the window's title text pair and close button. A click on the close button runs
 * actOnClose, which is public so the owner can set it after construction, and nothing happens
 * while it is null.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// 配合Stand使用通用组控件-通用窗口：窗口标题和关闭按钮
	/// </summary>
	public class BaseStandWindowUiController
	{
		protected LSharpBehavior mBehavior;
		protected BJLanguageTextPair mTitle;
		protected GameObject mCloseBtn;

		public SystemDelegate.VoidDelegate actOnClose;

		/// <summary>
		/// An empty titleKey leaves the title as the view has it.
		/// </summary>
		public BaseStandWindowUiController(LSharpBehavior behavior, string titleKey, SystemDelegate.VoidDelegate onClose = null)
		{
			mBehavior = behavior;
			mTitle = mBehavior.GetTextPair("guild_standwindowtitle_label");
			mCloseBtn = mBehavior.GetCtrl("guild_standwindowclose_btn");
			if (!string.IsNullOrEmpty(titleKey))
			{
				mTitle.key = titleKey;
				// Refresh follows the key change so the title shows the new text.
				mTitle.Refresh();
			}
			UIEventListener.Get(mCloseBtn).onClick = OnCloseDown;
			actOnClose = onClose;
		}

		public void SetCloseBtnState(bool isShow)
		{
			mCloseBtn.SetActive(isShow);
		}

		protected void OnCloseDown(GameObject go)
		{
			if (actOnClose != null)
			{
				actOnClose();
			}
		}
	}
}
